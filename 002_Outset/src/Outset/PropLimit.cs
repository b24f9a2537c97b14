using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// Item use limits for each game mode. Each limit is its own column.
	/// </summary>
	public class PropLimit:SqlDataBase
	{
		public  int       id;
		public  int       chlg_limit;
		public  int       pvp_limit;
		public  int       pve_limit;
		public  int       pve_h_limit;
		public  int       pve_n_limit;
		public  int       gve_limit;
		public  int       gve_h_limit;
		public  int       gve_n_limit;
		public  int       gve_x_limit;

    public PropLimit(){ }
		
		public static PropLimit Copy(PropLimit other)
		{
			return new PropLimit ()
			{
				id = other.id,
				chlg_limit = other.chlg_limit,
				pvp_limit = other.pvp_limit,
				pve_limit = other.pve_limit,
				pve_h_limit = other.pve_h_limit,
				pve_n_limit = other.pve_n_limit,
				gve_limit = other.gve_limit,
				gve_h_limit = other.gve_h_limit,
				gve_n_limit = other.gve_n_limit,
				gve_x_limit = other.gve_x_limit,
			};
		}
		
		/// <summary>
		/// All ten columns are required. Each one is converted with ToInt32, so a column holding
		/// text that is not a number throws FormatException.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			chlg_limit = System.Convert.ToInt32(data["chlg_limit"]);
			pvp_limit = System.Convert.ToInt32(data["pvp_limit"]);
			pve_limit = System.Convert.ToInt32(data["pve_limit"]);
			pve_h_limit = System.Convert.ToInt32(data["pve_h_limit"]);
			pve_n_limit = System.Convert.ToInt32(data["pve_n_limit"]);
			gve_limit = System.Convert.ToInt32(data["gve_limit"]);
			gve_h_limit = System.Convert.ToInt32(data["gve_h_limit"]);
			gve_n_limit = System.Convert.ToInt32(data["gve_n_limit"]);
			gve_x_limit = System.Convert.ToInt32(data["gve_x_limit"]);
			return this;
		}
	}
}
