/*
 * Succeeds when the owning pawn's type equals the configured type, and fails otherwise; the
 * owner's type is captured once in OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckAIType : HConditional
{
    public SPawnType type;
    SPawnType selfType;
    public override void OnStart()
    {
        selfType = _aiAgent.AcOwner.Type;
    }

    public override TaskStatus OnUpdate()
    {
        if (selfType == type)
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
