/// <summary>
/// 心跳状态
/// </summary>
public enum HeartSta {
	/// <summary>
	/// 平静
	/// </summary>
	Clam = 0,
	/// <summary>
	/// 紧张
	/// </summary>
	Nervous,
	/// <summary>
	/// 恐慌
	/// </summary>
	Panic,
	/// <summary>
	/// 屏息
	/// </summary>
	HoldBreath,
}
