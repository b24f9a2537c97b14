/*
 * Makes an agent stop and go on guard, shows a warning after a second, then lets it move again.
 * OnUpdate waits fGuardDelay from OnStart. EnterGuardState then runs once to pause movement, pick
 * a pose and work out Delay. The warning display and the final release are both timed from that
 * moment.
 */
using BehaviorDesigner.Runtime.Tasks;
using System;
using FrameWork;
using Outset;
using UnityEngine;

public class WarningAction : HAction
{
    private float _startTime;
    
    private bool _hasShow;
    
    private bool _hasEnterWarning;
    
    public float Delay = 2.5f;
    
    private float _st;

    public override void OnStart()
    {
        _st = Time.time;
        _hasEnterWarning = false;
        _hasShow = false;
    }
    
    private void EnterGuardState()
    {
        if (_aiAgent._botAIConfig.fCivilianType == 8)
        {
            transform.GetComponentInChildren<Umbrella>().BeThrowAeay();
        }
        var stage = DAO<StageLevel>.GetById(Singleton<SectionManager>.Instance.CurLevelId);
        // Delay is fGuardTime plus a random amount up to fRadomGuardTime, multiplied by the
        // stage's fGuardFac. With guard 2, random 1 and factor 1.5 it ranges from 3 to 4.5 s. The
        // 2.5 default is overwritten.
        Delay = (_aiAgent._botAIConfig.fGuardTime +UnityEngine.Random.Range(0f, _aiAgent._botAIConfig.fRadomGuardTime)) * stage.fGuardFac;
        _aiAgent._botMoveAgent.PauseMove();
        float rand = UnityEngine.Random.Range(0f, 1f);
        // The two warning poses have even odds, and a roll of exactly 0.5 picks standing.
        if (rand > 0.5f)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.SquatWarning, false);
        } else
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.StandWarning, false);
        }

        _aiAgent.WarningTriger = true;
        _startTime = Time.time;
    }

    private void ShowWarning()
    {
        // A dead agent shows no warning and plays no alarm. People get the character alarm and all
        // other pawn types the vehicle alarm.
        if (_aiAgent.AcOwner.IsAlived)
        {
            _aiAgent.AcOwner.SelfUIAgent.ShowWarning();
            var soundType = _aiAgent.AcOwner.Type == SPawnType.People
                ? SceneSoundEffect.Character_Alarm
                : SceneSoundEffect.Vehicle_Alarm;
            SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(soundType);
        }
    }

    public override TaskStatus OnUpdate()
    {
        // The update that enters the guard state goes on through the checks below with zero
        // elapsed time and returns Running.
        if (!_hasEnterWarning && Time.time - _st > _aiAgent._botAIConfig.fGuardDelay)
        {
            _hasEnterWarning = true;
            EnterGuardState();
        } else if(!_hasEnterWarning)
        {
            return TaskStatus.Running;
        }

        if (Time.time - _startTime >= 1f && !_hasShow)
        {
            ShowWarning();
            _hasShow = true;
        }
        
        // If Delay is under 1 s, the task succeeds before the warning is shown.
        if (Time.time - _startTime < Delay)
        {
            return TaskStatus.Running;
        }
        // Movement paused in EnterGuardState is resumed only here, on success.
        _aiAgent._botMoveAgent.ContinueMove(0f);
        return TaskStatus.Success;
    }
}
