/*
 * Pulse that hits a whole set of enemies at once. FireAt hands over the enemies; the next Update
 * damages each one, with a crit roll, and slows it when SlowMultiplier is below 1. HitTarget then
 * waits ImpactEffectDuration, returns the object to the pool and clears the set, while hitting
 * blocks further pulses meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PulseAmmo : Ammo
{
    private bool hitting;
    private IEnumerable<EnemyHitbox> enemies;

    // Update is called once per frame
    private void Update()
    {
        if (enemies == null)
        {
            return;
        }

        DoDamage();
    }

    public override void FireAt(IEnumerable<EnemyHitbox> _enemies)
    {
        enemies = _enemies;
    }

    private void DoDamage()
    {
        if (!hitting)
        {
            // Damage lands at once, one pulse per shot; the coroutine only delays the return to
            // the pool.
            DamageAoe();
            StartCoroutine(HitTarget());
        }
    }

    private void DamageAoe()
    {
        foreach (EnemyHitbox h in enemies)
        {
            DamageTarget(h);
            if (SlowMultiplier < 1f)
            {
                SlowTarget(h);
            }
        }
    }

    private void SlowTarget(EnemyHitbox enemy)
    {
        enemy.Enemy.GetComponent<EnemyStats>().Slow(SlowMultiplier, CanSlowBoss);
    }

    private void DamageTarget(EnemyHitbox enemy)
    {
        // Integer Random.Range excludes 100, so rolls run 0–99 and CritChance 25 crits on 25
        // values; e.g. Damage 10 with multiplier 1.5 deals 15 after rounding.
        if (UnityEngine.Random.Range(0, 100) < CritChance)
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
        yield return new WaitForSeconds(AmmoInfo.ImpactEffectDuration);
        if(hitting)
        {
            ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
            hitting = false;
            enemies = null;
        }
    }
}
