/*
 * Runs at most one child, chosen by index from the agent's configured entry behavior value, and
 * finishes after that child returns. The index is set back to -1 after the child, at end and on
 * reset, so a second child is never started.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class HSetAIEntryBehavior : Composite
{
    protected AIBehaviorAgent _aiAgent;
    int curRunIndex = -1;

    public override void OnAwake()
    {
        _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
    }

    public override void OnStart()
    {
        curRunIndex = _aiAgent._botAIConfig.fEntryBehavior;
    }

    public override int CurrentChildIndex()
    {
        return curRunIndex;
    }

    public override bool CanExecute()
    {
        return curRunIndex != -1;
    }

    public override void OnChildExecuted(TaskStatus childStatus)
    {
        curRunIndex = -1;
    }

    public override void OnEnd()
    {
        curRunIndex = -1;
    }

    public override void OnReset()
    {
        curRunIndex = -1;
    }
}
