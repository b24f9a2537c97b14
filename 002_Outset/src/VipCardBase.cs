/*
 * Common base for cards: the base stores the given type, while subclass constructors set skuID and
 * the multipliers and each subclass supplies Subscribe.
 */
using UnityEngine;
using System;

public abstract class VipCardBase
{
    // 特权商品id
    public string skuID { get; protected set; }
    // 特权类型
    public VipType type { get; protected set; }
    // 金币掉落比
    public float goldPromote { get; protected set; }
    // 怪物能量掉落比
    public float energyPromote { get; protected set; }
    // 玩家拥有的最大能量
    public float energyMax { get; protected set; }
    // 特权截至日期
    public DateTime deadLine { get; protected set; }

    public VipCardBase(VipType type)
    {
        this.type = type;
    }
    public abstract void Subscribe();
}
