using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// Base and growth values per vehicle id. The speed values are floats, and HP, damage and armor
	/// are ints.
	/// </summary>
	public class VehicleBase:SqlDataBase
	{
		public  int       id;
		public  float     fBaseSpeed;
		public  float     fGrowSpeed;
		public  int       iBaseHP;
		public  int       iGrowHP;
		public  int       iBaseDamage;
		public  int       iGrowDamage;
		public  int       iBaseArmor;
		public  int       iGrowArmor;
		public  int       iHitRate;

    public VehicleBase(){ }
		
		public static VehicleBase Copy(VehicleBase other)
		{
			return new VehicleBase ()
			{
				id = other.id,
				fBaseSpeed = other.fBaseSpeed,
				fGrowSpeed = other.fGrowSpeed,
				iBaseHP = other.iBaseHP,
				iGrowHP = other.iGrowHP,
				iBaseDamage = other.iBaseDamage,
				iGrowDamage = other.iGrowDamage,
				iBaseArmor = other.iBaseArmor,
				iGrowArmor = other.iGrowArmor,
				iHitRate = other.iHitRate,
			};
		}
		
		/// <summary>
		/// The HP, damage, armor and hit-rate columns go through ToInt32, so fractional values
		/// round to the nearest even integer. The speed columns keep their fractions.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			fBaseSpeed = System.Convert.ToSingle(data["fBaseSpeed"]);
			fGrowSpeed = System.Convert.ToSingle(data["fGrowSpeed"]);
			iBaseHP = System.Convert.ToInt32(data["iBaseHP"]);
			iGrowHP = System.Convert.ToInt32(data["iGrowHP"]);
			iBaseDamage = System.Convert.ToInt32(data["iBaseDamage"]);
			iGrowDamage = System.Convert.ToInt32(data["iGrowDamage"]);
			iBaseArmor = System.Convert.ToInt32(data["iBaseArmor"]);
			iGrowArmor = System.Convert.ToInt32(data["iGrowArmor"]);
			iHitRate = System.Convert.ToInt32(data["iHitRate"]);

			return this;
		}
	}
}
