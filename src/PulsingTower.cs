using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pulses an area effect around itself at FireRate, even when no enemy is in range.
/// </summary>
public class PulsingTower : Tower
{
    float fireCountdown = 0.2f;//to look better
    IEnumerable<EnemyHitbox> enemies;//stores the enemies that were in range when ammo was spawned

    TowerSelectionHandler towerSelectionHandler;//used to check if the tower is on a platform

    private void Start()
    {
        towerSelectionHandler=GetComponent<TowerSelectionHandler>();
    }

    void Update()
    {
        // Refreshed every frame so the pulse hits the enemies in range at the moment it fires.
        enemies=GetAllEnemiesInRange();

        fireCountdown -= Time.deltaTime;

        // Fires only once the tower stands on a tile, so a tower that has not been placed yet does
        // not pulse.
        if (fireCountdown <= 0f && towerSelectionHandler.Tile!=null)
        {
            Shoot();
            fireCountdown = 1f / TowerStats.FireRate;//cooldown adjusted to towerstats
        }
    }

    void Shoot() //starts the shoot process
    {
        GameObject ammoObject = ObjectPooler.Instance.GetPoolObject(TowerStats.AmmoStats.AmmoInfo.PrefabKey);

        ammoObject.transform.position = transform.position;
        // The effect is scaled on x and z by Range, so it matches the tower radius.
        ammoObject.transform.localScale = new Vector3(TowerStats.Range, 1, TowerStats.Range);

        AudioManager.Instance.PlaySound(ammoObject, TowerStats.TowerInfo.FireSoundName);

        Ammo ammo = ammoObject.GetComponent<Ammo>();
        if (ammo != null)
        {
            ammo.Init(TowerStats.AmmoStats);
            ammo.FireAt(enemies);
        }

        
    }
}
