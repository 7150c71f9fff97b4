using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the living enemy in the detection set that is closest to the tower.
/// </summary>
public class Close : TargetType
{
    private EnemyHitbox nearestEnemy;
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

        nearestEnemy = null;
        float distanceToEnemy = Mathf.Infinity;

        foreach (EnemyHitbox hitbox in _enemies)
        {
            //get distance between enemy and tower
            float _distanceToEnemy = Vector3.Distance(tower.position, hitbox.transform.position);

            if (_distanceToEnemy < distanceToEnemy && !hitbox.Enemy.IsDead)
            {
                distanceToEnemy = _distanceToEnemy;
                nearestEnemy = hitbox;
            }
        }

        // Range is measured on the ground plane, using the tower's height, so height differences
        // do not matter.
        if (nearestEnemy != null && Vector3.Distance(tower.position, new Vector3(nearestEnemy.transform.position.x, tower.position.y, nearestEnemy.transform.position.z)) < range && !nearestEnemy.Enemy.IsDead)
        {
            //if all ok return enemy
            return nearestEnemy.transform;
        }

        return null;
    }
}
