using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary>
/// A waiting action that an event of the bot can end: the condition holds once the bot has an
/// event flag raised (warning, being shot at, hearing a shot).
/// </summary>
public class HCanInterruptAction : HAction
{
    protected virtual bool CheckEventCondition()
    {
        if (_aiAgent == null || _aiAgent._evtTimers == null)
        {
            return false;
        }
        return _aiAgent._evtTimers[(int)HAIEventFlag.AvoidShooting].IsTrigger
            || _aiAgent._evtTimers[(int)HAIEventFlag.PlayerAttack].IsTrigger;
    }
}
