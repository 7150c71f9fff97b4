using UnityEngine;

/// <summary>
/// Attacks through an animation: the Attack trigger starts it and the animation event DamageTarget
/// deals the damage and ends the attack.
/// </summary>
public class MeleeTower : Tower
{
    [Header("Turning left/right")]
    public Transform RotatePointY;

    [Header("Turning up/down (optional)")]
    public Transform RotatePointX;//raising hand, optional for towers with long hands
    public float RotateSpeedY = 7f;//rotating speed left/right. Lower value makes it more precise, higher value makes the hand faster
    public float MaxXRotation = 40f; //how much the hand can be raised when enemy is the furthest away
    public float MinXRotation = 8f;//lowest angle the hand is kept at

    public float RotateSpeedX = 7f; //rotating speed up/down
    public float XRotationOffset;//offset added to the raised angle, set on prefab

    [Header("Optional")]
    [SerializeField] Transform[] possibleSpawnpoints;
    [SerializeField] Transform[] groundedPoints;

    /// <summary>
    /// Stored at attack start so the effect and sound in SpawnEffect still aim at the enemy the
    /// swing began on.
    /// </summary>
    Transform currentTarget;//tower can only focus on 1 target, fixed to last target focused

    float fireCountdown = 0.2f;//looks weird otherwise

    bool attacking;//used because there is some delay when attacking

    private void Update()
    {
        if (!attacking)
            FindTarget();//look for closest enemy, when attacking you don't need to search
        // Resets attacking when the cooldown ran out and no animation event arrived, so the tower
        // cannot stay stuck in an attack.
        if (attacking && fireCountdown <= 0f)
        {
            attacking = false;
            FindTarget();
        }
        fireCountdown -= Time.deltaTime;


        if (Target == null)//If no enemy in tower radius, don't attack
            return;

        Rotate();//Follow enemy

        if (!attacking && (fireCountdown <= 0f))//attack and start cooldown if not attacking and cooldown is over
        {
            attacking = true;
            currentTarget = Target;
            Attack();
            // Example: FireRate 2 gives a 0.5 second cooldown. A FireRate of 0 gives infinity and
            // the tower never attacks again.
            fireCountdown = 1 / TowerStats.FireRate;
        }
    }

    void Attack()
    {
        GetComponentInChildren<Animator>().SetTrigger("Attack");//there is an animator in every prefab, if the attack leads to an animation which needs the animation to be done for the attack
    }

    void SpawnEffect()
    {
        GameObject ammoObject = ObjectPooler.Instance.GetPoolObject(TowerStats.AmmoStats.AmmoInfo.PrefabKey);

        // With no spawn points the effect appears on the target. Otherwise it uses the last active
        // point in the chosen list.
        if (possibleSpawnpoints.Length == 0)
        {
            ammoObject.transform.position = currentTarget.position;
        }
        else if (TowerStats.AmmoStats.AmmoInfo.GroundedEffects)
        {
            foreach (Transform point in groundedPoints)
            {
                if (point.gameObject.activeInHierarchy)
                {
                    ammoObject.transform.position = point.position;
                }
            }
        }
        else
        {
            foreach (Transform point in possibleSpawnpoints)
            {
                if (point.gameObject.activeInHierarchy)
                {
                    ammoObject.transform.position = point.position;
                }
            }
        }

        AudioManager.Instance.PlaySound(currentTarget.gameObject, TowerStats.TowerInfo.FireSoundName);

        Ammo ammo = ammoObject.GetComponent<Ammo>();
        if (ammo != null)
        {
            ammo.Init(TowerStats.AmmoStats);
            ammo.FireAt(currentTarget,transform);
            // Cleared only when the pooled object has an Ammo component.
            currentTarget = null;
        }
    }

    /// <summary>
    /// Damages the target with the stats
    /// This method is called with the animation
    /// </summary>
    public void DamageTarget()//called after attackanimation is finished
    {
        //if the ammo has an effect prefab
        if(TowerStats.AmmoStats.AmmoInfo.PrefabKey!="")
        {
            SpawnEffect();
        }

        if (Target != null)//if there is a target available
        {
            // Hits only within half the range, because the target may have moved during the
            // animation; a ConeRadius of 0 always hits.
            if (Vector3.Distance(transform.position, Target.position) < TowerStats.Range * 0.5f || TowerStats.AmmoStats.ConeRadius == 0)//if the enemy is in attackrange (Animation could be longer, and enemies could be faster)
            {
                Target.GetComponent<EnemyHitbox>().Enemy.TakeDamage(TowerStats.MeleeDamage);//damage enemy
                AchievementManager.instance.AddAchievementProgress("TotalDamage", TowerStats.MeleeDamage);

            }
        }

        attacking = false;//done attacking, next target
        GetComponentInChildren<Animator>().speed = 1;//reset animation speed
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

    /// <summary>
    /// Raises the arm more for distant enemies. Example: Range 10, distance 5, MaxXRotation 40,
    /// offset 0 gives -(0.5 - 1) * 40 = 20, then clamped to 8..40.
    /// </summary>
    float CalcXRotationValue()
    {
        if (Target == null)//targeted enemy died -> x should be 0
            return 0;
        return Mathf.Clamp(-((Vector3.Distance(transform.position, Target.transform.position)) / (TowerStats.Range) - 1) * MaxXRotation + XRotationOffset, MinXRotation, MaxXRotation);
    }

}
