/*
 * Homing projectile. FireAt stores the target and an impact style index; each Update moves the
 * ammo toward the target at Speed and turns it to face it. On arrival DoDamage hits either
 * everything in ExplosionRadius or just the target, possibly adding a damage-over-time effect, and
 * starts HitTarget. That coroutine places a pooled impact effect, plays sound, hides the first
 * child, waits ImpactEffectDuration, then returns the effect and the ammo to their pools. Update
 * keeps calling Move during the wait, and the hitting flag stops repeat damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeekingAmmo : Ammo
{
    [SerializeField]
    private LayerMask groundLayer;
    private bool hitting;
    private Transform target;
    /// <summary>
    /// Style index handed to the impact effect's EffectStyler, if it has one.
    /// </summary>
    private int _effectIndex;

    private void Update()
    {
        if (target == null)
        {
            return;
        }
        Move();
    }

    public override void FireAt(Transform _target, int effectIndex = 0)
    {
        target = _target;
        _effectIndex = effectIndex;
    }

    private void Move()
    {
        Vector3 dir = target.position - transform.position;
        float distanceThisFrame = Time.deltaTime * Speed;
        // Arrives when the gap is no larger than this frame's step: Speed 20 at deltaTime 0.02
        // gives 0.4, so a target 0.3 away is hit rather than overshot.
        if (dir.magnitude <= distanceThisFrame)
        {
            //this ammo hit the target!
            DoDamage(target);
            return;
        }

        transform.Translate(dir.normalized * distanceThisFrame, Space.World);
        Rotate(target);
    }

    private void DoDamage(Transform target)
    {
        if (!hitting)
        {
            // With a positive ExplosionRadius the direct target is damaged only if its collider
            // lies inside the sphere.
            if (ExplosionRadius > 0)
            {
                DamageAoe(); 
            }
            else
            {
                DamageTarget(target);
            }
            StartCoroutine(HitTarget());
        }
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
            if(h.gameObject.GetComponent<EnemyHitbox>())
            {
                DamageTarget(h.transform);
            }
        }
    }

    private void DamageTarget(Transform enemy)
    {
        // Rolls 0–99 against CritChance; a crit deals Damage times CritDamageMultiplier, rounded,
        // and both branches add the dealt amount to TotalDamage.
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

        // Each damaged enemy gets its own new DotEffect, so an explosion applies one to every
        // hitbox in the sphere.
        if (DotTime > 0)
        {
            //the 0.1f is added to make sure the damage for the last time lasts till the end
            DotEffect dot = new()
            {
                DotTime = DotTime + 0.1f,
                DotDamage = DotDamage,
                DotType = DotType,
                Prio = DotPrio,
                DotImpactVFXKey = AmmoInfo.DotImpactEffectKey,
                DotVFXKey = DotVFXKey
            };
            if (DotType == DotType.DOT)
            {
                // DotType has only DOT, so each effect built here gets a 2-second tick interval.
                dot.DotIntervalTime = 2f;
            }

            enemy.GetComponent<EnemyHitbox>().Enemy.ApplyDotEffect(dot);
        }
    }

    private IEnumerator HitTarget()
    {
        hitting = true;
        GameObject impactEffect = ObjectPooler.Instance.GetPoolObject(AmmoInfo.ImpactEffectKey);
        EffectStyler styler = impactEffect.GetComponent<EffectStyler>();
        if (styler != null)
        {
            styler.ChangeStyle(_effectIndex);
        }


        if (AmmoInfo.GroundedEffects)
        {
            // Casts down up to 100 units on groundLayer, including triggers, and puts the effect
            // under the target 0.2 above the ground hit; with no hit it stays at the ammo's
            // position.
            if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hitInfo, 100, groundLayer, QueryTriggerInteraction.Collide))
            {
                impactEffect.transform.position = new Vector3(target.transform.position.x, hitInfo.point.y + 0.2f, target.transform.position.z);
            }
            else
            {
                impactEffect.transform.position = transform.position;
            }
        }
        else
        {
            impactEffect.transform.position = transform.position;
        }

        AudioManager.Instance.PlaySound(impactEffect, AmmoInfo.ImpactSoundName);

        if (gameObject.transform.childCount > 0)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }


        yield return new WaitForSeconds(AmmoInfo.ImpactEffectDuration);

        // Clears the clip so the next user of this pooled effect starts with none assigned.
        impactEffect.GetComponent<AudioSource>().clip = null;
        ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.ImpactEffectKey, impactEffect);

        if (hitting)
        {
            ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
            hitting = false;
            target = null; 
        }
    }

    private void Rotate(Transform target)
    {
        Quaternion lookRot = Quaternion.LookRotation(target.transform.position - transform.position);
        // Slerp by deltaTime times 20 turns part of the way each frame, e.g. about 0.32 of the
        // remaining angle at 60 fps.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * 20f);
    }
}
