using System;
using UnityEngine;

/// <summary>
/// Health, death and damage over time of a pooled enemy. PoolKey is set by the WaveSpawner that
/// took it from the pool.
/// </summary>
public class Enemy : MonoBehaviour
{
    private EnemyStats enemyStats;
    private EnemyHitbox enemyHitbox;
    private int health;

    private DotEffect currentDot;
    private GameObject impactVFX;
    private string impactVFXKey;
    private float impactVFXTimeLeft;

    public bool IsDead { get; private set; }
    public string PoolKey { get; set; }

    public event Action<EnemyHitbox> EnemyDied;

    private void Awake()
    {
        enemyStats = GetComponent<EnemyStats>();
        enemyHitbox = GetComponentInChildren<EnemyHitbox>();
    }

    private void OnEnable()
    {
        health = enemyStats.Health;
        IsDead = false;
        currentDot = null;
        impactVFX = null;
    }

    private void Update()
    {
        if (impactVFX != null)
        {
            impactVFXTimeLeft -= Time.deltaTime;
            if (impactVFXTimeLeft <= 0f)
                ReturnImpactVFX();
        }

        if (currentDot == null || IsDead)
            return;

        if (currentDot.CurrentVFX != null)
            currentDot.CurrentVFX.transform.position = transform.position;

        currentDot.DotTime -= Time.deltaTime;
        currentDot.CurrentIntervalTime += Time.deltaTime;

        if (currentDot.CurrentIntervalTime >= currentDot.DotIntervalTime)
        {
            currentDot.CurrentIntervalTime -= currentDot.DotIntervalTime;
            DotTick();
        }

        if (!IsDead && currentDot.DotTime <= 0f)
            EndDot();
    }

    /// <summary>
    /// A dead enemy leaves here, after the frame's Updates, so towers looping over their enemy
    /// lists are not changed under them by EnemyDied.
    /// </summary>
    private void LateUpdate()
    {
        if (!IsDead)
            return;

        EnemyDied?.Invoke(enemyHitbox);
        ReturnToPool();
    }

    public void TakeDamage(int damage)
    {
        if (IsDead)
            return;

        health -= damage;

        if (health <= 0)
        {
            IsDead = true;
            PlayerManager.Instance.CurrencyAmount += enemyStats.Reward;
        }
    }

    /// <summary>
    /// A lower Prio does not replace the running effect. The new one keeps the running interval,
    /// so repeated hits still tick, and its VFX when the key is the same.
    /// </summary>
    public void ApplyDotEffect(DotEffect dotEffect)
    {
        if (IsDead || (currentDot != null && dotEffect.Prio < currentDot.Prio))
            return;

        if (currentDot != null)
        {
            dotEffect.CurrentIntervalTime = currentDot.CurrentIntervalTime;
            if (currentDot.DotVFXKey == dotEffect.DotVFXKey)
            {
                dotEffect.CurrentVFX = currentDot.CurrentVFX;
                currentDot.CurrentVFX = null;
            }
            EndDot();
        }

        currentDot = dotEffect;

        if (currentDot.CurrentVFX == null && !string.IsNullOrEmpty(currentDot.DotVFXKey))
        {
            currentDot.CurrentVFX = ObjectPooler.Instance.GetPoolObject(currentDot.DotVFXKey);
            currentDot.CurrentVFX.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Takes the enemy off the field with no reward: out of CurrentEnemies and back to its pool.
    /// </summary>
    public void ReturnToPool()
    {
        IsDead = true;
        EndDot();
        ReturnImpactVFX();
        SpawnManager.Instance.CurrentEnemies.Remove(this);
        ObjectPooler.Instance.ReturnPoolObject(PoolKey, gameObject);
    }

    private void DotTick()
    {
        if (!string.IsNullOrEmpty(currentDot.DotImpactVFXKey))
        {
            ReturnImpactVFX();
            impactVFXKey = currentDot.DotImpactVFXKey;
            impactVFX = ObjectPooler.Instance.GetPoolObject(impactVFXKey);
            impactVFX.transform.position = transform.position;
            impactVFXTimeLeft = currentDot.DotIntervalTime;
        }

        TakeDamage(currentDot.DotDamage);
    }

    private void EndDot()
    {
        if (currentDot == null)
            return;

        if (currentDot.CurrentVFX != null)
            ObjectPooler.Instance.ReturnPoolObject(currentDot.DotVFXKey, currentDot.CurrentVFX);

        currentDot = null;
    }

    private void ReturnImpactVFX()
    {
        if (impactVFX == null)
            return;

        ObjectPooler.Instance.ReturnPoolObject(impactVFXKey, impactVFX);
        impactVFX = null;
    }
}
