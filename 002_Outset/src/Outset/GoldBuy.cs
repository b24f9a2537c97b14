using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// How much gold a given amount of diamonds buys.
	/// </summary>
	public class GoldBuy : SqlDataBase
	{
		public int diamond;
		public int gold;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			diamond = System.Convert.ToInt32(data["diamond"]);
			gold = System.Convert.ToInt32(data["gold"]);
			return this;
		}
	}
}
