/*
 * Maps one achievement row from a column-name dictionary onto its fields; InitWithAttributes fills
 * every field and returns the same object.
 */
using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One achievement: its goal (type, param1, param2), reward items and the achievement it unlocks.
	/// </summary>
	public class Achivement : SqlDataBase
	{
		public int type;
		public int param1;
		public int param2;
		public string title;
		public int unlock_id;
		/// <summary>
		/// Each reward slot is a triple of item id, count and rev id, with three slots in all.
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

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			// Every column must be present, because a missing key makes the dictionary indexer
			// throw; a null value becomes 0, or an empty string for title.
			id = System.Convert.ToInt32(data["id"]);
			type = System.Convert.ToInt32(data["type"]);
			param1 = System.Convert.ToInt32(data["param1"]);
			param2 = System.Convert.ToInt32(data["param2"]);
			title = System.Convert.ToString(data["title"]);
			unlock_id = System.Convert.ToInt32(data["unlock_id"]);
			item1_id = System.Convert.ToInt32(data["item1_id"]);
			item1_num = System.Convert.ToInt32(data["item1_num"]);
			item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
			item2_id = System.Convert.ToInt32(data["item2_id"]);
			item2_num = System.Convert.ToInt32(data["item2_num"]);
			item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
			item3_id = System.Convert.ToInt32(data["item3_id"]);
			item3_num = System.Convert.ToInt32(data["item3_num"]);
			item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
			return this;
		}
	}
}
