/*
 * Movement subclass whose OnStart and OnEnd overrides do nothing and call neither base method, so
 * Movement's start steps are skipped.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("common")]
public class OpenFire : Movement
{



    public override void OnAwake()
    {
        base.OnAwake();
       
    }
    public override void OnStart()
    {
        
    }

    public override void OnEnd()
    {

    }
    public override void OnReset()
    {
        base.OnReset();
    }
    public override void OnPause()
    {
        base.OnPause();
    }
}
