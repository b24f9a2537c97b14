/*
 * Describes one weapon part row: its id, display strings, the owning weapon_id, type and Level,
 * cost and time values, a group of growth modifiers and the physical gun measurements.
 * InitWithAttributes copies each value out of a dictionary keyed by column name, turning integers,
 * floats and strings into typed fields. Copy clones an existing record field by field. Both
 * methods cover the same 25 fields, so a record that is loaded and then copied keeps every value.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// 武器配件数据结构
    /// </summary>
    public class WeaponPartInfo : SqlDataBase
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;
        /// <summary>
        /// 配件名称
        /// </summary>
        public string name;
        /// <summary>
        /// 配件描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 配件图标
        /// </summary>
        public string icon;
        /// <summary>
        /// 武器编号
        /// </summary>
        public int weapon_id;
        /// <summary>
        /// 部件类型
        /// </summary>
        public int type;
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        /// <summary>
        /// 消耗类型
        /// </summary>
        public int cost_type;
        /// <summary>
        /// 金币消耗
        /// </summary>
        public int cost_gold;
        /// <summary>
        /// 灵魂碎片消耗
        /// </summary>
        public int cost_gem;
        /// <summary>
        /// 研磨时间
        /// </summary>
        public float time;
        /// <summary>
        /// 射速加成
        /// </summary>
        public int fire_growth;
        /// <summary>
        /// 伤害增幅
        /// </summary>
        public float hurt_growth;
        /// <summary>
        /// 发射速度加成
        /// </summary>
        public float fire_speed_growth;
        /// <summary>
        /// 精准度加成
        /// </summary>
        public float accurate_growth;
        /// <summary>
        /// 后坐力修正
        /// </summary>
        public float recoil_growth;
        /// <summary>
        /// 弹夹修正
        /// </summary>
        public float clip_growth;
        /// <summary>
        /// 装弹时间修正
        /// </summary>
        public float reload_growth;
        /// <summary>
        /// 枪托长度
        /// </summary>
        public float gun_length;
        /// <summary>
        /// 枪管长度
        /// </summary>
        public float gunbarrel_length;
        /// <summary>
        /// 枪体重量
        /// </summary>
        public float gun_weight;
        /// <summary>
        /// 枪管口径
        /// </summary>
        public float gunbarrel_caliber;
        /// <summary>
        /// 枪口速度
        /// </summary>
        public float muzzle_velocity;
        /// <summary>
        /// 有效射程
        /// </summary>
        public float effective_range;
        /// <summary>
        /// 瞄具倍数
        /// </summary>
        public float sights;

        /// <summary>
        /// Returns a new WeaponPartInfo with all 25 fields taken from other. The strings are shared
        /// by reference and the numbers by value, and a null other throws NullReferenceException.
        /// </summary>
        public static WeaponPartInfo Copy(WeaponPartInfo other)
		{
			WeaponPartInfo result = new WeaponPartInfo();
			result.id = other.id;
			result.name = other.name;
			result.desc = other.desc;
			result.icon = other.icon;
			result.weapon_id = other.weapon_id;
			result.type = other.type;
			result.Level = other.Level;
			result.cost_type = other.cost_type;
			result.cost_gold = other.cost_gold;
			result.cost_gem = other.cost_gem;
			result.time = other.time;
			// fire_growth is the only growth value held as an int; the other growth values are
			// floats, so integer rounding applies only to this one.
			result.fire_growth = other.fire_growth;
			result.hurt_growth = other.hurt_growth;
			result.fire_speed_growth = other.fire_speed_growth;
			result.accurate_growth = other.accurate_growth;
			result.recoil_growth = other.recoil_growth;
			result.clip_growth = other.clip_growth;
			result.reload_growth = other.reload_growth;
			result.gun_length = other.gun_length;
			result.gunbarrel_length = other.gunbarrel_length;
			result.gun_weight = other.gun_weight;
			result.gunbarrel_caliber = other.gunbarrel_caliber;
			result.muzzle_velocity = other.muzzle_velocity;
			result.effective_range = other.effective_range;
			result.sights = other.sights;
			return result;
		}

        /// <summary>
        /// Reads the 25 keys in declaration order. A missing key throws KeyNotFoundException and
        /// leaves the fields above it overwritten and the fields below it unchanged. The method
        /// returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Integer columns are rounded to nearest with ties to even by Convert.ToInt32, so a
            // cost_gold of 10.5 becomes 10 and 11.5 becomes 12.
            id = Convert.ToInt32(data["id"]);
            // name, desc and icon use Convert.ToString, which formats a non-string source with the
            // current culture.
            name = Convert.ToString(data["name"]);
            desc = Convert.ToString(data["desc"]);
            icon = Convert.ToString(data["icon"]);
            weapon_id = Convert.ToInt32(data["weapon_id"]);
            type = Convert.ToInt32(data["type"]);
            // The Level key is looked up with a capital L, matching the field rather than the
            // lowercase style of the other keys.
            Level = Convert.ToInt32(data["Level"]);
            cost_type = Convert.ToInt32(data["cost_type"]);
            cost_gold = Convert.ToInt32(data["cost_gold"]);
            cost_gem = Convert.ToInt32(data["cost_gem"]);
            // time is read as a float, so fractional values are kept instead of rounded, though
            // they are narrowed to single precision.
            time = Convert.ToSingle(data["time"]);
            fire_growth = Convert.ToInt32(data["fire_growth"]);
            hurt_growth = Convert.ToSingle(data["hurt_growth"]);
            fire_speed_growth = Convert.ToSingle(data["fire_speed_growth"]);
            accurate_growth = Convert.ToSingle(data["accurate_growth"]);
            recoil_growth = Convert.ToSingle(data["recoil_growth"]);
            clip_growth = Convert.ToSingle(data["clip_growth"]);
            reload_growth = Convert.ToSingle(data["reload_growth"]);
            gun_length = Convert.ToSingle(data["gun_length"]);
            gunbarrel_length = Convert.ToSingle(data["gunbarrel_length"]);
            gun_weight = Convert.ToSingle(data["gun_weight"]);
            gunbarrel_caliber = Convert.ToSingle(data["gunbarrel_caliber"]);
            muzzle_velocity = Convert.ToSingle(data["muzzle_velocity"]);
            effective_range = Convert.ToSingle(data["effective_range"]);
            sights = Convert.ToSingle(data["sights"]);
            return this;
        }
    }
}
