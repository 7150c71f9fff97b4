/*
 * Holds a tower's current target and targeting mode, which starts as Close. FindTarget passes the
 * tower transform and TowerStats range to the Search of the rule registered for the mode and
 * stores the result, which may be null. ChangeTargetType only swaps the mode, so the new rule
 * first applies on the next FindTarget call.
 */
using System.Collections.Generic;
using UnityEngine;
using static TargetType;

public class Tower : MonoBehaviour
{
    private Transform target;
    private TowerStats towerStats;
    private TargetTypeName currentTargetType;
    public Transform Target => target;
    public TowerStats TowerStats => towerStats;
    public TargetTypeName CurrentTargetType => currentTargetType;

    private void Awake()
    {
        towerStats = GetComponent<TowerStats>();
        currentTargetType = TargetTypeName.Close;
    }

    public void FindTarget()
    {
        //we already know the TargetTypeName but not the actual TargetType we need to get that from the Dictionary
        target = UtilityManager.Instance.TargetTypes[currentTargetType].Search(transform, towerStats.Range);
    }

    public IEnumerable<EnemyHitbox> GetAllEnemiesInRange()
    {
        return gameObject.GetComponentInChildren<TowerEnemyDetection>().Enemies;
    }

    public void ChangeTargetType(TargetTypeName newTargetType)
    {
        currentTargetType = newTargetType;
    }
}
