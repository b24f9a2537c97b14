using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// Hit points of the bunkers and barrels of one bunker level (StageLevel.lv_bunker).
	/// </summary>
	public class BunkerConfig : SqlDataBase
	{
		public int iPlayerBunkerHP;
		public int iEnemyBunkerHP;
		public int iBarrelHP;
		public int iBarrelDemage;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			iPlayerBunkerHP = System.Convert.ToInt32(data["iPlayerBunkerHP"]);
			iEnemyBunkerHP = System.Convert.ToInt32(data["iEnemyBunkerHP"]);
			iBarrelHP = System.Convert.ToInt32(data["iBarrelHP"]);
			iBarrelDemage = System.Convert.ToInt32(data["iBarrelDemage"]);
			return this;
		}
	}
}
