/*
 * Consumes the chosen event timer's trigger in OnStart and then fails whenever that trigger was
 * set. Otherwise each update succeeds with a 20 percent chance, rolled anew on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Outset
{
    /// <summary> 
    /// 检查是否能有条件的激活躲避bot技能攻击
    /// </summary> 
    [TaskCategory("HFire")]
    [TaskDescription("检查是否能有条件的激活躲避bot技能攻击")]
    public class LansAoidSkill : HConditional
    {
        public HAIEventFlag _flag;
        protected bool _checkResult;

        public override void OnStart()
        {
            _checkResult = false;
            HEventTimer evt = _aiAgent._evtTimers[(int)_flag];
            if (evt != null && evt.IsTrigger)
            {
                _checkResult = true;
                evt.Reset();
            }
        }

        public override TaskStatus OnUpdate()
        {
            // The float Range can return 1, and only a roll below 0.2 succeeds; for example, 0.15
            // succeeds and 0.5 fails.
            float chance = UnityEngine.Random.Range(0, 1f);

            if(_checkResult)
            {
                return TaskStatus.Failure;
            }
            else if (chance < 0.2)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }    
}
