using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// One row of the enemy table. Every field is filled by InitWithAttributes from a column of the
	/// same name, so a field added here needs a matching line both there and in Copy. If it is left
	/// out of Copy, copies keep the default value.
	/// </summary>
	public class BotBase:SqlDataBase
	{
		public  int       id;
		public  int       iLevel;
		public  string    szPrefabPath;
		public  int       iUnitType;
		public  string    szDisplayName;
		public  string    icon;
		public  string    szTitle;
		public  int       iAttrType;
		public  int       iAIID                   ;
		public  float     fMoveSpeed              ;
		public  int       iMainWeaponResId        ;
		public  float     fHealthFactor           ;
		public  float     fDamageFactor           ;
		public  float     fHitRateFactor          ;
		public  float     fSkillPowerFactor       ;
		public  float     fRewardScoreFactor      ;
		public  float     fRewardGoldFactor       ;
		public  float     fRewardDiamondFactor    ;
		public  int       iTag                    ;
		public  string    szRoute                 ;
		public  string    szActionAttackPos       ;
		public  int       iIsShowCamera           ;
		public  float     fShowCameraTime         ;
		public  int       iPlaySpawnAnim          ;
		public  float     fSpawnAnimDuration      ;
		public  string    szIconID                ;
		public  string    szHeadIconID            ;
		public  int       iDropItemTableID        ;
		public  float     fHateValue4Mercenary    ;
		public  int       iSkillType            ;
		public  int       iSkillID                ;
		public  int       iSkillWeight           ;
		public  int       iSkillType1           ;
		public  int       iSkillID1               ;
		public  int       iSkillWeight1          ;
		public  int       iSkillType2           ;
		public  int       iSkillID2               ;
		public  int       iSkillWeight2          ;
		public  int       iSkillType3           ;
		public  int       iSkillID3               ;
		public  int       iSkillWeight3          ;
		public  int       iStrickType            ;
		public  int       iStrickValue           ;
		public  float     iStrickValueFactor     ;
		public  float     iStrickDamageFactor    ;
		public  float     iStrickDuration        ;
		public  int       hit_score              ;
		public  int       kill_score             ;
		public  int       headshot_score         ;
		public  int       execute_score          ;
		public  int       break_score            ;
		public  float     fMoveSpeed2              ;
		public  float     Speed_HealthFactor       ;
    public int pkg_id;
    public float drop_rate;
    public int pulse_off;
    public float heatBeHit;
    public float limbBeHit;
    public float chestBeHit;
    public float shieldBeHit;
    public float stoic_value1;
    public float stoic_value2;
    public float stoic_hurt;
    public int Color;
    public string clothes;
    public int number;
    public int back;
    public int head;


    public BotBase(){ }
		
		/// <summary>
		/// Builds a field-by-field copy. Strings are immutable, so sharing them between rows is
		/// harmless. If other is null, this throws NullReferenceException.
		/// </summary>
		public static BotBase Copy(BotBase other)
		{
			return new BotBase ()
			{
				id = other.id,
				iLevel=other.iLevel,
				szPrefabPath=other.szPrefabPath,
				iUnitType=other.iUnitType,
				szDisplayName=other.szDisplayName,
				icon=other.icon,
				szTitle=other.szTitle,
				iAttrType=other.iAttrType,
				iAIID=other.iAIID,
				fMoveSpeed=other.fMoveSpeed,
				iMainWeaponResId=other.iMainWeaponResId,
				fHealthFactor=other.fHealthFactor,
				fDamageFactor=other.fDamageFactor,
				fHitRateFactor=other.fHitRateFactor,
				fSkillPowerFactor=other.fSkillPowerFactor,
				fRewardScoreFactor=other.fRewardScoreFactor,
				fRewardGoldFactor=other.fRewardGoldFactor,
				fRewardDiamondFactor=other.fRewardDiamondFactor,
				iTag=other.iTag,
				szRoute=other.szRoute,
				szActionAttackPos=other.szActionAttackPos,
				iIsShowCamera=other.iIsShowCamera,
				fShowCameraTime=other.fShowCameraTime,
				iPlaySpawnAnim=other.iPlaySpawnAnim,
				fSpawnAnimDuration=other.fSpawnAnimDuration,
				szIconID=other.szIconID,
				szHeadIconID=other.szHeadIconID,
				iDropItemTableID=other.iDropItemTableID,
				fHateValue4Mercenary=other.fHateValue4Mercenary,
        iSkillType=other.iSkillType,
        iSkillID=other.iSkillID,
        iSkillWeight=other.iSkillWeight,
        iSkillType1=other.iSkillType1,
        iSkillID1=other.iSkillID1,
        iSkillWeight1=other.iSkillWeight1,
        iSkillType2=other.iSkillType2,
        iSkillID2=other.iSkillID2,
        iSkillWeight2=other.iSkillWeight2,
        iSkillType3=other.iSkillType3,
        iSkillID3=other.iSkillID3,
        iSkillWeight3=other.iSkillWeight3,
        iStrickType=other.iStrickType,
        iStrickValue=other.iStrickValue,
        iStrickValueFactor=other.iStrickValueFactor,
        iStrickDamageFactor=other.iStrickDamageFactor,
        iStrickDuration =other.iStrickDuration,
        hit_score=other.hit_score,
        kill_score=other.kill_score,
        headshot_score=other.headshot_score,
        execute_score=other.execute_score,
        break_score=other.break_score,
        fMoveSpeed2=other.fMoveSpeed2,
        Speed_HealthFactor=other.Speed_HealthFactor,
        pkg_id =other.pkg_id, 
        drop_rate =other.drop_rate,
        pulse_off=other.pulse_off,
        heatBeHit=other.heatBeHit,
        limbBeHit = other.limbBeHit,
        chestBeHit=other.chestBeHit,
        shieldBeHit=other.shieldBeHit,
        stoic_value1 =other.stoic_value1,
        stoic_value2=other.stoic_value2,
        stoic_hurt=other.stoic_hurt,
        Color=other.Color,
        clothes=other.clothes,
        number=other.number,
        back=other.back,
        head=other.head
    };

		}
		
		/// <summary>
		/// Fills this row in place and returns it, so a loader can create a row and read it in one
		/// expression. Each key must be present: a missing column throws KeyNotFoundException and
		/// leaves the earlier fields already set. Convert.ToInt32 rounds a double to the nearest
		/// even integer, so 2.5 becomes 2 and 3.5 becomes 4. A non-numeric string throws
		/// FormatException.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			iLevel = System.Convert.ToInt32(data["iLevel"]);
			szPrefabPath = System.Convert.ToString(data["szPrefabPath"]);
			iUnitType = System.Convert.ToInt32(data["iUnitType"]);
			szDisplayName = System.Convert.ToString(data["szDisplayName"]);
			icon = System.Convert.ToString(data["icon"]);
			szTitle = System.Convert.ToString(data["szTitle"]);
			iAttrType = System.Convert.ToInt32(data["iAttrType"]);
			iAIID = System.Convert.ToInt32(data["iAIID"]);
			fMoveSpeed = System.Convert.ToSingle(data["fMoveSpeed"]);
			iMainWeaponResId = System.Convert.ToInt32(data["iMainWeaponResId"]);
			fHealthFactor = System.Convert.ToSingle(data["fHealthFactor"]);
			fDamageFactor = System.Convert.ToSingle(data["fDamageFactor"]);
			fHitRateFactor = System.Convert.ToSingle(data["fHitRateFactor"]);
			fSkillPowerFactor = System.Convert.ToSingle(data["fSkillPowerFactor"]);
			fRewardScoreFactor = System.Convert.ToSingle(data["fRewardScoreFactor"]);
			fRewardGoldFactor = System.Convert.ToSingle(data["fRewardGoldFactor"]);
			fRewardDiamondFactor = System.Convert.ToSingle(data["fRewardDiamondFactor"]);
			iTag = System.Convert.ToInt32(data["iTag"]);
			szRoute = System.Convert.ToString(data["szRoute"]);
			szActionAttackPos = System.Convert.ToString(data["szActionAttackPos"]);
			iIsShowCamera = System.Convert.ToInt32(data["iIsShowCamera"]);
			fShowCameraTime = System.Convert.ToSingle(data["fShowCameraTime"]);
			iPlaySpawnAnim = System.Convert.ToInt32(data["iPlaySpawnAnim"]);
			fSpawnAnimDuration = System.Convert.ToSingle(data["fSpawnAnimDuration"]);
			szIconID = System.Convert.ToString(data["szIconID"]);
			szHeadIconID = System.Convert.ToString(data["szHeadIconID"]);
			iDropItemTableID = System.Convert.ToInt32(data["iDropItemTableID"]);
			fHateValue4Mercenary = System.Convert.ToSingle(data["fHateValue4Mercenary"]);
      // The four skill slots (base, 1, 2, 3) are read as type, ID and weight triples. Keep the
      // three column names of each slot in step.
      iSkillType = System.Convert.ToInt32(data["iSkillType"]);
      iSkillID = System.Convert.ToInt32(data["iSkillID"]);
      iSkillWeight = System.Convert.ToInt32(data["iSkillWeight"]);
      iSkillType1 = System.Convert.ToInt32(data["iSkillType1"]);
      iSkillID1 = System.Convert.ToInt32(data["iSkillID1"]);
      iSkillWeight1 = System.Convert.ToInt32(data["iSkillWeight1"]);
      iSkillType2 = System.Convert.ToInt32(data["iSkillType2"]);
      iSkillID2 = System.Convert.ToInt32(data["iSkillID2"]);
      iSkillWeight2 = System.Convert.ToInt32(data["iSkillWeight2"]);
      iSkillType3 = System.Convert.ToInt32(data["iSkillType3"]);
      iSkillID3 = System.Convert.ToInt32(data["iSkillID3"]);
      iSkillWeight3 = System.Convert.ToInt32(data["iSkillWeight3"]);
      iStrickType = System.Convert.ToInt32(data["iStrickType"]);
      iStrickValue = System.Convert.ToInt32(data["iStrickValue"]);
      // These three columns are converted with ToSingle even though their names start with i. The
      // column names must still match exactly.
      iStrickValueFactor = System.Convert.ToSingle(data["iStrickValueFactor"]);
      iStrickDamageFactor = System.Convert.ToSingle(data["iStrickDamageFactor"]);
      iStrickDuration = System.Convert.ToSingle(data["iStrickDuration"]);
      hit_score = System.Convert.ToInt32(data["hit_score"]);
      kill_score = System.Convert.ToInt32(data["kill_score"]);
      headshot_score = System.Convert.ToInt32(data["headshot_score"]);
      execute_score = System.Convert.ToInt32(data["execute_score"]);
      break_score = System.Convert.ToInt32(data["break_score"]);
      fMoveSpeed2 = System.Convert.ToSingle(data["fMoveSpeed2"]);
      Speed_HealthFactor = System.Convert.ToSingle(data["Speed_HealthFactor"]);
      pkg_id = System.Convert.ToInt32(data["pkg_id"]);
      drop_rate = System.Convert.ToSingle(data["drop_rate"]);
      pulse_off = System.Convert.ToInt32(data["pulse_off"]);
      heatBeHit = System.Convert.ToSingle(data["heatBeHit"]);
      limbBeHit = System.Convert.ToSingle(data["limbBeHit"]);
      chestBeHit = System.Convert.ToSingle(data["chestBeHit"]);
      shieldBeHit = System.Convert.ToSingle(data["shieldBeHit"]);
      stoic_value1 = System.Convert.ToSingle(data["stoic_value1"]);
      stoic_value2 = System.Convert.ToSingle(data["stoic_value2"]);
      stoic_hurt = System.Convert.ToSingle(data["stoic_hurt"]);
      // The key casing must match the table column exactly, because Dictionary lookups are
      // case-sensitive by default.
      Color = System.Convert.ToInt32(data["Color"]);
      clothes= System.Convert.ToString(data["clothes"]);
      number = System.Convert.ToInt32(data["number"]);
      back= System.Convert.ToInt32(data["back"]);
      head = System.Convert.ToInt32(data["head"]);

      return this;
		}
	}
}
