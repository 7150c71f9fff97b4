/*
 * Moves a pooled enemy along a NavMesh path and charges the player when it arrives. Walk places
 * the enemy and sets its destination. Update then follows the agent until it is near the end, and
 * ReachEnd takes the enemy's Damage from the player's lives and returns the enemy to its pool.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : MonoBehaviour
{
    private NavMeshAgent agent;
    private EnemyStats enemyStats;
    private Enemy enemy;
    private bool walking;

    /// <summary>
    /// 0 until the agent knows its path.
    /// </summary>
    public float LastRemainingDistance { get; private set; }

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        enemyStats = GetComponent<EnemyStats>();
        enemy = GetComponent<Enemy>();
    }

    private void OnDisable()
    {
        walking = false;
    }

    private void Update()
    {
        if (!walking || enemy.IsDead)
            return;

        // Speed is copied every frame, so a slow from EnemyStats changes the agent while it is
        // walking.
        agent.speed = enemyStats.Speed;

        // Waiting while the path is pending keeps remainingDistance from being read before the
        // path is known.
        if (agent.pathPending)
            return;

        LastRemainingDistance = agent.remainingDistance;

        // The 0.1 margin still counts the enemy as arrived when the agent halts slightly outside
        // its stopping distance.
        if (LastRemainingDistance <= agent.stoppingDistance + 0.1f)
            ReachEnd();
    }

    public void Walk(Vector3 start, Vector3 end)
    {
        agent.Warp(start);
        agent.speed = enemyStats.Speed;
        agent.SetDestination(end);
        LastRemainingDistance = 0f;
        walking = true;
    }

    private void ReachEnd()
    {
        walking = false;
        PlayerManager.Instance.LifeAmount -= enemyStats.Damage;
        enemy.ReturnToPool();
    }
}
