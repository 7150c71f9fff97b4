using UnityEngine;

public class ShootingTower : Tower
{
    [SerializeField] Transform FirePoint;

    [Header("Turning left/right")]
    public Transform RotatePointY;    

    [Header("Turning up/down (optional)")]
    public Transform RotatePointX;//raising hand, optional for towers with long hands    
    public float RotateSpeedY = 7f;//rotating speed left/right. Lower value makes it more precise, higher value makes the hand faster
    public float MaxXRotation = 40f; //how much the hand can be raised when enemy is the furthest away
    public float MinXRotation = 8f;//lowest angle the hand is kept at

    public float RotateSpeedX = 7f; //rotating speed up/down
    public float XRotationOffset;//offset added to the raised angle, set on prefab

    float fireCountdown = 0.2f;//looks weird otherwise

    void OnEnable()
    {
        if(RotatePointY)
            RotatePointY.rotation = Quaternion.Euler(Vector3.zero);
        if(RotatePointX)
            RotatePointX.rotation = Quaternion.Euler(Vector3.zero);

        // Clears the old clip on a reused pooled tower so no stale sound plays.
        if(FirePoint.GetComponent<AudioSource>())
            FirePoint.GetComponent<AudioSource>().clip = null;
    }

    void Update()
    {
        FindTarget();//look for closest enemy

        fireCountdown -= Time.deltaTime;


        if (Target == null)//If no enemy in tower radius, don't attack
            return;

        Rotate();//Follow enemy

        if (fireCountdown <= 0f)//attack and start cooldown if cooldown is over
        {
            Shoot();
            fireCountdown = 1f / TowerStats.FireRate;
        }
    }

    void Shoot()//starts the shoot process
    {
        AudioManager.Instance.PlaySound(FirePoint.gameObject, TowerStats.TowerInfo.FireSoundName);

        GameObject ammoObject = ObjectPooler.Instance.GetPoolObject(TowerStats.AmmoStats.AmmoInfo.PrefabKey);

        ammoObject.transform.position = FirePoint.position;
        ammoObject.transform.rotation = FirePoint.rotation;

        // Counts how many upgrades of path index 2 are taken, the maximum minus the remaining
        // ones; the count picks the ammo and effect style.
        int upgradeResult = GetComponent<TowerUpgradeHandler>().MaxPathValues[2] - GetComponent<TowerUpgradeHandler>().UpgradePaths[2].Count;//calculates which style to use

        Ammo ammo = ammoObject.GetComponent<Ammo>();
        EffectStyler effectStyler = ammoObject.GetComponent<EffectStyler>();
        if (ammo != null)
        {
            ammo.Init(TowerStats.AmmoStats);
            ammo.FireAt(Target, upgradeResult);
        }
        if (effectStyler != null)
        {
            effectStyler.ChangeStyle(upgradeResult);
        }
    }

    void Rotate()
    {
        Quaternion lookRotation = Quaternion.LookRotation(Target.position - transform.position);//goal rotation, facing the target exactly
        Vector3 rotation = Quaternion.Lerp(RotatePointY.rotation, lookRotation, Time.deltaTime * RotateSpeedY).eulerAngles;//currect rotation and goal rotation mixed in the RotateSpeedY ratio, only y value relevant because of euler angles
        RotatePointY.rotation = Quaternion.Euler(new Vector3(0f, rotation.y, 0f));//only the left/right rotation is applied

        if (RotatePointX != null)
        {
            Quaternion lookRotationX = Quaternion.Euler(new Vector3(CalcXRotationValue(), rotation.y, 0));
            Vector3 rotationX = Quaternion.Lerp(RotatePointX.rotation, lookRotationX, Time.deltaTime * RotateSpeedX).eulerAngles;

            RotatePointX.rotation = Quaternion.Euler(new Vector3(rotationX.x, rotationX.y, 0));
        }
    }

    float CalcXRotationValue()
    {
        if (Target == null)//targeted enemy died -> x should be 0
            return 0;
        // Example: Range 10, distance 10 gives -(1 - 1) * MaxXRotation + offset, so it is clamped
        // up to at least MinXRotation.
        return Mathf.Clamp(-((Vector3.Distance(transform.position, Target.transform.position)) / (TowerStats.Range) - 1) * MaxXRotation + XRotationOffset, MinXRotation, MaxXRotation);
    }

}
