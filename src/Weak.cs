using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps only the enemies of the lowest danger level, then picks the one furthest along the path.
/// </summary>
public class Weak : TargetType
{
    private EnemyHitbox firstEnemy;

    public override Transform Search(Transform tower, float range)
    {
        //list of all the enemies in the range is stored here
        IEnumerable<EnemyHitbox> _enemies = tower.gameObject.GetComponentInChildren<TowerEnemyDetection>().Enemies;

        //if no enemies are around return
        if (_enemies.Count() == 0)
        {
            return null;
        }

        // If every enemy is dead, this stays MaxValue and the filter usually comes back empty.
        int lowestDangerLevel = int.MaxValue;

        foreach (EnemyHitbox hitbox in _enemies)
        {
            //get the dangerlevel of the enemies
            int _dangerLevel = hitbox.GetComponent<EnemyHitbox>().Enemy.GetComponent<EnemyStats>().DangerLevel;

            if (hitbox != null && lowestDangerLevel > _dangerLevel && !hitbox.Enemy.IsDead)
            {
                lowestDangerLevel = _dangerLevel;
            }
        }

        //to list so i can call the FindAll method
        IEnumerable<EnemyHitbox> hitboxesWithLowestDangerLevel = _enemies.ToList().FindAll(x => x.Enemy.GetComponent<EnemyStats>().DangerLevel == lowestDangerLevel);

        //if no enemies are around return
        if (hitboxesWithLowestDangerLevel.Count() == 0)
        {
            return null;
        }

        //all the distances will be higher then 0
        firstEnemy = null;
        float remainingDistance = Mathf.Infinity;
        foreach (EnemyHitbox hitbox in hitboxesWithLowestDangerLevel)
        {
            float _remainingDistance = hitbox.Enemy.GetComponent<EnemyMovement>().LastRemainingDistance;

            if (_remainingDistance != 0f && _remainingDistance < remainingDistance && !hitbox.Enemy.IsDead)
            {
                remainingDistance = _remainingDistance;
                firstEnemy = hitbox;
            }
        }

        if (firstEnemy != null && Vector3.Distance(tower.position, new Vector3(firstEnemy.transform.position.x, tower.position.y, firstEnemy.transform.position.z)) < range && !firstEnemy.Enemy.IsDead)
        {
            //if all ok return enemy
            return firstEnemy.transform;
        }

        return null;
    }
}
