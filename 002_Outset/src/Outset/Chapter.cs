/*
 * Holds one chapter row of an id, a name and six integer limits (five numbered gem limits and one
 * gold limit), filled from a column dictionary by InitWithAttributes and cloned by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class Chapter : SqlDataBase
    {
        public int id;
        public string name;                     //名称
        public int atm_gem_max1;                //难度1宝石奖励随机范围最大值
        public int atm_gem_max2;                //难度2宝石奖励随机范围最大值
        public int atm_gem_max3;                //难度3宝石奖励随机范围最大值
        public int atm_gem_max4;                //难度4宝石奖励随机范围最大值
        public int atm_gem_max5;                //难度5宝石奖励随机范围最大值
        public int atm_gold_max;                //金币奖励随机范围最大值
       

		/// <summary>
		/// Returns a separate Chapter whose fields equal other's, so later edits to the copy leave
		/// the source row as it was; other must not be null.
		/// </summary>
		public static Chapter Copy(Chapter other)
		{
			Chapter result = new Chapter();
			result.id = other.id;
			result.name = other.name;
			result.atm_gem_max1 = other.atm_gem_max1;
			result.atm_gem_max2 = other.atm_gem_max2;
			result.atm_gem_max3 = other.atm_gem_max3;
			result.atm_gem_max4 = other.atm_gem_max4;
			result.atm_gem_max5 = other.atm_gem_max5;
			result.atm_gold_max = other.atm_gold_max;
			return result;
		}

        /// <summary>
        /// Every key must be present or the dictionary indexer throws KeyNotFoundException, leaving
        /// the fields above it already replaced. Convert accepts numeric strings as well as any
        /// numeric type, but DBNull throws InvalidCastException. The method returns this so the
        /// call can be chained.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            name = Convert.ToString(data["name"]);
            atm_gem_max1 = Convert.ToInt32(data["atm_gem_max1"]);
            atm_gem_max2 = Convert.ToInt32(data["atm_gem_max2"]);
            atm_gem_max3 = Convert.ToInt32(data["atm_gem_max3"]);
            atm_gem_max4 = Convert.ToInt32(data["atm_gem_max4"]);
            atm_gem_max5 = Convert.ToInt32(data["atm_gem_max5"]);
            atm_gold_max = Convert.ToInt32(data["atm_gold_max"]);
            return this;
        }
    }
}
