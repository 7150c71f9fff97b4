/*
 * Projectile that drifts toward its target and deals damage on a timer rather than on contact.
 * FireAt stores the target; the first Update starts HitTarget, and every Update moves the ammo.
 * After DamageDelay it damages the area or the target, starts a Zap chain when the component
 * exists and BounceAmount is positive, then after 1.5 seconds returns itself to the pool.
 */
using System.Collections;
using UnityEngine;

public class SpawningAmmo : Ammo
{
    private bool hitting;
    private Transform target;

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

        Move();
    }

    public override void FireAt(Transform _target)
    {
        target = _target;
    }

    private void Move()
    {
        Vector3 dir = target.position - transform.position;
        float distanceThisFrame = Time.deltaTime * Speed;
        // Has no arrival check; when damage lands depends on DamageDelay, not on reaching the
        // target.
        transform.Translate(dir.normalized * distanceThisFrame, Space.World);
    }

    private void DamageAoe()
    {
        Collider[] hit = Physics.OverlapSphere(transform.position, ExplosionRadius, LayerMask.GetMask("Enemy"));

        if (hit == null || hit.Length == 0)
        {
            return;
        }

        foreach (Collider h in hit)
        {
            if (h.gameObject.GetComponent<EnemyHitbox>())
            {
                DamageTarget(h.transform);
            }
        }
    }

    private void DamageTarget(Transform enemy)
    {
        if (Random.Range(0, 100) < CritChance)
        {
            enemy.GetComponent<EnemyHitbox>().Enemy.TakeDamage(Mathf.RoundToInt(Damage * CritDamageMultiplier));
            AchievementManager.instance.AddAchievementProgress("TotalDamage", Mathf.RoundToInt(Damage * CritDamageMultiplier));
        }
        else
        {
            enemy.GetComponent<EnemyHitbox>().Enemy.TakeDamage(Damage);
            AchievementManager.instance.AddAchievementProgress("TotalDamage", Damage);
        }
    }

    private IEnumerator HitTarget()
    {
        hitting = true;
        yield return new WaitForSeconds(AmmoInfo.DamageDelay); 
        // The delay starts on the first Update after FireAt, so damage lands DamageDelay seconds
        // after firing wherever the ammo has got to.
        if (ExplosionRadius > 0)
        {
            DamageAoe(); 
        }
        else
        {
            DamageTarget(target);
        }
        Zap zapScript = GetComponent<Zap>();
        if(zapScript != null)
        {
            if(BounceAmount > 0)
            {
                // The chain starts from the target and carries plain Damage, never the crit
                // amount.
                zapScript.Activate(target.gameObject, BounceAmount, Damage);
            }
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
