using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One entry of a loot package: mode 0 rolls by chance weight, mode 1 always gives it; the count is between min and max.
	/// </summary>
	public class LootItem : SqlDataBase
	{
		public int pkg_id;
		public int item_id;
		public int item_rev_id;
		public int min;
		public int max;
		public int mode;
		public int chance;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			pkg_id = System.Convert.ToInt32(data["pkg_id"]);
			item_id = System.Convert.ToInt32(data["item_id"]);
			item_rev_id = System.Convert.ToInt32(data["item_rev_id"]);
			min = System.Convert.ToInt32(data["min"]);
			max = System.Convert.ToInt32(data["max"]);
			mode = System.Convert.ToInt32(data["mode"]);
			chance = System.Convert.ToInt32(data["chance"]);
			return this;
		}
	}
}
