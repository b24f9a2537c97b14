/*
 * Builds a sign-in reward from a table row. InitWithAttributes copies the days column and six
 * three-column item slots out of the dictionary by key, converts each with Convert.ToInt32, and
 * returns the same instance.
 */
using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// The reward for a number of sign-in days. The item fields are read by reflection (SignAwardDetail).
	/// </summary>
	public class SignAccAward : SqlDataBase
	{
		public int days;
		/// <summary>
		/// Slot n takes itemn_id, itemn_num and itemn_rev_id. These are the same item column names
		/// PurchaseItem uses, and they are read in the same order.
		/// </summary>
		public int item1_id;
		public int item1_num;
		public int item1_rev_id;
		public int item2_id;
		public int item2_num;
		public int item2_rev_id;
		public int item3_id;
		public int item3_num;
		public int item3_rev_id;
		public int item4_id;
		public int item4_num;
		public int item4_rev_id;
		public int item5_id;
		public int item5_num;
		public int item5_rev_id;
		public int item6_id;
		public int item6_num;
		public int item6_rev_id;

		/// <summary>
		/// A missing key throws KeyNotFoundException part way through, and the fields before it are
		/// already set; a null cell converts to 0.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			days = System.Convert.ToInt32(data["days"]);
			item1_id = System.Convert.ToInt32(data["item1_id"]);
			item1_num = System.Convert.ToInt32(data["item1_num"]);
			item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
			item2_id = System.Convert.ToInt32(data["item2_id"]);
			item2_num = System.Convert.ToInt32(data["item2_num"]);
			item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
			item3_id = System.Convert.ToInt32(data["item3_id"]);
			item3_num = System.Convert.ToInt32(data["item3_num"]);
			item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
			item4_id = System.Convert.ToInt32(data["item4_id"]);
			item4_num = System.Convert.ToInt32(data["item4_num"]);
			item4_rev_id = System.Convert.ToInt32(data["item4_rev_id"]);
			item5_id = System.Convert.ToInt32(data["item5_id"]);
			item5_num = System.Convert.ToInt32(data["item5_num"]);
			item5_rev_id = System.Convert.ToInt32(data["item5_rev_id"]);
			item6_id = System.Convert.ToInt32(data["item6_id"]);
			item6_num = System.Convert.ToInt32(data["item6_num"]);
			item6_rev_id = System.Convert.ToInt32(data["item6_rev_id"]);
			// Returning this lets the caller treat the filled row as its SqlDataBase base type.
			return this;
		}
	}
}
