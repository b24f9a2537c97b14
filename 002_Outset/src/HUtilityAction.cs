using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

/// <summary>
/// Base for the utility-AI actions (idle, look around, walk, flee): it finds the unit's
/// UtilityAgent and animator on awake; pausing and aborting stop the unit.
/// </summary>
public class HUtilityAction : Action
{
    // Marks whether the action still holds its unit; closing lets the unit go.
    public class Opener
    {
        public bool IsOpen = true;

        public void CloseDispose()
        {
            IsOpen = false;
        }
    }

    public SharedAgent target;

    protected UtilityAgent agent;
    protected Animator animator;
    protected Opener opener = new Opener();

    public override void OnAwake()
    {
        agent = gameObject.GetComponent<UtilityAgent>();
        animator = gameObject.GetComponentInChildren<Animator>();
    }

    public override void OnStart()
    {
        opener.IsOpen = true;
    }

    public override void OnEnd()
    {
    }

    public override void OnReset()
    {
    }

    public virtual void OnPause()
    {
        OnStop();
    }

    public virtual void OnConditionalAbort(int childIndex)
    {
    }

    // Stops the unit where it is.
    protected void OnStop()
    {
        if (agent != null && agent.Actor != null)
        {
            agent.Actor.Stop();
        }
    }

    protected SharedVariable GetDefaultTarget()
    {
        return target;
    }

    protected bool IsTargetNone()
    {
        return target == null || target.Value == null;
    }
}
