using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One real-money product: its store SKUs, prices and what it gives. Type 4 rows are the VIP subscriptions, one per group.
	/// </summary>
	public class Recharge : SqlDataBase
	{
		public int type;
		public int group;
		public string google_play;
		public string app_store;
		public float price_cn;
		public float price_us;
		public int gold;
		public int diamond;
		public int promotion;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			type = System.Convert.ToInt32(data["type"]);
			group = System.Convert.ToInt32(data["group"]);
			google_play = System.Convert.ToString(data["google_play"]);
			app_store = System.Convert.ToString(data["app_store"]);
			price_cn = System.Convert.ToSingle(data["price_cn"]);
			price_us = System.Convert.ToSingle(data["price_us"]);
			gold = System.Convert.ToInt32(data["gold"]);
			diamond = System.Convert.ToInt32(data["diamond"]);
			promotion = System.Convert.ToInt32(data["promotion"]);
			return this;
		}
	}
}
