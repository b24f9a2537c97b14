using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// Per-item flags and levels. The bIsDisable fields are ints read straight from the table, not
	/// bools.
	/// </summary>
	public class PropsRev:SqlDataBase
	{
		public  int       id;
		public  int       star;
		public  int       appraise;
		public  int       level;
		public  int       widget_level;
		public  int       lease;
		public  int       bIsDisableUpgrade;
		public  int       bIsDisablePromote;
		public  int       bIsDisableUpgradePart;
		public  int       bIsDisableAsMaterial;
		public  int       bIsDisableSell;
		public  int       bIsDisableMaxAttrInShop;
    public PropsRev(){ }
		
		public static PropsRev Copy(PropsRev other)
		{
			return new PropsRev ()
			{
				id = other.id,
				star = other.star,
				appraise = other.appraise,
				level = other.level,
				widget_level = other.widget_level,
				lease = other.lease,
				bIsDisableUpgrade = other.bIsDisableUpgrade,
				bIsDisablePromote = other.bIsDisablePromote,
				bIsDisableUpgradePart = other.bIsDisableUpgradePart,
				bIsDisableAsMaterial = other.bIsDisableAsMaterial,
				bIsDisableSell = other.bIsDisableSell,
				bIsDisableMaxAttrInShop = other.bIsDisableMaxAttrInShop,
			};
		}
		
		/// <summary>
		/// Every column is converted with ToInt32. Any code that checks the bIsDisable flags has to
		/// compare them with integers. A missing column throws KeyNotFoundException.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			star = System.Convert.ToInt32(data["star"]);
			appraise = System.Convert.ToInt32(data["appraise"]);
			level = System.Convert.ToInt32(data["level"]);
			widget_level = System.Convert.ToInt32(data["widget_level"]);
			lease = System.Convert.ToInt32(data["lease"]);
			bIsDisableUpgrade = System.Convert.ToInt32(data["bIsDisableUpgrade"]);
			bIsDisablePromote = System.Convert.ToInt32(data["bIsDisablePromote"]);
			bIsDisableUpgradePart = System.Convert.ToInt32(data["bIsDisableUpgradePart"]);
			bIsDisableAsMaterial = System.Convert.ToInt32(data["bIsDisableAsMaterial"]);
			bIsDisableSell = System.Convert.ToInt32(data["bIsDisableSell"]);
			bIsDisableMaxAttrInShop = System.Convert.ToInt32(data["bIsDisableMaxAttrInShop"]);
			return this;
		}
	}
}
