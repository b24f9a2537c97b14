using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Outset;
using UnityEngine;

/// <summary>
/// Walks the bot with its nav agent to the attack position in the tree variable; succeeds on
/// arrival, fails without a position.
/// </summary>
public class MoveToAttackPos : Action
{
    public SharedGameObject attackPos;
    public float arriveDistance = 0.5f;

    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake()
    {
        _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
    }

    public override void OnStart()
    {
        if (attackPos != null && attackPos.Value != null)
        {
            _aiAgent._botMoveAgent.NavAgent.SetDestination(attackPos.Value.transform.position);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (attackPos == null || attackPos.Value == null)
        {
            return TaskStatus.Failure;
        }
        Vector3 delta = attackPos.Value.transform.position - transform.position;
        delta.y = 0f;
        return delta.magnitude <= arriveDistance ? TaskStatus.Success : TaskStatus.Running;
    }
}
