/*
 * Holds the cost of one equipment upgrade step, identified by user_type, type and lv: gold and
 * diamond amounts plus five pairs of a material id and a needed count, suffixed w, g, b, p and o.
 * InitWithAttributes reads all of them as integers from a column dictionary, and Copy clones a
 * record field by field.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class EquipmentUpgrade : SqlDataBase
    {
		public int id;
		public int user_type;
		public int type;
		public int lv;
		public int cost_gold;
		public int cost_diamond;
		public int mat_id_w;
		public int need_w;
		public int mat_id_g;
		public int need_g;
		public int mat_id_b;
		public int need_b;
		public int mat_id_p;
		public int need_p;
		public int mat_id_o;
		public int need_o;

		/// <summary>
		/// Assigns all sixteen integer fields to a new instance, so the copy can be changed without
		/// affecting other.
		/// </summary>
		public static EquipmentUpgrade Copy(EquipmentUpgrade other)
		{
			EquipmentUpgrade result = new EquipmentUpgrade();
			result.id = other.id;
			result.user_type = other.user_type;
			result.type = other.type;
			result.lv = other.lv;
			result.cost_gold = other.cost_gold;
			result.cost_diamond = other.cost_diamond;
			result.mat_id_w = other.mat_id_w;
			result.need_w = other.need_w;
			result.mat_id_g = other.mat_id_g;
			result.need_g = other.need_g;
			result.mat_id_b = other.mat_id_b;
			result.need_b = other.need_b;
			result.mat_id_p = other.mat_id_p;
			result.need_p = other.need_p;
			result.mat_id_o = other.mat_id_o;
			result.need_o = other.need_o;
			return result;
		}

        /// <summary>
        /// Reads sixteen keys in declaration order as Int32; a missing key throws
        /// KeyNotFoundException partway, so earlier fields are overwritten and later ones keep
        /// their old values.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            user_type = Convert.ToInt32(data["user_type"]);
            type = Convert.ToInt32(data["type"]);
            lv = Convert.ToInt32(data["lv"]);
            cost_gold = Convert.ToInt32(data["cost_gold"]);
            cost_diamond = Convert.ToInt32(data["cost_diamond"]);
            // Each mat_id value is read directly before its need value with the same suffix, so a
            // pair comes from two separate columns.
            mat_id_w = Convert.ToInt32(data["mat_id_w"]);
            need_w = Convert.ToInt32(data["need_w"]);
            mat_id_g = Convert.ToInt32(data["mat_id_g"]);
            need_g = Convert.ToInt32(data["need_g"]);
            mat_id_b = Convert.ToInt32(data["mat_id_b"]);
            need_b = Convert.ToInt32(data["need_b"]);
            mat_id_p = Convert.ToInt32(data["mat_id_p"]);
            need_p = Convert.ToInt32(data["need_p"]);
            mat_id_o = Convert.ToInt32(data["mat_id_o"]);
            need_o = Convert.ToInt32(data["need_o"]);
            return this;
        }
    }
}
