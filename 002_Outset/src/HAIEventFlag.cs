using UnityEngine;
using CloudStorageProtocol;

/// <summary>
/// Event keys for the AI observer helper, as used in SquatWarning. Values are implicit, so
/// inserting a member renumbers every later one.
/// </summary>
public enum HAIEventFlag
{
    None = 0,

    AvoidShooting,

    AvoidGrenade,
    
    AvoidAim,

    AvoidRocket,

    ActiveShooting,

    ActiveThrowGrenade,

    ActiveLaunchRocket,

    ActiveAssault,

    ActiveThrowMedicKit,

    OrderLansquenetAttack,

    EndLansquenetAttack,

    PlayerCrouching,

    CycleUseSkill,

    CycleAssault,

    Gesture,

    ActiveThrowPoison,

    ActiveUseSkill,

    SkillInterrupt,

    ActiveCallAircraft,

    ActiveLaunchDoubleRocket,

    Idle,

    Reload,

    InHealth1,

    InHealth2,

    InHealth3,

    LansquenetAvoidSkill,

    OrderLansquenetSwitchSkillWeapon,

    PlayerAttack,

    PlayerCanAttackTargetPower1,
    PlayerCanAttackTargetPower2,
    PlayerCanAttackTargetPower3,
    LoadTarget,
    SkillCanAttackTargetSkill1,
    SkillCanAttackTargetSkill2,
    SkillCanAttackTargetSkill3,
    SkillCanAttackTargetSkill4,
    SkillCanAttackTargetSkill8,
    CanStartAssault,

    /// <summary>
    /// Max is 39, and PlayerTrigerWarning comes after it as 40, outside any range that ends at Max.
    /// </summary>
    Max,

    PlayerTrigerWarning,


}

public enum HAIEventFlag_Boss
{
    None = 0,

    Attack,

    BreakBefore,

    Breaking,

    BreakLimb,

    Death,
}
/// <summary>
/// 能力型特征
/// </summary>
public enum HFlagType
{
    /// <summary>
    /// 无
    /// </summary>
    None = 0,
    /// <summary>
    /// 可飞行
    /// </summary>
    Flyable = 1,
    /// <summary>
    /// 有攻击性
    /// </summary>
    Aggressive = 2,
    /// <summary>
    /// 强火力的
    /// </summary>
    StrongFirepower =4 ,
    /// <summary>
    /// 弱火力的
    /// </summary>
    LightFirepower = 8,
    /// <summary>
    /// 机载型
    /// </summary>
    Vehicle =16,
    /// <summary>
    /// 可爆炸的
    /// </summary>
    Explosible = 32,
    /// <summary>
    /// 远程的
    /// </summary>
    Ranged = 64,
    /// <summary>
    /// 近战型的
    /// </summary>
    Melee = 128,
    /// <summary>
    /// 有治疗能力的
    /// </summary>
    Curable = 256,
    /// <summary>
    /// 有投雷能力的
    /// </summary>
    Grende = 512,
    /// <summary>
    /// 有火箭筒能力的
    /// </summary>
    Rocket = 1024,
    /// <summary>
    /// 目标属性：敌人
    /// </summary>
    Enemy = 2048,
    /// <summary>
    /// 目标属性：友军
    /// </summary>
    Ally = 4096,
    /// <summary>
    /// 目标属性：玩家和玩家的飞机
    /// </summary>
    Self = 8192,
    /// <summary>
    /// Boss
    /// </summary>
    Boss = 16384,
    /// <summary>
    /// 没抓起来的人质
    /// </summary>
    Hostage = 32768,
    /// <summary>
    /// 工程兵
    /// </summary>
    Enginner = 65536,
}

public interface HLAgent
{
    /// <summary>
    /// Receives the HObject that owns the agent.
    /// </summary>
    void Init(HObject owner);
}
/// <summary>
/// Unit类型
/// </summary>
public enum HUnitType
{
    //未指定类型
    None = 0 ,
	//步兵
	Infantry,
	//投弹手
	Grenade,
	//突击兵
	Assult,
	//疗伤兵
	Cure,
	//狙击兵
	Sniper,
	//电狙兵
	RPG_Sniper,
    //霰弹兵
    Shotgun,
    //霰弹投弹手
    Grenade_Shotgun,
    //自爆僵尸
    Explosion_Dog,
    //工程兵
    Enginner,
    //直升机
    Heilicopter ,
    //卡车
    Truck ,
    //坦克
    Tank,
    //装甲车
    Armored_Car,
    //Unit类型最大值
    Max,
}

public enum HIT_TYPE
{
    // 无
    NONE = 0,
    // 普通
    NORMAL = 1,
    // 后坐  
    BACK = 2,



}

public enum DAMAGE_TYPE
{
    // 无
    NONE = 0,
    // 血溅
    blood = 1,
    // 冰
    ice = 2,
}

/// <summary>
/// Values are implicit, from None 0 upward; reordering members changes every stored or compared
/// number.
/// </summary>
public enum AI_STATE
{
    None = 0,
    Idle,
    Eat,
    Std,
    Hiding,
    Move,
    GoEnd,
    Moveing,
    AttackMove,
    Dead,
    HeadDead,
    RArmDead,
    LArmDead,
    LLegDead,
    RLegDead,
    ChestDead,
    Firing,
    Reload,
    Born,
    RiotAttck,
    RiotAttckHead,
    RunPath,
    Detecting,
    Aim,
    Sleep,
    Bazooka,
    Grenade,
    ReBorn,
    FixBomb,
    Gesture,
    Roger,
    SteathyMove,
    RollMove,
    LaunchRocket,
    UseSkill,
    Rotate,
    Provocation,
    Roar,
    Jump,
    Riding,
    BrokenLimb,
    BrokenRight,
    BrokenLeft,
    EnterBreaking,
    ExitBreaking,
    Dive,
    CameOut,
    BeHit,
    BegGrab,
    FloatDeath,
    StartGrab,
    StartFloat,
    Melt,
    RotatAniamtion,
    Walk,
    SquatWarning,
    StandWarning,
    Hit,
    HeadBeHit,
    BodyBeHit,
    Crouch_BeHit,
    Stand_L_BeHit,
    Stand_R_BeHit,
    Hosetage_squat_idle,
    Hosetage_squat_death,
    Hosetage_stand_idle,
    Hosetage_stand_death,
    Kill_Hostage,
    Flee,
    RandomWalk,
    RandomRun,
    RandomIdle,
    OpenUmbrella,
    OpenUmbrellaIdle,
    OpenUmbrellaWalk,
}

public enum SceneSoundEffect
{

    CarBoomSE = 0,
    SniperAimSE,   //狙击瞄准
    CivilianShockSE,

    EnemyShockSE,
    Character_Alarm,
    Vehicle_Alarm,
}

public enum SPawnType
{
    None = 0,
    Grenade,
    Rocket,
    Assault,
    Sniper,
    Cure,
    Boss,
    FixBomb,
    Kidnapper,
    Hostage,
    AirCraft,
    /// <summary>
    /// Max is 11, yet more members follow it, starting with Firebat at 12.
    /// </summary>
    Max,
    Firebat,          //火焰机器人

    Executioner,      //死神
    Hoplite,          //重装战士
    HopliteOnlyBeHitByBomb,          //重装战士
    Politicians,      //政客
    FriendlyForces,   //友军
    People,           // 平民
    Informer,         //线人
    Killer,           //杀手
    Commander,        //最高指挥官
    Car,              //车
    Car_FriendlyForces,//友军车
    OilDrum,          //油桶
    Helicopter,       //直升机
    UAV,              //无人机
}

public enum BotEvent
{
    UseSkill = 0,
    StartLoadTarget,

    /// <summary>
    /// Max is 2, the count of events before it.
    /// </summary>
    Max,

}

//遵守制定AI表现
public enum AIEntryBehavior
{

    /// <summary>
    /// STAND is 0, the default for an unset field.
    /// </summary>
    STAND = 0,

    PATROL,

    SPECIFIED_ROUTE,

    Fight,
}


public enum SkillType
{
    /// <summary>
    /// Values are explicit, so members can be reordered without changing their numbers.
    /// </summary>
    NONE = 0,
    Grenade = 1,
    Cure = 2,
    RPG = 3,
    CallUAV = 4,
    Poison = 5,
    Focus = 6,
    MachineCrazy = 7,
    UAV_RPG = 8,
    Plane = 9,
    Jet = 10,

    Ball = 11,
    Needling = 12,
    Lightning = 13,
    BaluThrow = 14,
    BaluStomp = 15,
}

// 用于  消耗品 的统一管理
public class UseableMgr : FrameWork.Singleton<UseableMgr>
{
	// 清空战斗道具上阵状态
    public void CleanBattleUseable()
    {
        // Clearing is delegated entirely to PlayerConsumableMgr.
        PlayerConsumableMgr.Instance.UpdateSelectedTag();
    }
}
