/*
 * Succeeds when the agent's configured entry behavior equals the entryType chosen on the task, and
 * fails otherwise; the config value is read once when the task starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckAIEntryType : HConditional
{
    public AIEntryBehavior entryType;

    int behaviourType = -1;
    public override void OnStart()
    {
        behaviourType = _aiAgent._botAIConfig.fEntryBehavior;
    }

    public override TaskStatus OnUpdate()
    {
        if (behaviourType == (int)entryType)
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
