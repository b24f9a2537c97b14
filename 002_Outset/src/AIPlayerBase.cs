using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;

/// <summary>
/// The player's side of the AI: moving between bunkers with the PVEMoveAgent, standing up to
/// shoot, using skills and the weapon events the player reacts to. AIPlayer fills in the looks.
/// </summary>
public class AIPlayerBase : AIAgent
{
    public PlayerEffect _playerEffect = new PlayerEffect();
    public BuffManager buffManager;
    public float StandUpTime = 0.3f;
    [NonSerialized]
    public bool god;

    protected PVEMoveAgent _moveAgent;
    protected PVEMoveAgent.MoveInfo _moveInfo = new PVEMoveAgent.MoveInfo();
    protected PVECameraController _cameraController;
    protected float _startStandTIme;
    protected bool _isStanded;

    public virtual void BeginSlide()
    {
    }

    public virtual void Crouch()
    {
        _isStanded = false;
        _stateMech.SetNextState(AI_STATE.Hiding);
    }

    public virtual void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
    }

    public virtual Pawn GetCurrentAimed()
    {
        return null;
    }

    public virtual void GoLeftBunker()
    {
        GoToBunker(CurrentBunker != null ? CurrentBunker._leftBunker : null, PVEMoveAgent.MoveDirectionType.LEFT);
    }

    public virtual void GoRightBunker()
    {
        GoToBunker(CurrentBunker != null ? CurrentBunker._rightBunker : null, PVEMoveAgent.MoveDirectionType.RIGHT);
    }

    // Moves along the side route to the neighbouring bunker, if there is one.
    private void GoToBunker(Bunker bunker, PVEMoveAgent.MoveDirectionType dir)
    {
        if (bunker == null)
        {
            return;
        }
        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER;
        _moveInfo.MoveDirection = dir;
        _moveInfo.curBunker = bunker;
        _moveInfo.destPos = bunker.GetCoverPosition();
        _stateMech.SetNextState(AI_STATE.Move, true);
    }

    public virtual void GotoBunker0(Bunker bunker)
    {
    }

    public virtual bool IsStanded()
    {
        return _isStanded;
    }

    // A grenade thrown at the player: he takes cover.
    public virtual void LockedByGrenade(GameObject projecile)
    {
        Crouch();
    }

    public virtual void OnFireAmmo(int cur, int total)
    {
    }

    public virtual bool OnGoEnd()
    {
        return true;
    }

    public virtual bool OnMoveEnd()
    {
        return true;
    }

    public virtual bool OnRtateEnd()
    {
        return true;
    }

    public virtual void OnPrepareSkill(SkillType type)
    {
    }

    public virtual void OnStartFire()
    {
    }

    public virtual void OnStartMoveAni()
    {
    }

    public virtual void OnSwitchWeapon()
    {
    }

    public virtual void OnSwitchWeaponStart()
    {
    }

    public virtual void OnSwitchWeaponEnd(bool hasAmmo)
    {
    }

    public virtual void OnWeaponEnabled()
    {
    }

    public virtual void Reborn()
    {
    }

    public virtual void ReloadAmmo()
    {
    }

    public virtual void RiotAttck(Action Attckcallback, Action succ = null)
    {
    }

    public virtual void SetVisible(bool visible)
    {
    }

    public virtual void StartFireGrab()
    {
    }

    /// <summary>
    /// Spends one charge of the skill, casts it through the weapon manager (which starts its
    /// cool-down) and tells the goals that a skill was used.
    /// </summary>
    public virtual void UseSkill(SkillBase sk)
    {
        EquipSkill skill;
        if (sk == null || !_acOwner.SkillMap.TryGetValue(sk.id, out skill) || skill.Count <= 0)
        {
            return;
        }
        if (!_weaponManager.CanUseSkillById(sk.id))
        {
            return;
        }
        OnPrepareSkill((SkillType)sk.type);
        _onSkill = true;
        _weaponManager.UseSkillById(sk.id, _target != null ? _target.gameObject : null);
        skill.Consume();
        PVEUIManager.Instance.UpdateItems(skill, ItemOpType.Consume);

        TaskEventSkillData data = new TaskEventSkillData();
        data.victim = _acOwner;
        data.skillType = (SkillType)sk.type;
        FrameWork.Singleton<TaskManager>.Instance.OnUseSkill(data);
    }

    public void StopMove()
    {
        _moveAgent.StopMove(true);
    }

    // A move entered before its bunker was known (FindPathToPos) starts its walk now.
    public void ApplyBunker(Bunker bunker)
    {
        _moveInfo.curBunker = bunker;
        if (_stateMech.CurrentState == AI_STATE.Move)
        {
            _stateMech.SetNextState(AI_STATE.Move, true);
        }
    }

    public bool IsMoving()
    {
        return _moveAgent != null && _moveAgent.IsMoving;
    }

    // True in the states of a move that has not reached its end yet.
    public bool isMovinging()
    {
        AI_STATE s = _stateMech.CurrentState;
        return s == AI_STATE.Move || s == AI_STATE.Moveing;
    }

    public override bool IsStand()
    {
        return _stateMech.CurrentState == AI_STATE.Std;
    }

    public void Render()
    {
        SetVisible(true);
    }

    public void UnRender()
    {
        SetVisible(false);
    }
}
