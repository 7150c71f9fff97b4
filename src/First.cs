using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the enemy with the least remaining path, the one nearest the end.
/// </summary>
public class First : TargetType
{
    private EnemyHitbox firstEnemy;
    // search will search for an enemy
    //it will either return the value of the found enemy
    //or return null and search again in the update method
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
        firstEnemy = null;
        float remainingDistance = Mathf.Infinity;

        foreach (EnemyHitbox hitbox in _enemies)
        {
            //get the remaining distance for enemy
            float _remainingDistance = hitbox.Enemy.GetComponent<EnemyMovement>().LastRemainingDistance;

            if (_remainingDistance < remainingDistance && !hitbox.Enemy.IsDead)
            {
                remainingDistance = _remainingDistance;
                firstEnemy = hitbox;
            }
        }

        // The range check is flat, like Close, with the y taken from the tower.
        if (firstEnemy != null && Vector3.Distance(tower.position, new Vector3(firstEnemy.transform.position.x, tower.position.y, firstEnemy.transform.position.z)) < range && !firstEnemy.Enemy.IsDead)
        {
            //if all ok return enemy
            return firstEnemy.transform;
        }

        return null;
    }
}
