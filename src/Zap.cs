using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chain lightning; every activation jumps to the nearest enemy within 3 units that has not been
/// hit yet.
/// </summary>
public class Zap : MonoBehaviour
{
    [SerializeField]
    private LayerMask enemyLayer;
    [SerializeField]
    private string effectKey;
    private List<GameObject> prevHits;

    private void OnEnable()
    {
        // Hit history is cleared whenever the pooled object is enabled again, so an earlier chain
        // does not block the next one.
        prevHits = new List<GameObject>();
    }

    /// <summary>
    /// the class turns into an active bounsce effect and starts the bounce effect depending on how many bounces are left
    /// </summary>
    /// <param name="previousHit">the previousHit</param>
    /// <param name="amountOfBounces">how many bounces the effect has left</param>
    /// <param name="damage">the total damage it will deal</param>
    public void Activate(GameObject previousHit, int amountOfBounces, int damage)
    {
        // OverlapSphere returns an empty array rather than null, so the following check does not
        // stop the search.
        Collider[] hit = Physics.OverlapSphere(previousHit.transform.position, 3f, enemyLayer);

        //if no enemies are nearby return the method
        if (hit == null)
        {
            return; 
        }
        //Add the hit to an already hit array so the projectile doesnt target a target twice
        prevHits.Add(previousHit);

        //this will hold the distance to the closest enemy that was not previously hit
        float distance = Mathf.Infinity;
        EnemyHitbox closestEnemy = null;

        foreach (Collider h in hit)
        {
            float d = Vector3.Distance(previousHit.transform.position, h.transform.position);

            EnemyHitbox h_hitbox = h.GetComponent<EnemyHitbox>(); 
            // Each collider is expected to carry an EnemyHitbox, otherwise h_hitbox is null here.
            if (!prevHits.Contains(h.gameObject) && d < distance && !h_hitbox.Enemy.IsDead)
            {
                closestEnemy = h_hitbox;
                distance = d;
            }
        }

        //doesnt find an enemy so we return this method
        if (closestEnemy == null)
        {
            return;
        }

        // Bounces count down by 1 on each recursion; with 3 it hits three enemies in turn and then
        // stops.
        if(amountOfBounces > 0)
        {
            StartCoroutine(HitEnemy(previousHit, closestEnemy, damage));
        }

        if (amountOfBounces - 1 >= 0)
        {
            Activate(closestEnemy.gameObject, amountOfBounces - 1, damage);
        }
    }

    /// <summary>
    /// The effect starts at the previous enemy and moves to the new one after 0.2 seconds, when the
    /// damage lands.
    /// </summary>
    private IEnumerator HitEnemy(GameObject prevHit, EnemyHitbox enemyHitbox, int damage)
    {
        GameObject effect = ObjectPooler.Instance.GetPoolObject(effectKey);
        effect.transform.position = prevHit.transform.position;

        yield return new WaitForSeconds(0.2f);

        effect.transform.position = enemyHitbox.transform.position;
        // Chain damage is not counted toward the TotalDamage achievement.
        enemyHitbox.Enemy.TakeDamage(damage);

        yield return new WaitForSeconds(2f);

        ObjectPooler.Instance.ReturnPoolObject(effectKey, effect);
    }
}
