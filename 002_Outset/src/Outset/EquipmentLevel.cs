/*
 * Holds one equipment level row: the integer columns user_type, type and lv, integer hp, def,
 * prop_strength and hurt_avoid, and single-precision values for crit, speeds, prop_cold,
 * atk_interval and hit_ratio, all read from a column dictionary and cloned by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class EquipmentLevel : SqlDataBase
    {
		public int id;
		public int user_type;
		public int type;
		public int lv;
		public int hp;
		public int def;
		public float crit;
		public float reload_speed;
		public float move_speed;
		public float prop_cold;
		public int prop_strength;
		public float atk_interval;
		public int hurt_avoid;
		public float hit_ratio;

		/// <summary>
		/// Copies all fourteen fields into a new instance; every field is a value type, so the
		/// result shares no state with other.
		/// </summary>
		public static EquipmentLevel Copy(EquipmentLevel other)
		{
			EquipmentLevel result = new EquipmentLevel();
			result.id = other.id;
			result.user_type = other.user_type;
			result.type = other.type;
			result.lv = other.lv;
			result.hp = other.hp;
			result.def = other.def;
			result.crit = other.crit;
			result.reload_speed = other.reload_speed;
			result.move_speed = other.move_speed;
			result.prop_cold = other.prop_cold;
			result.prop_strength = other.prop_strength;
			result.atk_interval = other.atk_interval;
			result.hurt_avoid = other.hurt_avoid;
			result.hit_ratio = other.hit_ratio;
			return result;
		}

        /// <summary>
        /// Integer columns go through Convert.ToInt32, which rounds a fractional source to the
        /// nearest whole number with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            user_type = Convert.ToInt32(data["user_type"]);
            type = Convert.ToInt32(data["type"]);
            lv = Convert.ToInt32(data["lv"]);
            hp = Convert.ToInt32(data["hp"]);
            def = Convert.ToInt32(data["def"]);
            // crit and the other float columns are narrowed by Convert.ToSingle, so a stored
            // double of 0.1 becomes about 0.100000001f.
            crit = Convert.ToSingle(data["crit"]);
            reload_speed = Convert.ToSingle(data["reload_speed"]);
            move_speed = Convert.ToSingle(data["move_speed"]);
            prop_cold = Convert.ToSingle(data["prop_cold"]);
            prop_strength = Convert.ToInt32(data["prop_strength"]);
            atk_interval = Convert.ToSingle(data["atk_interval"]);
            hurt_avoid = Convert.ToInt32(data["hurt_avoid"]);
            hit_ratio = Convert.ToSingle(data["hit_ratio"]);
            return this;
        }
    }
}
