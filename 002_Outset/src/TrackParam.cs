using System;
using UnityEngine;
/// <summary>
/// 追踪点的参数
/// </summary>
[Serializable]
public class TrackParam
{
    /// <summary>
    /// 追踪点的位置
    /// </summary>
    public Vector3 Position;
    /// <summary>
    /// 追踪点的角度           
    /// </summary>
    public Quaternion Rotation;
    /// <summary>
    /// 追踪点的左右移动最大值
    /// </summary>
    public float Offsetx;
    /// <summary>
    /// 追踪点火箭弹子弹飞行速度
    /// </summary>
    public float RocketSpeed;
    /// <summary>
    /// 飞行方式
    /// </summary>
    public Flymode Flymode;
    /// <summary>
    /// 飞行总时间
    /// </summary>
    public float FlyTime;
    /// <summary>
    /// 输出总时间
    /// </summary>
    public float FlyForeatTime;

}
