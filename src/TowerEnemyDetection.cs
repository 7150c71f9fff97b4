using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

/// <summary>
/// Keeps the enemies inside this tower's trigger. A trigger event can be missed, so a true/false
/// flag per enemy is re-armed each physics step to drop enemies that left silently.
/// </summary>
public class TowerEnemyDetection : MonoBehaviour
{
    [SerializeField] LayerMask enemyLayer;

    List<EnemyHitbox> enemies;//list to save the all the enemies in detection
    Dictionary<EnemyHitbox, bool> enemyStates;//dict where a state is  stored for each enemy in detection: true -> enemy is definitly in detection, false -> enemy is no longer in detection but no event was called


    public IEnumerable<EnemyHitbox> Enemies { get => enemies; }//enemies list getter


    private void Awake()
    {
        enemies = new List<EnemyHitbox>();
        enemyStates = new Dictionary<EnemyHitbox, bool>();
    }

    private void OnDisable()//called when object is inactive
    {
        ResetTowerEnemyDetection();
    }

    /// <summary>
    /// Runs each physics step. Every surviving enemy has its flag set to false here and back to
    /// true by OnTriggerStay; a flag still false one step later means no Stay came, so the enemy is
    /// dropped.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < enemies.Count; i++)//checks every enemie in the list if he was pulled down or whether he is still on the battlefield
        {
            EnemyHitbox enemy = enemies[i];

            // A destroyed Unity object compares equal to null, so this catches hitboxes that were
            // destroyed while still listed.
            if(!enemy)//if the enemy was killed and changed to negative health then he will still be in the list and because of that an error can happen
            {
                enemyStates.Remove(enemy);
                // Removing at index i shifts the next enemy into slot i, so that enemy is skipped
                // until the next step.
                enemies.Remove(enemy);

                continue;
            }

            if (!enemyStates.ContainsKey(enemy))//if enemy was removed by removedeadenemy, removing him
            {
                enemies.Remove(enemy);

                continue;
            }

            if (!enemyStates[enemy])//if the state of the enemy still says false, then the enemy was pulled down and will be removed
            {
                enemy.Enemy.EnemyDied -= RemoveDeadEnemy;
                enemyStates.Remove(enemy);
                enemies.Remove(enemy);

                continue;
            }

            enemyStates[enemy]=false;//if he is in detection he will add true again in OnTriggerStay
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The layer test is a bit mask check: layer 3 tests bit 1 << 3 = 8 of enemyLayer.
        if ((enemyLayer.value & (1 << (other.transform.gameObject.layer))) > 0 && !enemyStates.ContainsKey(other.GetComponent<EnemyHitbox>()))
        {
            enemies.Add(other.GetComponent<EnemyHitbox>());
            enemyStates.Add(other.GetComponent<EnemyHitbox>(), true);
            // Subscribed only here, so an enemy first seen through OnTriggerStay gets no death
            // callback.
            other.GetComponent<EnemyHitbox>().Enemy.EnemyDied += RemoveDeadEnemy;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if ((enemyLayer.value & (1 << (other.transform.gameObject.layer))) > 0)
        {
            if (!enemyStates.ContainsKey(other.GetComponent<EnemyHitbox>()))
            {
                // Re-adds an enemy the physics system still reports as overlapping after it was
                // removed from both collections.
                enemyStates.Add(other.GetComponent<EnemyHitbox>(), true);//if enemy is not known add him and set true
                enemies.Add(other.GetComponent<EnemyHitbox>());

                return;
            }

            enemyStates[other.GetComponent<EnemyHitbox>()] = true;//if enemy has changed his state, edit it
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ((enemyLayer.value & (1 << (other.transform.gameObject.layer))) > 0)
        {
            enemies.Remove(other.GetComponent<EnemyHitbox>());
            enemyStates.Remove(other.GetComponent<EnemyHitbox>());
            // Unsubscribes so a later death does not call RemoveDeadEnemy on this tower.
            other.GetComponent<EnemyHitbox>().Enemy.EnemyDied -= RemoveDeadEnemy;

        }
    }

    void RemoveDeadEnemy(EnemyHitbox enemyHitBox)
    {
        enemies.Remove(enemyHitBox);
        enemyStates.Remove(enemyHitBox);
        enemyHitBox.Enemy.EnemyDied -= RemoveDeadEnemy;
    }

    /// <summary>
    /// Unsubscribes from every listed enemy so a pooled or disabled tower gets no death events,
    /// then empties both collections.
    /// </summary>
    void ResetTowerEnemyDetection()
    {
        if (enemies.Count == 0)
            return;

        foreach (EnemyHitbox enemyHitbox in enemies)
        {
            if (enemyHitbox != null)
            {
                enemyHitbox.Enemy.EnemyDied -= RemoveDeadEnemy;
            }
        }

        enemies.Clear();
        enemyStates.Clear();
    }
}
