/*
 * Each frame finds a target and counts down a cooldown; once it reaches zero with a target
 * present, pooled ammo is placed on the target and fired at it.
 */
using UnityEngine;

public class SpawningTower : Tower
{
    float fireCountdown = 0.2f;//to look better

    private void Update()
    {

        FindTarget();

        // The cooldown keeps dropping with no target, so an idle tower fires on the first frame
        // one appears.
        fireCountdown -= Time.deltaTime;


        if (Target == null)
            return;

        if (fireCountdown <= 0f)
        {
            Shoot();
            fireCountdown = 1f / TowerStats.FireRate;//cooldown adjusted to towerstats
        }
    }

    void Shoot()//starts the shoot process
    {
        GameObject ammoObject = ObjectPooler.Instance.GetPoolObject(TowerStats.AmmoStats.AmmoInfo.PrefabKey);

        ammoObject.transform.position = Target.position;

        AudioManager.Instance.PlaySound(ammoObject, TowerStats.TowerInfo.FireSoundName);

        Ammo ammo = ammoObject.GetComponent<Ammo>();
        if (ammo != null)
        {
            ammo.Init(TowerStats.AmmoStats);
            ammo.FireAt(Target);
        }

        
    }
}
