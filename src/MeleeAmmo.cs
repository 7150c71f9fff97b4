/*
 * Melee hit that fires after a delay instead of travelling. FireAt stores the target and, in its
 * two-argument form, the building whose rotation HitTarget copies. Update starts HitTarget once
 * per shot, guarded by hitting. The coroutine waits DamageDelay, faces the building, plays
 * particles and sound, applies sphere and cone damage, waits 1.5 seconds, returns the object to
 * the pool and clears its state.
 */
using System.Collections;
using UnityEngine;

public class MeleeAmmo : Ammo
{
    [SerializeField]
    private Transform colliderLocation;
    /// <summary>
    /// Keeps Update from starting a second HitTarget while one is running; reset when the object is
    /// pooled.
    /// </summary>
    private bool hitting;
    private Transform target;
    private Transform building;
    public Transform ColliderLocation => colliderLocation;

    // Update is called once per frame
    private void Update()
    {
        if (target == null)
        {
            return;
        }

        if (!hitting)
        {
            StartCoroutine(HitTarget());
        }
    }
    public override void FireAt(Transform _target)
    {
        target = _target;
    }
    public override void FireAt(Transform _target, Transform buildingTransform)
    {
        target = _target;
        building = buildingTransform;
    }
    /// <summary>
    /// Damages each enemy-layer collider with an EnemyHitbox within ExplosionRadius of the ammo,
    /// apart from the target.
    /// </summary>
    private void DamageAoe()
    {
        Collider[] hit = Physics.OverlapSphere(transform.position, ExplosionRadius, LayerMask.GetMask("Enemy"));

        if (hit == null || hit.Length == 0)
        {
            return;
        }

        foreach (Collider h in hit)
        {
            //dont damage the enemies inside as AoE, these will recieve the proper damage inside the cone logic
            if (h.gameObject == target.gameObject)
            {
                continue;
            }
            if (h.gameObject.GetComponent<EnemyHitbox>())
            {
                DamageTarget(h.transform);
            }
        }
    }

    /// <summary>
    /// The origin and facing come from colliderLocation when assigned, else the ammo itself; a hit
    /// counts when its direction is within half of ConeAngle of forward, e.g. ConeAngle 90 accepts
    /// up to 45 degrees either side.
    /// </summary>
    private void DamageCone()
    {
        Transform spherePosition;
        if (colliderLocation == null)
        {
            spherePosition = transform;
        }
        else
        {
            spherePosition = colliderLocation;
        }
        Collider[] hit = Physics.OverlapSphere(spherePosition.position, ConeRadius, LayerMask.GetMask("Enemy"));

        if (hit == null || hit.Length == 0)
        {
            return;
        }
        foreach (Collider h in hit)
        {
            Vector3 dir = (h.transform.position - spherePosition.position).normalized;
            if (Vector3.Angle(spherePosition.forward, dir) < ConeAngle / 2)
            {
                if (h.gameObject.GetComponent<EnemyHitbox>())
                {
                    DamageTarget(h.transform);
                }
            }
        }
    }

    /// <summary>
    /// Melee hits deal plain Damage with no crit roll and add the same amount to TotalDamage.
    /// </summary>
    private void DamageTarget(Transform enemy)
    {
        enemy.GetComponent<EnemyHitbox>().Enemy.TakeDamage(Damage);
        AchievementManager.instance.AddAchievementProgress("TotalDamage", Damage);
    }

    private IEnumerator HitTarget()
    {
        hitting = true;
        yield return new WaitForSeconds(AmmoInfo.DamageDelay);
        // Aligns the ammo with the building before the particles play and the cone is measured.
        transform.rotation = building.rotation;
        GetComponent<ParticleSystem>().Play();
        AudioManager.Instance.PlaySound(gameObject, AmmoInfo.ImpactSoundName);

        // The two shapes are independent: with both radii positive, an enemy other than the target
        // that lies in both is damaged twice.
        if (ExplosionRadius > 0)
        {
            DamageAoe();
        }
        if (ConeRadius > 0)
        {
            DamageCone();
        }

        if (hitting)
        {
            yield return new WaitForSeconds(1.5f);
            ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
            hitting = false;
            target = null;
        }
    }
}
