/*
 * Succeeds while the agent's master weapon is reloading and fails otherwise, checked on every
 * update.
 */
using UnityEngine;
using Outset;
using BehaviorDesigner.Runtime.Tasks;

public class CheckIsReloading : HConditional
{
    public override TaskStatus OnUpdate()
    {
        return _aiAgent._weaponManager.MasterWeapon.IsReloading ? TaskStatus.Success : TaskStatus.Failure;
    }
}
