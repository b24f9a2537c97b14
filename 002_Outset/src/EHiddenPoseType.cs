// 隐蔽姿势类型
public enum EHiddenPoseType
{
    /// <summary>
    /// Values are explicit and not grouped by pose, so Stand_Shoot 3 sits between the crouch and
    /// stand values.
    /// </summary>
    None = 0,
    Crouch_L = 1,//蹲走|左
    Crouch_R = 2,//蹲走|右
    Stand_Shoot = 3,//开枪
    Crouch = 4,//蹲
    Stand_L = 5,//站立|左
    Stand_R = 6,//站立|右
}
