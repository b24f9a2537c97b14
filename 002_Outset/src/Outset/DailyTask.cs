using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One daily task template: its goal (type, param2 target; progress_type 0 keeps the best value,
	/// DailyTaskFinishType.Normal adds up) and up to three reward items.
	/// </summary>
	public class DailyTask : SqlDataBase
	{
		// Task types sent by the battle as SystemTaskEvent ids (DailyTaskType values).
		public const int Headshot = (int)DailyTaskType.HeadShootEnemy;
		public const int Kill = (int)DailyTaskType.KillEnemy;
		public const int Killafterjump = (int)DailyTaskType.SingleLevelShootKill;

		public int type;
		public int progress_type;
		public int param1;
		public int param2;
		public string icon;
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
			id = System.Convert.ToInt32(data["id"]);
			type = System.Convert.ToInt32(data["type"]);
			progress_type = System.Convert.ToInt32(data["progress_type"]);
			param1 = System.Convert.ToInt32(data["param1"]);
			param2 = System.Convert.ToInt32(data["param2"]);
			icon = System.Convert.ToString(data["icon"]);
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
