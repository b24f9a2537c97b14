using UnityEngine;

/// <summary>
/// 3DFX特效枚举
/// </summary>
public enum F3DFXType
{
    /// <summary>
    /// 加特林
    /// </summary>
    Vulcan,
    /// <summary>
    /// 手枪
    /// </summary>
    SoloGun,
    /// <summary>
    /// M24,
    /// </summary>
    Sniper,
    /// <summary>
    /// M1014,ak741,蜂医
    /// </summary>
    ShotGun,
    /// <summary>
    /// 导引
    /// </summary>
    Seeker,
    /// <summary>
    /// 电狙
    /// </summary>
    RailGun,
    /// <summary>
    /// 蜂医
    /// </summary>
    PlasmaGun,
    /// <summary>
    /// 蜂医
    /// </summary>
    PlasmaBeam,
    /// <summary>
    /// 蜂医
    /// </summary>
    PlasmaBeamHeavy,
    /// <summary>
    /// 蜂医
    /// </summary>
    LightningGun,
    /// <summary>
    /// 火焰喷射器
    /// </summary>
    FlameRed,
    /// <summary>
    /// laserImpulse
    /// </summary>
    LaserImpulse,
}
