/*
 * Waits for a StartExecut broadcast whose first option is this agent's own pawn, then succeeds on
 * every later update. The listener is registered in OnStart and removes itself once the matching
 * pawn arrives; broadcasts for other pawns are ignored.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckRecieverCommanderOrder : HConditional
{
    private bool _start;
    private Pawn self;
    public override void OnStart()
    {
        EventDispatcher.RegEvent(EventKeys.StartExecut.ToString(), StartExecut);
        self = this._aiAgent.AcOwner;
    }


    object[] StartExecut(bool hasCallBack, object[] options)
    {
        if (options[0] != null && options[0].Equals(self))
        {
            _start = true;
            Debug.Log("处决者：" + self.name + "开始处决人质！！");
            EventDispatcher.UnRegEvent(EventKeys.StartExecut.ToString(), StartExecut);
        }
        return null;
    }

    public override TaskStatus OnUpdate()
    {
        if (_start)
            return TaskStatus.Success;
        else
            return TaskStatus.Running;
    }

}
