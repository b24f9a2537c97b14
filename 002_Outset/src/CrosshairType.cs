/** 准星类型 */
public enum CrosshairType
{
	/// <summary>
	/// Default is 0; the other crosshairs follow as 1 to 4 in declaration order.
	/// </summary>
	Default = 0,
	
	/**蓝枪 M4 AK47*/
	OtherAim,

	/**绿枪 AWP 蜂医 SVD*/
	SnipeAim,

    /**黄枪 SVU*/
    LightAim,

    /**火箭筒*/
    RocketAim,

    ZMAIM_SINPER,
    M21_SINPER,
}
