using BehaviorDesigner.Runtime;

/// <summary>
/// A behaviour-tree variable holding a unit's UtilityAgent.
/// </summary>
public class SharedAgent : SharedVariable<UtilityAgent>
{
}
