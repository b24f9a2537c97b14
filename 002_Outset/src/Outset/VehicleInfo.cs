using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// One vehicle row. Clothes and speedUp were added after the core columns and must be copied
	/// and read the same way as the rest.
	/// </summary>
	public class VehicleInfo:SqlDataBase
	{
		public  int       id;
		public  int       iLevel;
		public  string    szPrefabPath;
		public  int       iUnitType;
		public  string    szDisplayName;
		public  int       iAttrType;
		public  float     fMoveSpeed;
		public  int       iMainWeaponResId;
		public  int       iSkillResId;
		public  float     fHealthFactor;
		public  float     fDamageFactor;
		public  float     fHitRateFactor;
		public  float     fRewardScoreFactor;
		public  float     fRewardGoldFactor;
		public  float     fRewardDiamondFactor;
		public  int       iTag;
		public  int       iIsShowCamera;
		public  float     fShowCameraTime;
		public  string    szShowCameraText;
		public  int       iTeamNum;
		public  int       iIsUseIncLevel;
		public  int       iIncLevelDelta;

    public int Clothes;

    public int speedUp;

    public VehicleInfo(){ }
		
		/// <summary>
		/// If a field is missing from this list, copies silently drop it, because the default of 0
		/// or null takes its place.
		/// </summary>
		public static VehicleInfo Copy(VehicleInfo other)
		{
			return new VehicleInfo ()
			{
				id = other.id,
				iLevel = other.iLevel,
				szPrefabPath = other.szPrefabPath,
				iUnitType = other.iUnitType,
				szDisplayName = other.szDisplayName,
				iAttrType = other.iAttrType,
				fMoveSpeed = other.fMoveSpeed,
				iMainWeaponResId = other.iMainWeaponResId,
				iSkillResId = other.iSkillResId,
				fHealthFactor = other.fHealthFactor,
				fDamageFactor = other.fDamageFactor,
				fHitRateFactor = other.fHitRateFactor,
				fRewardScoreFactor = other.fRewardScoreFactor,
				fRewardGoldFactor = other.fRewardGoldFactor,
				fRewardDiamondFactor = other.fRewardDiamondFactor,
				iTag = other.iTag,
				iIsShowCamera = other.iIsShowCamera,
				fShowCameraTime = other.fShowCameraTime,
				szShowCameraText = other.szShowCameraText,
				iTeamNum = other.iTeamNum,
				iIsUseIncLevel = other.iIsUseIncLevel,
				iIncLevelDelta = other.iIncLevelDelta,
        Clothes = other.Clothes,
        speedUp = other.speedUp,

      };
		}
		
		/// <summary>
		/// Fills the row from one table record and returns this. Every listed column must be
		/// present, or KeyNotFoundException is thrown partway through.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			iLevel = System.Convert.ToInt32(data["iLevel"]);
			szPrefabPath = System.Convert.ToString(data["szPrefabPath"]);
			iUnitType = System.Convert.ToInt32(data["iUnitType"]);
			szDisplayName = System.Convert.ToString(data["szDisplayName"]);
			iAttrType = System.Convert.ToInt32(data["iAttrType"]);
			fMoveSpeed = System.Convert.ToSingle(data["fMoveSpeed"]);
			iMainWeaponResId = System.Convert.ToInt32(data["iMainWeaponResId"]);
			iSkillResId = System.Convert.ToInt32(data["iSkillResId"]);
			fHealthFactor = System.Convert.ToSingle(data["fHealthFactor"]);
			fDamageFactor = System.Convert.ToSingle(data["fDamageFactor"]);
			fHitRateFactor = System.Convert.ToSingle(data["fHitRateFactor"]);
			fRewardScoreFactor = System.Convert.ToSingle(data["fRewardScoreFactor"]);
			fRewardGoldFactor = System.Convert.ToSingle(data["fRewardGoldFactor"]);
			fRewardDiamondFactor = System.Convert.ToSingle(data["fRewardDiamondFactor"]);
			iTag = System.Convert.ToInt32(data["iTag"]);
			iIsShowCamera = System.Convert.ToInt32(data["iIsShowCamera"]);
			fShowCameraTime = System.Convert.ToSingle(data["fShowCameraTime"]);
			szShowCameraText = System.Convert.ToString(data["szShowCameraText"]);
			iTeamNum = System.Convert.ToInt32(data["iTeamNum"]);
			iIsUseIncLevel = System.Convert.ToInt32(data["iIsUseIncLevel"]);
			iIncLevelDelta = System.Convert.ToInt32(data["iIncLevelDelta"]);
      // The column is lower-case clothes while the field is Clothes. Renaming either one breaks
      // the lookup, because keys are case-sensitive.
      Clothes=System.Convert.ToInt32(data["clothes"]);
      speedUp=System.Convert.ToInt32(data["speedUp"]);

      return this;
		}
	}
}
