/*
 * Holds one WeaponStar row: a weapon_lv_max cap, fire bonuses added per level and per part, three
 * float factors and four experience amounts. The row is loaded from a column dictionary by
 * InitWithAttributes and cloned by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class WeaponStar : SqlDataBase
    {
        public int id;
        public int weapon_lv_max;
        public int lv_add_fire;
        public int part_add_fire;
        public float fire_factor;
        public float hurt_factor;
        public float part_factor;
        /// <summary>
        /// exp, star_exp, promote_total_exp and promote_exp are ints, so a source value above
        /// 2147483647 makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        public int exp;
        public int star_exp;
        public int promote_total_exp;
        public int promote_exp;

        /// <summary>
        /// Copies all eleven value-type fields into a new instance, so the copy shares no state
        /// with other.
        /// </summary>
        public static WeaponStar Copy(WeaponStar other)
		{
			WeaponStar result = new WeaponStar();
			result.id = other.id;
			result.weapon_lv_max = other.weapon_lv_max;
			result.lv_add_fire = other.lv_add_fire;
			result.part_add_fire = other.part_add_fire;
			result.fire_factor = other.fire_factor;
			result.hurt_factor = other.hurt_factor;
			result.part_factor = other.part_factor;
			result.exp = other.exp;
			result.star_exp = other.star_exp;
			result.promote_total_exp = other.promote_total_exp;
			result.promote_exp = other.promote_exp;
			return result;
		}

        /// <summary>
        /// A missing key throws KeyNotFoundException partway through, and the factor columns are
        /// narrowed to single precision.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            weapon_lv_max = Convert.ToInt32(data["weapon_lv_max"]);
            lv_add_fire = Convert.ToInt32(data["lv_add_fire"]);
            part_add_fire = Convert.ToInt32(data["part_add_fire"]);
            fire_factor = Convert.ToSingle(data["fire_factor"]);
            hurt_factor = Convert.ToSingle(data["hurt_factor"]);
            part_factor = Convert.ToSingle(data["part_factor"]);
            exp = Convert.ToInt32(data["exp"]);
            star_exp = Convert.ToInt32(data["star_exp"]);
            promote_total_exp = Convert.ToInt32(data["promote_total_exp"]);
            promote_exp = Convert.ToInt32(data["promote_exp"]);
            return this;
        }
    }
}
