/*
 * Carries the shot tuning for one weapon id: accuracy values, a base, modifier and max triple for
 * up and for lateral movement, crosshair and camera feedback settings, a hurt range pair and a
 * plain and _crit scale for head, chest, chrunk/chunk, limb, shield and widget. InitWithAttributes
 * fills every field from a dictionary keyed by column name. Copy produces an independent
 * duplicate, so a caller can adjust one record without touching the source. Every field is an int
 * or a float, so the copy shares no state with the original.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class WeaponBulletInfo : SqlDataBase
    {
        public int id;
        public int accu_divisor;
        public float accu_offset;
        public float accu_max;
        /// <summary>
        /// up_base, up_modifier and up_max form one triple, and lateral_base, lateral_modifier and
        /// lateral_max form a matching one; both methods handle them in this same order.
        /// </summary>
        public float up_base;
        public float up_modifier;
        public float up_max;
        public float lateral_base;
        public float lateral_modifier;
        public float lateral_max;
        public float cross_delay;
        public float camera_shake_factor;
        public float fpunch_damping;
        public float fpunch_spring_constant;
        /// <summary>
        /// dir_change, up_dirchange and ignore_gunshake are held as int, so a boolean column
        /// arrives as 1 or 0 through Convert.ToInt32.
        /// </summary>
        public int dir_change;
        public int up_dirchange;
        public float crosshair_shrink_speed;
        public int ignore_gunshake;
        public float range_atten_factor;
        /// <summary>
        /// max_hurt_range and min_hurt_range are whole numbers; a fractional source is rounded to
        /// nearest with ties to even, so 12.5 becomes 12. Their relative order is not checked when
        /// the row is loaded.
        /// </summary>
        public int max_hurt_range;
        public int min_hurt_range;
        /// <summary>
        /// Each region pairs a plain scale with a _crit scale. Every key read in InitWithAttributes
        /// is spelled exactly like its field, including chrunk_scale and chunk_scale_crit, so
        /// renaming a field without its column breaks loading.
        /// </summary>
        public float head_scale;
        public float head_scale_crit;
        public float chest_scale;
        public float chest_scale_crit;
        public float chrunk_scale;
        public float chunk_scale_crit;
        public float limb_scale;
        public float limb_scale_crit;
        public float shield_scale;
        public float shield_scale_crit;
        public float widget_scale;
        public float widget_scale_crit;
        /// <summary>
        /// fCrosshairResetTime is read with its mixed-case key, unlike the lowercase keys around
        /// it.
        /// </summary>
        public float fCrosshairResetTime;
        public float energy_factor;
        public float hit_delay;

        /// <summary>
        /// Copies all 36 fields one by one. A field added to the class must also be added here and
        /// in InitWithAttributes, or the copy keeps the field's default value.
        /// </summary>
        public static WeaponBulletInfo Copy(WeaponBulletInfo other)
		{
			WeaponBulletInfo result = new WeaponBulletInfo();
			result.id = other.id;
			result.accu_divisor = other.accu_divisor;
			result.accu_offset = other.accu_offset;
			result.accu_max = other.accu_max;
			result.up_base = other.up_base;
			result.up_modifier = other.up_modifier;
			result.up_max = other.up_max;
			result.lateral_base = other.lateral_base;
			result.lateral_modifier = other.lateral_modifier;
			result.lateral_max = other.lateral_max;
			result.cross_delay = other.cross_delay;
			result.camera_shake_factor = other.camera_shake_factor;
			result.fpunch_damping = other.fpunch_damping;
			result.fpunch_spring_constant = other.fpunch_spring_constant;
			result.dir_change = other.dir_change;
			result.up_dirchange = other.up_dirchange;
			result.crosshair_shrink_speed = other.crosshair_shrink_speed;
			result.ignore_gunshake = other.ignore_gunshake;
			result.range_atten_factor = other.range_atten_factor;
			result.max_hurt_range = other.max_hurt_range;
			result.min_hurt_range = other.min_hurt_range;
			result.head_scale = other.head_scale;
			result.head_scale_crit = other.head_scale_crit;
			result.chest_scale = other.chest_scale;
			result.chest_scale_crit = other.chest_scale_crit;
			result.chrunk_scale = other.chrunk_scale;
			result.chunk_scale_crit = other.chunk_scale_crit;
			result.limb_scale = other.limb_scale;
			result.limb_scale_crit = other.limb_scale_crit;
			result.shield_scale = other.shield_scale;
			result.shield_scale_crit = other.shield_scale_crit;
			result.widget_scale = other.widget_scale;
			result.widget_scale_crit = other.widget_scale_crit;
			result.fCrosshairResetTime = other.fCrosshairResetTime;
			result.energy_factor = other.energy_factor;
			result.hit_delay = other.hit_delay;
			return result;
		}

        /// <summary>
        /// Reads the 36 keys in declaration order. If one is missing, the KeyNotFoundException
        /// stops the method with the earlier fields already overwritten and the later ones keeping
        /// their previous values. The method returns this for chaining.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            // Convert.ToInt32 rounds a non-integer number, so 2.5 becomes 2 and 3.5 becomes 4, and
            // it throws FormatException for a string that is not a whole number.
            accu_divisor = Convert.ToInt32(data["accu_divisor"]);
            // Float columns pass through Convert.ToSingle, which narrows a double to single
            // precision; for example, 0.1 becomes about 0.100000001f.
            accu_offset = Convert.ToSingle(data["accu_offset"]);
            accu_max = Convert.ToSingle(data["accu_max"]);
            up_base = Convert.ToSingle(data["up_base"]);
            up_modifier = Convert.ToSingle(data["up_modifier"]);
            up_max = Convert.ToSingle(data["up_max"]);
            lateral_base = Convert.ToSingle(data["lateral_base"]);
            lateral_modifier = Convert.ToSingle(data["lateral_modifier"]);
            lateral_max = Convert.ToSingle(data["lateral_max"]);
            cross_delay = Convert.ToSingle(data["cross_delay"]);
            camera_shake_factor = Convert.ToSingle(data["camera_shake_factor"]);
            fpunch_damping = Convert.ToSingle(data["fpunch_damping"]);
            fpunch_spring_constant = Convert.ToSingle(data["fpunch_spring_constant"]);
            dir_change = Convert.ToInt32(data["dir_change"]);
            up_dirchange = Convert.ToInt32(data["up_dirchange"]);
            crosshair_shrink_speed = Convert.ToSingle(data["crosshair_shrink_speed"]);
            ignore_gunshake = Convert.ToInt32(data["ignore_gunshake"]);
            range_atten_factor = Convert.ToSingle(data["range_atten_factor"]);
            max_hurt_range = Convert.ToInt32(data["max_hurt_range"]);
            min_hurt_range = Convert.ToInt32(data["min_hurt_range"]);
            head_scale = Convert.ToSingle(data["head_scale"]);
            head_scale_crit = Convert.ToSingle(data["head_scale_crit"]);
            chest_scale = Convert.ToSingle(data["chest_scale"]);
            chest_scale_crit = Convert.ToSingle(data["chest_scale_crit"]);
            chrunk_scale = Convert.ToSingle(data["chrunk_scale"]);
            chunk_scale_crit = Convert.ToSingle(data["chunk_scale_crit"]);
            limb_scale = Convert.ToSingle(data["limb_scale"]);
            limb_scale_crit = Convert.ToSingle(data["limb_scale_crit"]);
            shield_scale = Convert.ToSingle(data["shield_scale"]);
            shield_scale_crit = Convert.ToSingle(data["shield_scale_crit"]);
            widget_scale = Convert.ToSingle(data["widget_scale"]);
            widget_scale_crit = Convert.ToSingle(data["widget_scale_crit"]);
            fCrosshairResetTime = Convert.ToSingle(data["fCrosshairResetTime"]);
            energy_factor = Convert.ToSingle(data["energy_factor"]);
            hit_delay = Convert.ToSingle(data["hit_delay"]);
            return this;
        }
    }
}
