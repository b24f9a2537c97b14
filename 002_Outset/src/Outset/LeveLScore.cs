using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// Score values per soldier level. Despite the f prefix, every score field is an int.
	/// </summary>
	public class LeveLScore:SqlDataBase
	{
		public  int       id;
		public  int       iSoldierLevel;
		public  int       fKilledScore;
		public  int       fShootHeadScore;
		public  int       fMultiKilledScore;

    public LeveLScore(){ }
		
		public static LeveLScore Copy(LeveLScore other)
		{
			return new LeveLScore ()
			{
				id = other.id,
				iSoldierLevel = other.iSoldierLevel,
				fKilledScore = other.fKilledScore,
				fShootHeadScore = other.fShootHeadScore,
				fMultiKilledScore = other.fMultiKilledScore,
			};
		}
		
		/// <summary>
		/// The f-prefixed scores are read with ToInt32, so a fractional entry such as 12.5 is
		/// stored as 12.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			iSoldierLevel = System.Convert.ToInt32(data["iSoldierLevel"]);
			fKilledScore = System.Convert.ToInt32(data["fKilledScore"]);
			fShootHeadScore = System.Convert.ToInt32(data["fShootHeadScore"]);
			fMultiKilledScore = System.Convert.ToInt32(data["fMultiKilledScore"]);

			return this;
		}
	}
}
