using FrameWork;
using Outset;

/// <summary>
/// The player's pulse: holding the breath lowers it and the sniper sways by the pulse effect
/// row of the current level (1 normal, 2 holding breath).
/// </summary>
public class HeartBeatingManager : Singleton<HeartBeatingManager>
{
    private int _heatBeatValue = -1;
    private int _level = 1;
    private PulseEffect _curPulseEffect;

    // Beats per minute; the base from Pulse row 1 (70 without one).
    public int HeatBeatValue
    {
        get
        {
            if (_heatBeatValue < 0)
            {
                Pulse pulse = DAO<Pulse>.GetById(1);
                _heatBeatValue = pulse != null ? pulse.value : 70;
            }
            return _heatBeatValue;
        }
    }

    public PulseEffect CurPulseEffect
    {
        get
        {
            if (_curPulseEffect == null)
            {
                _curPulseEffect = DAO<PulseEffect>.GetById(_level) ?? new PulseEffect();
            }
            return _curPulseEffect;
        }
    }

    public void PlayerHoldBreath()
    {
        LevelScoreManager.OnHoldBreath();
        SetLevel(2);
    }

    public void PlayerHoldBreathEnd()
    {
        SetLevel(1);
    }

    // The pulse of a level: its PulseVary row's value, else the base.
    private void SetLevel(int level)
    {
        int baseValue = HeatBeatValue;
        _level = level;
        _curPulseEffect = null;
        PulseVary vary = DAO<PulseVary>.GetById(level);
        _heatBeatValue = vary != null ? vary.value : baseValue;
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player != null && player._aiAgent != null && player._aiAgent._weaponManager != null)
        {
            Weapon_Snipe snipe = player._aiAgent._weaponManager.MasterWeapon as Weapon_Snipe;
            if (snipe != null)
            {
                snipe.HbResretWaggle(CurPulseEffect);
            }
        }
    }
}
