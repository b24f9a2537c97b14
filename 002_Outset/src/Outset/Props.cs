/*
 * Maps one item row onto its fields, and Copy clones a whole Props. InitWithAttributes reads every
 * column with Convert and returns the same object.
 */
using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// Every item of the game (currencies, weapons, consumables, materials, ...); type and sub_type say which.
	/// </summary>
	public class Props : SqlDataBase
	{
		public int type;
		public int sub_type;
		public int color;
		public string icon;
		public string icon_special;
		public string name;
		public string desc;
		public string tname;
		public string stname;
		public int price;
		public int condition;

		public static Props Copy(Props other)
		{
			// The copy has the runtime type of other, and since each of Props' own fields is an
			// int or a string, changing one on the copy leaves the original as it was.
			return (Props)other.MemberwiseClone();
		}

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			// Every column must be present; a null string column becomes an empty string.
			id = System.Convert.ToInt32(data["id"]);
			type = System.Convert.ToInt32(data["type"]);
			sub_type = System.Convert.ToInt32(data["sub_type"]);
			color = System.Convert.ToInt32(data["color"]);
			icon = System.Convert.ToString(data["icon"]);
			icon_special = System.Convert.ToString(data["icon_special"]);
			name = System.Convert.ToString(data["name"]);
			desc = System.Convert.ToString(data["desc"]);
			tname = System.Convert.ToString(data["tname"]);
			stname = System.Convert.ToString(data["stname"]);
			price = System.Convert.ToInt32(data["price"]);
			condition = System.Convert.ToInt32(data["condition"]);
			return this;
		}
	}
}
