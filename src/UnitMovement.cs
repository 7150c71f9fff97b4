/*
 * Moves a unit with a NavMeshAgent. Each frame it syncs the speed from UnitStats. When the agent
 * has arrived, meaning within stopping distance plus 0.1 with no path pending, it stops the Move
 * animation and enables any BuffUnit buff; otherwise it plays Move and disables the buff.
 */
using UnityEngine;
using UnityEngine.AI;

public class UnitMovement : MonoBehaviour
{
    private NavMeshAgent agent;
    private UnitStats unitStats;
    private Animator anim;

    [SerializeField] private string movementLoopIndicatorKey;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        unitStats = GetComponent<UnitStats>();
        anim = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        //check if the agent speed was changed and apply it
        if (agent.speed != unitStats.MovementSpeed)
            agent.speed = unitStats.MovementSpeed;

        //stop the movement animation and enable the buff
        if(agent.remainingDistance <= agent.stoppingDistance + 0.1f && !agent.pathPending)
        {
            anim.SetBool("Move", false);
            GetComponent<BuffUnit>()?.EnableBuff();
        }
        else
        {
            anim.SetBool("Move",true);
            GetComponent<BuffUnit>()?.DisableBuff();
        }
    }

    public void MoveTo(Vector3 pos)
    {
        // Destinations within 0.5 of the current one, or asked for while a path is still being
        // computed, are ignored.
        if(Vector3.Distance(pos, agent.destination) > 0.5f && !agent.pathPending)
        {
            agent.ResetPath();
            agent.SetDestination(pos);
        }
    }
}
