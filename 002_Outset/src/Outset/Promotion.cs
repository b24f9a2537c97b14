using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// One shop promotion row holding prices, rewards, trigger counters and store product
	/// identifiers.
	/// </summary>
	public class promotion:SqlDataBase
	{
		public  int      id;
		public  float    istrigger;
		public  float    CNY;
		public  float    USD;
		public  float    discount;
		public  int      diamond;
		public  int      gold;
		public  int      weapon;
		public  int      prop;
		public  int      login;
		public  int      pass;
		public  int      failure;
		public  string   exstore;
		public  float    nomoney;
		public  string   inlevel;
		public  string   outlevel;
		public  int      countdown;
		public  int      triggercd;
		public  float    initialprice;
		public  string   name;
		public  int      gem;  
		public  string   google_play;
		public  string   app_store;
		public  float    Initial;
		public  int      level;
    public promotion(){ }
		
		/// <summary>
		/// Copies all twenty-five fields. Strings such as the store identifiers are shared between
		/// rows rather than duplicated.
		/// </summary>
		public static promotion Copy(promotion other)
		{
			return new promotion ()
			{
				id = other.id,
				istrigger = other.istrigger,
				CNY = other.CNY,
				USD = other.USD,
				discount = other.discount,
				diamond = other.diamond,
				gold = other.gold,
				weapon = other.weapon,
				prop = other.prop,
				login = other.login,
				pass = other.pass,
				failure = other.failure,
				exstore = other.exstore,
				nomoney = other.nomoney,
				inlevel = other.inlevel,
				outlevel = other.outlevel,
				countdown = other.countdown,
				triggercd = other.triggercd,
				initialprice = other.initialprice,
				name = other.name,
				gem = other.gem,
				google_play = other.google_play,
				app_store = other.app_store,
				Initial = other.Initial,
				level = other.level,
			};
		}
		
		/// <summary>
		/// Reads the columns in a different order from the field declarations. Order does not
		/// matter here because each assignment stands alone. A missing key throws
		/// KeyNotFoundException, leaving the fields assigned before it already set.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			discount = System.Convert.ToSingle(data["discount"]);
			istrigger = System.Convert.ToSingle(data["istrigger"]);
			// The value passes through ToInt32 before it lands in a float field, so any fractional
			// part is rounded away first. For example, 6.5 is stored as 6.0.
			CNY = System.Convert.ToInt32(data["CNY"]);
			USD = System.Convert.ToSingle(data["USD"]);
			diamond = System.Convert.ToInt32(data["diamond"]);
			gold = System.Convert.ToInt32(data["gold"]);
			weapon = System.Convert.ToInt32(data["weapon"]);
			prop = System.Convert.ToInt32(data["prop"]);
			login = System.Convert.ToInt32(data["login"]);
			pass = System.Convert.ToInt32(data["pass"]);
			failure = System.Convert.ToInt32(data["failure"]);
			exstore = System.Convert.ToString(data["exstore"]);
			nomoney = System.Convert.ToSingle(data["nomoney"]);
			inlevel = System.Convert.ToString(data["inlevel"]);
			outlevel = System.Convert.ToString(data["outlevel"]);
			countdown = System.Convert.ToInt32(data["countdown"]);
			triggercd = System.Convert.ToInt32(data["triggercd"]);
			// Like CNY above, this value is rounded to an integer before it is stored in the float
			// field.
			initialprice = System.Convert.ToInt32(data["initialprice"]);
			name = System.Convert.ToString(data["name"]);
			gem = System.Convert.ToInt32(data["gem"]);
			google_play = System.Convert.ToString(data["google_play"]);
			app_store = System.Convert.ToString(data["app_store"]);
			Initial = System.Convert.ToSingle(data["Initial"]);
			app_store = System.Convert.ToString(data["app_store"]);
			level = System.Convert.ToInt32(data["level"]);
			return this;
		}
	}
}
