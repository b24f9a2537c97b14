/*
 * Succeeds when the agent has no current bunker or when the bunker's hide pose matches the
 * configured type, and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckHideType : HConditional
{
    public EHiddenPoseType type;

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent._curAtkBunker == null || type == _aiAgent._curAtkBunker.hidePoseType)
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
