/*
 * Holds one weapon appraisal row: its text label appraise, the three float factors appraise_ratio,
 * hurt_factor and fire_factor, and an integer decrease_Maxstar, loaded from a column dictionary
 * and cloned by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class WeaponAppraise : SqlDataBase
    {
		public int id;
		public string appraise;
		public float appraise_ratio;
		public float hurt_factor;
		public float fire_factor;
		public int decrease_Maxstar;
		
		public static WeaponAppraise Copy(WeaponAppraise other)
		{
			WeaponAppraise result = new WeaponAppraise();
			result.id = other.id;
			result.appraise = other.appraise;
			result.appraise_ratio = other.appraise_ratio;
			result.hurt_factor = other.hurt_factor;
			result.fire_factor = other.fire_factor;
			result.decrease_Maxstar = other.decrease_Maxstar;
			return result;
		}

        /// <summary>
        /// decrease_Maxstar is looked up with that exact mixed-case key. The three float columns
        /// are narrowed to single precision, and appraise keeps whatever text Convert.ToString
        /// produces for the stored value.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            appraise = Convert.ToString(data["appraise"]);
            appraise_ratio = Convert.ToSingle(data["appraise_ratio"]);
            hurt_factor = Convert.ToSingle(data["hurt_factor"]);
            fire_factor = Convert.ToSingle(data["fire_factor"]);
            decrease_Maxstar = Convert.ToInt32(data["decrease_Maxstar"]);
            return this;
        }
    }
}
