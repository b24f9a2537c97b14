/*
 * Holds the base definition of one weapon: identity and display strings, a star range, firing
 * values, physical gun measurements and a set of combat stats, most of which sit next to a
 * matching _growth rate. InitWithAttributes reads each column from a dictionary keyed by column
 * name, converting integers with Convert.ToInt32, floats with Convert.ToSingle and text with
 * Convert.ToString. Copy builds a separate WeaponInfo by assigning fields one at a time, so
 * changing the copy's numbers leaves the source as it was. The two methods list the fields in
 * their own orders, so a new field has to be added to each of them.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class WeaponInfo : SqlDataBase
    {
        public int id;
        public int type;
        public string type_desc;
        public string prefab_name;
        public string name;
        public string desc;
        public int status;
        /// <summary>
        /// star_min and star_max are stored as read; no ordering between them is enforced when the
        /// row is loaded.
        /// </summary>
        public int star_min;
        public int star_max;
        /// <summary>
        /// fire is an integer while fire_ratio beside it is a float, and both come straight from
        /// their columns without scaling.
        /// </summary>
        public int fire;
        public float fire_ratio;
        public string appraise;
        /// <summary>
        /// s_type is an int that is read after buts_per_fire, not in declaration order; the order
        /// of reads does not affect the result.
        /// </summary>
        public int s_type;
        public int buts_per_fire;
        public int buts_per_fire_2;
        public float gun_length;
        public float gunbarrel_length;
        public float gun_weight;
        public float gunbarrel_caliber;
        public float muzzle_velocity;
        public float effective_range;
        public float sights;
        /// <summary>
        /// Each stat from hurt through recoil is followed by its _growth float, and clip also
        /// carries talclip_factor between clip and clip_growth.
        /// </summary>
        public float hurt;
        public float hurt_growth;
        public float part_hurt_growth;
        public float crit;
        public float crit_growth;
        public float reload_time;
        public float reload_growth;
        public float accurate;
        public float accurate_growth;
        public float clip;
        public float talclip_factor;
        public float clip_growth;
        public float fire_speed;
        public float fire_speed_growth;
        public float fire_range;
        public float fire_range_growth;
        public float penetrate;
        public float penetrate_growth;
        public float recoil;
        public float recoil_growth;
        public float cd_time;
        public float camera_move_speed;
        public float breath_time;
        public float breath_cd;
        public float realhurt;
        public float skewing_y;
        public float skewing_x;
        public float skewing_k;
        /// <summary>
        /// isbolt is an int, so a boolean column arrives as 1 for true and 0 for false.
        /// </summary>
        public int isbolt;
        /// <summary>
        /// chapter_id is declared as float and read with Convert.ToSingle, so an integer id column
        /// such as 3 arrives as 3.0f, and a comparison with an int id needs a conversion.
        /// </summary>
        public float chapter_id;
        /// <summary>
        /// colour and chaptershow are kept as text, exactly as Convert.ToString renders the stored
        /// value.
        /// </summary>
        public string colour;
		public string chaptershow;
        public int push;
        public int firemax;

        /// <summary>
        /// Assigns each field from other to a new instance. The only reference-typed fields are
        /// strings, which are immutable, so sharing them with the source exposes no mutable state.
        /// </summary>
        public static WeaponInfo Copy(WeaponInfo other)
		{
			WeaponInfo result = new WeaponInfo();
			result.id = other.id;
			result.type = other.type;
			result.type_desc = other.type_desc;
            result.prefab_name = other.prefab_name;
			result.name = other.name;
			result.desc = other.desc;
			result.status = other.status;
			result.star_min = other.star_min;
			result.star_max = other.star_max;
			result.fire = other.fire;
			result.fire_ratio = other.fire_ratio;
			result.appraise = other.appraise;
			result.buts_per_fire = other.buts_per_fire;
			result.buts_per_fire_2 = other.buts_per_fire_2;
			result.s_type = other.s_type;
			result.gun_length = other.gun_length;
			result.gunbarrel_length = other.gunbarrel_length;
			result.gun_weight = other.gun_weight;
			result.gunbarrel_caliber = other.gunbarrel_caliber;
			result.muzzle_velocity = other.muzzle_velocity;
			result.effective_range = other.effective_range;
			result.sights = other.sights;
			result.hurt = other.hurt;
			result.hurt_growth = other.hurt_growth;
			result.part_hurt_growth = other.part_hurt_growth;
			result.crit = other.crit;
			result.crit_growth = other.crit_growth;
			result.reload_time = other.reload_time;
			result.reload_growth = other.reload_growth;
			result.accurate = other.accurate;
			result.accurate_growth = other.accurate_growth;
			result.clip = other.clip;
			result.talclip_factor = other.talclip_factor;
			result.clip_growth = other.clip_growth;
			result.fire_speed = other.fire_speed;
			result.fire_speed_growth = other.fire_speed_growth;
			result.fire_range = other.fire_range;
			result.fire_range_growth = other.fire_range_growth;
			result.penetrate = other.penetrate;
			result.penetrate_growth = other.penetrate_growth;
			result.recoil = other.recoil;
			result.recoil_growth = other.recoil_growth;
			result.cd_time = other.cd_time;
			result.camera_move_speed = other.camera_move_speed;
			result.breath_time = other.breath_time;
			result.breath_cd = other.breath_cd;
			result.realhurt = other.realhurt;
			result.skewing_y = other.skewing_y;
			result.skewing_x = other.skewing_x;
			result.skewing_k = other.skewing_k;
			result.isbolt = other.isbolt;
			result.chapter_id = other.chapter_id;
			result.colour = other.colour;
            result.chaptershow = other.chaptershow;
            result.push = other.push;
            result.firemax = other.firemax;
			return result;
		}

        /// <summary>
        /// Each lookup uses the indexer, so an absent column throws KeyNotFoundException and aborts
        /// with the fields above it already replaced. The method returns this, so a caller can
        /// construct the object and initialize it in one expression.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Integer columns go through Convert.ToInt32, which rounds half to even, so 7.5
            // becomes 8 and 6.5 becomes 6. It rejects a non-integer string with FormatException
            // and a value beyond the Int32 range with OverflowException.
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            // Text columns use Convert.ToString, which formats a numeric value it receives using
            // the current culture.
            type_desc = Convert.ToString(data["type_desc"]);
            prefab_name = Convert.ToString(data["prefab_name"]);
            name = Convert.ToString(data["name"]);
            desc = Convert.ToString(data["desc"]);
            status = Convert.ToInt32(data["status"]);
            star_min = Convert.ToInt32(data["star_min"]);
            star_max = Convert.ToInt32(data["star_max"]);
            fire = Convert.ToInt32(data["fire"]);
            // fire_ratio and the float columns below are narrowed to single precision, so a stored
            // 0.3 becomes roughly 0.300000012f.
            fire_ratio = Convert.ToSingle(data["fire_ratio"]);
            appraise = Convert.ToString(data["appraise"]);
            buts_per_fire = Convert.ToInt32(data["buts_per_fire"]);
            s_type = Convert.ToInt32(data["s_type"]);
            gun_length = Convert.ToSingle(data["gun_length"]);
            gunbarrel_length = Convert.ToSingle(data["gunbarrel_length"]);
            gun_weight = Convert.ToSingle(data["gun_weight"]);
            gunbarrel_caliber = Convert.ToSingle(data["gunbarrel_caliber"]);
            muzzle_velocity = Convert.ToSingle(data["muzzle_velocity"]);
            effective_range = Convert.ToSingle(data["effective_range"]);
            sights = Convert.ToSingle(data["sights"]);
            hurt = Convert.ToSingle(data["hurt"]);
            hurt_growth = Convert.ToSingle(data["hurt_growth"]);
            part_hurt_growth = Convert.ToSingle(data["part_hurt_growth"]);
            crit = Convert.ToSingle(data["crit"]);
            crit_growth = Convert.ToSingle(data["crit_growth"]);
            reload_time = Convert.ToSingle(data["reload_time"]);
            reload_growth = Convert.ToSingle(data["reload_growth"]);
            accurate = Convert.ToSingle(data["accurate"]);
            accurate_growth = Convert.ToSingle(data["accurate_growth"]);
            clip = Convert.ToSingle(data["clip"]);
            talclip_factor = Convert.ToSingle(data["talclip_factor"]);
            clip_growth = Convert.ToSingle(data["clip_growth"]);
            fire_speed = Convert.ToSingle(data["fire_speed"]);
            fire_speed_growth = Convert.ToSingle(data["fire_speed_growth"]);
            fire_range = Convert.ToSingle(data["fire_range"]);
            fire_range_growth = Convert.ToSingle(data["fire_range_growth"]);
            penetrate = Convert.ToSingle(data["penetrate"]);
            penetrate_growth = Convert.ToSingle(data["penetrate_growth"]);
            recoil = Convert.ToSingle(data["recoil"]);
            recoil_growth = Convert.ToSingle(data["recoil_growth"]);
            cd_time = Convert.ToSingle(data["cd_time"]);
            camera_move_speed = Convert.ToSingle(data["camera_move_speed"]);
            breath_time = Convert.ToSingle(data["breath_time"]);
            breath_cd = Convert.ToSingle(data["breath_cd"]);
            realhurt = Convert.ToSingle(data["realhurt"]);
            skewing_y = Convert.ToSingle(data["skewing_y"]);
            skewing_x = Convert.ToSingle(data["skewing_x"]);
            skewing_k = Convert.ToSingle(data["skewing_k"]);
            isbolt = Convert.ToInt32(data["isbolt"]);
            chapter_id = Convert.ToSingle(data["chapter_id"]);
            colour = Convert.ToString(data["colour"]);
            chaptershow = Convert.ToString(data["chaptershow"]);
            push = Convert.ToInt32(data["push"]);
            firemax = Convert.ToInt32(data["firemax"]);
            return this;
        }
    }
}
