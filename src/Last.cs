using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the enemy with the most remaining path; a value of 0 is skipped as unknown.
/// </summary>
public class Last : TargetType
{
    private EnemyHitbox lastEnemy;

    public override Transform Search(Transform tower, float range)
    {
        //list of all the enemies in the range is stored here
        IEnumerable<EnemyHitbox> _enemies = tower.gameObject.GetComponentInChildren<TowerEnemyDetection>().Enemies;

        //if no enemies are around return
        if (_enemies.Count() == 0)
        {
            return null;
        }

        //all the distances will be higher then 0
        lastEnemy = null;
        float remainingDistance = 0f;

        foreach (EnemyHitbox hitbox in _enemies)
        {
            //get the remaining distance for enemy
            float _remainingDistance = hitbox.Enemy.GetComponent<EnemyMovement>().LastRemainingDistance;
            // Starts at 0, so only positive remaining distances can win.
            if (_remainingDistance != 0f && _remainingDistance > remainingDistance && !hitbox.Enemy.IsDead)
            {
                remainingDistance = _remainingDistance;
                lastEnemy = hitbox;
            }
        }

        if (lastEnemy != null && Vector3.Distance(tower.position, new Vector3(lastEnemy.transform.position.x, tower.position.y, lastEnemy.transform.position.z)) < range && !lastEnemy.Enemy.IsDead)
        {
            //if all is ok return enemy
            return lastEnemy.transform;
        }

        return null;
    }
}
