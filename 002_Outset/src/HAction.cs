using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary>
/// Base for the bots' behaviour-tree actions: it resolves the bot's agent once on awake and by
/// default succeeds at once.
/// </summary>
public class HAction : Action
{
    public string _name;
    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake()
    {
        _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
    }

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    public override void OnEnd()
    {
    }
}
