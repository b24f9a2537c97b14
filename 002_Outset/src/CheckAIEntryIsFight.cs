/*
 * Succeeds only when the agent's configured entry behavior is Fight, and fails otherwise; the
 * comparison is cached once in OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckAIEntryIsFight : HConditional
{
    private bool isFight = false;
    public override void OnStart()
    {
        isFight = _aiAgent._botAIConfig.fEntryBehavior == (int)AIEntryBehavior.Fight;
    }

    public override TaskStatus OnUpdate()
    {
        if (isFight)
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }
}
