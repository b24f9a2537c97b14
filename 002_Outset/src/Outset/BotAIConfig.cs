/*
 * Holds one row of the bot behaviour table as public fields: reaction times, probabilities,
 * intervals and delays as floats, mode and flag columns as ints, and two text columns.
 * InitWithAttributes fills every field from a column-name-to-value dictionary, looking each column
 * up under the field's exact name and converting it, then returns the same object typed as
 * SqlDataBase. Copy builds a separate instance with the same values, so one loaded row can be
 * changed without touching another. No field is validated or range-checked here.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    //人机行为表
    public class BotAIConfig : SqlDataBase 
    {
        #region 基础属性
        /// <summary>
        /// Row key, parsed with Convert.ToInt32, so a numeric cell such as 7.0 loads as 7, while a
        /// text cell such as "7a" throws FormatException.
        /// </summary>
        public int id;//关卡AI的表
        public float fAvoidGrenadeReactionTime;//规避手雷反应时间
        public float fAvoidGrenadeProbability;//规避手雷概率
        public float fAvoidRocketReactionTime;//规避火箭反应时间
        public float fAvoidRocketProbability;//规避火箭概率
        public float fAvoidAimingReactionTime;//规避瞄准反应时间
        public float fAvoidAimingProbability;//规避瞄准概率
        public float fSeekEnemyTime;//寻敌时间
        public float fAvoidShootReactionTime;//规避射击反应时间
        public float fAvoidShootProbability;//规避射击概率
        public float fAimmingTime;//瞄准时间
        public float fPlayerStandMaxTime;//玩家站立时间集中程度
        public float fPlayerCrouchMaxTime;//玩家蹲下时间集中程度
        public float fCycleUseSkillInterval;//循环使用技能起始时间
        public float fFirstUseSkillInterval;//首次释放技能时间
        /// <summary>
        /// The min and max crouch times are loaded independently, and nothing here checks that
        /// fCrouchTimeMin is not above fCrouchTimeMax, so the table must keep them ordered.
        /// </summary>
        public float fCrouchTimeMin;//随机最小蹲下时间
        public float fCrouchTimeMax;//随机最大蹲下时间
        public float fShootingTime;//射击时间
        public float fThrowGrenadeInterval;//扔手雷间隔
        public float fLaunchRocketInterval;//发射火箭筒间隔
        public float fSeekAttackBunkerInterval;//寻找攻击掩体间隔
        public float fFireInterval;//开火间隔
        public float fStopFireInterval;//停火间隔
        /// <summary>
        /// Despite the f prefix, this field and fAttackPriority, fAlwaysLookTarget, fRouteMode,
        /// fCanRetreat, fCivilianType and fUmbrellaColor are ints and are parsed with
        /// Convert.ToInt32, not ToSingle.
        /// </summary>
        public int fEntryBehavior;//进场默认行为
        public int fAttackPriority;//战斗优先级
        public int fAlwaysLookTarget;//一直瞄准人
        /// <summary>
        /// One of the two text fields, with fAfterArrival; it is stored as read, with no splitting
        /// or parsing at load time.
        /// </summary>
        public string fHandleEvent;//处理的通知
        public int fRouteMode;//路线运行模式
        public float fRunSpeedUp;//带枪跑动速度
        public string fAfterArrival;//到达路点后处理
        public float fGuardTime;//守卫时间
        public float fRadomGuardTime;//随机守卫时间
        public int fCanRetreat;//是否可以撤退
        public float fExecutTime;//潜入人偶站立时间
        public int fCivilianType;//平民类型，1男2女
        public float fAimingDelay;//瞄准延时
        public float fGuardDelay;//开火延时
        public float fOpenUmbrellaDelay;//撑伞延时
        public int fUmbrellaColor;//雨伞颜色
        #endregion
        /// <summary>
        /// Leaves every field at its default (0, 0f or null) until InitWithAttributes or Copy
        /// assigns it.
        /// </summary>
        public BotAIConfig() { 
        }

        /// <summary>
        /// Copies all 39 fields one by one into a new instance; since every field is a value type
        /// or an immutable string, the result shares no mutable state with the source. A null
        /// argument throws NullReferenceException at the first field read. A column added to the
        /// class must also be added here and in InitWithAttributes, or the copy keeps the default.
        /// </summary>
        public static BotAIConfig Copy(BotAIConfig other)
        {
            BotAIConfig instance = new BotAIConfig();
            instance.id = other.id;
            instance.fAvoidGrenadeReactionTime = other.fAvoidGrenadeReactionTime;
            instance.fAvoidGrenadeProbability = other.fAvoidGrenadeProbability;
            instance.fAvoidRocketReactionTime = other.fAvoidRocketReactionTime;
            instance.fAvoidRocketProbability = other.fAvoidRocketProbability;
            instance.fAvoidAimingReactionTime = other.fAvoidAimingReactionTime;
            instance.fAvoidAimingProbability = other.fAvoidAimingProbability;
            instance.fSeekEnemyTime = other.fSeekEnemyTime;
            instance.fAvoidShootReactionTime = other.fAvoidShootReactionTime;
            instance.fAvoidShootProbability = other.fAvoidShootProbability;
            instance.fAimmingTime = other.fAimmingTime;
            instance.fPlayerStandMaxTime = other.fPlayerStandMaxTime;
            instance.fPlayerCrouchMaxTime = other.fPlayerCrouchMaxTime;
            instance.fCycleUseSkillInterval = other.fCycleUseSkillInterval;
            instance.fFirstUseSkillInterval = other.fFirstUseSkillInterval;
            instance.fCrouchTimeMin = other.fCrouchTimeMin;
            instance.fCrouchTimeMax = other.fCrouchTimeMax;
            instance.fShootingTime = other.fShootingTime;
            instance.fThrowGrenadeInterval = other.fThrowGrenadeInterval;
            instance.fLaunchRocketInterval = other.fLaunchRocketInterval;
            instance.fSeekAttackBunkerInterval = other.fSeekAttackBunkerInterval;
            instance.fFireInterval = other.fFireInterval;
            instance.fStopFireInterval = other.fStopFireInterval;
            instance.fEntryBehavior = other.fEntryBehavior;
            instance.fAttackPriority = other.fAttackPriority;
            instance.fAlwaysLookTarget = other.fAlwaysLookTarget;
            instance.fHandleEvent = other.fHandleEvent;
            instance.fRouteMode = other.fRouteMode;
            instance.fRunSpeedUp = other.fRunSpeedUp;
            instance.fAfterArrival = other.fAfterArrival;
            instance.fGuardTime = other.fGuardTime;
            instance.fRadomGuardTime = other.fRadomGuardTime;
            instance.fCanRetreat = other.fCanRetreat;
            instance.fExecutTime = other.fExecutTime;
            instance.fCivilianType = other.fCivilianType;
            instance.fAimingDelay = other.fAimingDelay;
            instance.fGuardDelay = other.fGuardDelay;
            instance.fOpenUmbrellaDelay = other.fOpenUmbrellaDelay;
            instance.fUmbrellaColor = other.fUmbrellaColor;
            return instance;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if any of the 39 column names is
        /// absent, so the row must carry every column, and a failure partway leaves the earlier
        /// fields already assigned.
        /// </summary>
        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {

            id = Convert.ToInt32(data["id"]);
            // Convert.ToSingle accepts numeric objects and numeric strings; for example, a double
            // 0.35 becomes 0.35f, while a non-numeric string throws FormatException.
            fAvoidGrenadeReactionTime = Convert.ToSingle(data["fAvoidGrenadeReactionTime"]);
            fAvoidGrenadeProbability = Convert.ToSingle(data["fAvoidGrenadeProbability"]);
            fAvoidRocketReactionTime = Convert.ToSingle(data["fAvoidRocketReactionTime"]);
            fAvoidRocketProbability = Convert.ToSingle(data["fAvoidRocketProbability"]);
            fAvoidAimingReactionTime = Convert.ToSingle(data["fAvoidAimingReactionTime"]);
            fAvoidAimingProbability = Convert.ToSingle(data["fAvoidAimingProbability"]);
            fSeekEnemyTime = Convert.ToSingle(data["fSeekEnemyTime"]);
            fAvoidShootReactionTime = Convert.ToSingle(data["fAvoidShootReactionTime"]);
            fAvoidShootProbability = Convert.ToSingle(data["fAvoidShootProbability"]);
            fAimmingTime = Convert.ToSingle(data["fAimmingTime"]);
            fPlayerStandMaxTime = Convert.ToSingle(data["fPlayerStandMaxTime"]);
            fPlayerCrouchMaxTime = Convert.ToSingle(data["fPlayerCrouchMaxTime"]);
            fCycleUseSkillInterval = Convert.ToSingle(data["fCycleUseSkillInterval"]);
            fFirstUseSkillInterval = Convert.ToSingle(data["fFirstUseSkillInterval"]);
            fCrouchTimeMin = Convert.ToSingle(data["fCrouchTimeMin"]);
            fCrouchTimeMax = Convert.ToSingle(data["fCrouchTimeMax"]);
            fShootingTime = Convert.ToSingle(data["fShootingTime"]);
            fThrowGrenadeInterval = Convert.ToSingle(data["fThrowGrenadeInterval"]);
            fLaunchRocketInterval = Convert.ToSingle(data["fLaunchRocketInterval"]);
            fSeekAttackBunkerInterval = Convert.ToSingle(data["fSeekAttackBunkerInterval"]);
            fFireInterval = Convert.ToSingle(data["fFireInterval"]);
            fStopFireInterval = Convert.ToSingle(data["fStopFireInterval"]);
            // Convert.ToInt32 rounds a floating cell to the nearest integer with ties to even, so
            // 2.5 loads as 2 and 3.5 as 4; a string cell must be a plain integer.
            fEntryBehavior = Convert.ToInt32(data["fEntryBehavior"]);
            fAttackPriority = Convert.ToInt32(data["fAttackPriority"]);
            fAlwaysLookTarget = Convert.ToInt32(data["fAlwaysLookTarget"]);
            // The column text is kept whole; any structure inside it is left to the code that
            // reads fHandleEvent.
            fHandleEvent = Convert.ToString(data["fHandleEvent"]);
            fRouteMode = Convert.ToInt32(data["fRouteMode"]);
            fRunSpeedUp = Convert.ToSingle(data["fRunSpeedUp"]);
            fAfterArrival = Convert.ToString(data["fAfterArrival"]);
            fGuardTime = Convert.ToSingle(data["fGuardTime"]);
            fRadomGuardTime = Convert.ToSingle(data["fRadomGuardTime"]);
            fCanRetreat = Convert.ToInt32(data["fCanRetreat"]);
            fExecutTime = Convert.ToSingle(data["fExecutTime"]);
            fCivilianType = Convert.ToInt32(data["fCivilianType"]);
            fAimingDelay = Convert.ToSingle(data["fAimingDelay"]);
            fGuardDelay = Convert.ToSingle(data["fGuardDelay"]);
            fOpenUmbrellaDelay = Convert.ToSingle(data["fOpenUmbrellaDelay"]);
            fUmbrellaColor = Convert.ToInt32(data["fUmbrellaColor"]);

            return this;
        }
    }
}
