using UnityEngine;

/** 灵敏度 模式 */
public enum SensitiveMode
{
    // 默认模式
    origin = 0,
    // 狙击模式
    sniper,
}
