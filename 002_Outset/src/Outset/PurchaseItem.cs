/*
 * Turns one table row, given as a column-name-to-value dictionary, into a store good.
 * InitWithAttributes copies each named column into the matching field through System.Convert and
 * returns the same instance. Every field is set on each call, so an instance that is reused keeps
 * no value from an earlier row.
 */
using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One store good: its price, limits, unlock condition and up to six contained items. The item fields are read by reflection (StoreManager.GetAwardsByGiftPackId), so they stay public fields.
	/// </summary>
	public class PurchaseItem : SqlDataBase
	{
		public string name;
		public string desc;
		public string effectdesc;
		public string icon;
		public int price;
		public int price_type;
		public float discount;
		/// <summary>
		/// Kept as the raw column text; nothing in this class parses it.
		/// </summary>
		public string group_price;
		public int limit;
		public int start;
		public int end;
		public int order;
		public int shop_type;
		public int store_type;
		public int unlock_type;
		public int unlock_num;
		/// <summary>
		/// Slot n is read from itemn_id, itemn_num and itemn_rev_id, so adding a slot needs three
		/// new fields and three new reads below.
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
		/// The indexer throws KeyNotFoundException on a missing column, and the fields read before
		/// it stay set. Convert.ToInt32 turns a null cell into 0 and rounds a double to even, so
		/// 2.5 becomes 2.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			name = System.Convert.ToString(data["name"]);
			desc = System.Convert.ToString(data["desc"]);
			effectdesc = System.Convert.ToString(data["effectdesc"]);
			icon = System.Convert.ToString(data["icon"]);
			price = System.Convert.ToInt32(data["price"]);
			price_type = System.Convert.ToInt32(data["price_type"]);
			// Convert.ToSingle parses a string cell with the current culture's decimal separator.
			discount = System.Convert.ToSingle(data["discount"]);
			group_price = System.Convert.ToString(data["group_price"]);
			limit = System.Convert.ToInt32(data["limit"]);
			start = System.Convert.ToInt32(data["start"]);
			end = System.Convert.ToInt32(data["end"]);
			order = System.Convert.ToInt32(data["order"]);
			shop_type = System.Convert.ToInt32(data["shop_type"]);
			store_type = System.Convert.ToInt32(data["store_type"]);
			unlock_type = System.Convert.ToInt32(data["unlock_type"]);
			unlock_num = System.Convert.ToInt32(data["unlock_num"]);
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
			// Returns the filled instance itself as its SqlDataBase base type.
			return this;
		}
	}
}
