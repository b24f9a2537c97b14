/// <summary>
/// 身体器官
/// <para>DEFAULT 默认值
/// <para>HEAD 头部
/// <para>WEAPON 武器
/// <para>CHEST 胸部
/// <para>LEG 腿部
///<para> AIMING_POINT1 主用瞄准点
/// <para>AIMING_POINT2 备用瞄准点
/// </summary>
public enum BodyPart
{
	/// <summary>
	/// DEFAULT is 0; the rest follow implicitly in declaration order.
	/// </summary>
	DEFAULT = 0,
	HEAD,
	WEAPON,
	CHEST,
	LEG,
	AIMING_POINT1,
	AIMING_POINT2
}
