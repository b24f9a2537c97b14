using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// One skill row. The fields after fTick were added later, and one of them reads a column whose
	/// name differs from its field name.
	/// </summary>
	public class SkillBase:SqlDataBase
	{
        public int id;
        public int type;
        public string szPrefab;
        public string szIconName;
        public int iItemResId;
        public float fInitCoolDown;
        public float fCoolDown;
        public float fDuration;
        public int iPlayerBaseDamage;
        public float fPlayerSkillFactor;
        public float fPlayerSkillFactor2;
        public int iLansquenetBaseDamage;
        public float fLansquenetSkillFactor;
        public int iEnemyBaseDamage;
        public float fEnemySkillFactor;
        public float fKillCommonSolider;
        public float fKillEliteSolider;
        public float fKillBossSolider;
        public int iUnlimitedCase;
        public int iCallUnitEventID;
        public float fCallUnitEventDelayTime;
        public float fSkillRange;
        public float fSkillDamageRange;
        public float fSkillDamageAngle;
        public float fStayTime;
        public float fTick;

        public int multiAttack;
        public int bulletId;
        public int weaponId;
        public int skill_attribute;
        public float skill_attribute_factor;
        public float effect;



        public SkillBase(){ }
		
		/// <summary>
		/// Copies every field, including the later additions. A new field must be added here too,
		/// or copies will hold its default value.
		/// </summary>
		public static SkillBase Copy(SkillBase other)
		{
			return new SkillBase ()
			{
                id = other.id,
                type = other.type,
                szPrefab=other.szPrefab,
                szIconName=other.szIconName,
                iItemResId=other.iItemResId,
                fInitCoolDown=other.fInitCoolDown,
                fCoolDown=other.fCoolDown,
                fDuration=other.fDuration,
                iPlayerBaseDamage=other.iPlayerBaseDamage,
                fPlayerSkillFactor=other.fPlayerSkillFactor,
                fPlayerSkillFactor2=other.fPlayerSkillFactor2,
                iLansquenetBaseDamage=other.iLansquenetBaseDamage,
                fLansquenetSkillFactor=other.fLansquenetSkillFactor,
                iEnemyBaseDamage=other.iEnemyBaseDamage,
                fEnemySkillFactor=other.fEnemySkillFactor,
                fKillCommonSolider=other.fKillCommonSolider,
                fKillEliteSolider=other.fKillEliteSolider,
                fKillBossSolider=other.fKillBossSolider,
                iUnlimitedCase=other.iUnlimitedCase,
                iCallUnitEventID=other.iCallUnitEventID,
                fCallUnitEventDelayTime=other.fCallUnitEventDelayTime,
                fSkillRange=other.fSkillRange,
                fSkillDamageRange=other.fSkillDamageRange,
                fSkillDamageAngle=other.fSkillDamageAngle,
                fStayTime=other.fStayTime,
                fTick=other.fTick,
             multiAttack = other.multiAttack,
				     bulletId = other.bulletId,
				     weaponId = other.weaponId,
				     skill_attribute = other.skill_attribute,
				     skill_attribute_factor = other.skill_attribute_factor,
				     effect = other.effect 

        };
		}
		
		/// <summary>
		/// Fills the skill from one table record and returns this. Fields of the float type keep
		/// fractions, while int fields are rounded to the nearest even integer, so 2.5 becomes 2.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
      id = System.Convert.ToInt32(data["id"]);
      type = System.Convert.ToInt32(data["type"]);
      szPrefab = System.Convert.ToString(data["szPrefab"]);
      szIconName = System.Convert.ToString(data["szIconName"]);
      iItemResId = System.Convert.ToInt32(data["iItemResId"]);
      fInitCoolDown = System.Convert.ToSingle(data["fInitCoolDown"]);
      fCoolDown = System.Convert.ToSingle(data["fCoolDown"]);
      fDuration = System.Convert.ToSingle(data["fDuration"]);
      iPlayerBaseDamage = System.Convert.ToInt32(data["iPlayerBaseDamage"]);
      fPlayerSkillFactor = System.Convert.ToSingle(data["fPlayerSkillFactor"]);
      fPlayerSkillFactor2 = System.Convert.ToSingle(data["fPlayerSkillFactor2"]);
      iLansquenetBaseDamage = System.Convert.ToInt32(data["iLansquenetBaseDamage"]);
      fLansquenetSkillFactor = System.Convert.ToSingle(data["fLansquenetSkillFactor"]);
      iEnemyBaseDamage = System.Convert.ToInt32(data["iEnemyBaseDamage"]);
      fEnemySkillFactor = System.Convert.ToSingle(data["fEnemySkillFactor"]);
      fKillCommonSolider = System.Convert.ToSingle(data["fKillCommonSolider"]);
      fKillEliteSolider = System.Convert.ToSingle(data["fKillEliteSolider"]);
      fKillBossSolider = System.Convert.ToSingle(data["fKillBossSolider"]);
      iUnlimitedCase = System.Convert.ToInt32(data["iUnlimitedCase"]);
      iCallUnitEventID = System.Convert.ToInt32(data["iCallUnitEventID"]);
      fCallUnitEventDelayTime = System.Convert.ToSingle(data["fCallUnitEventDelayTime"]);
      fSkillRange = System.Convert.ToSingle(data["fSkillRange"]);
      fSkillDamageRange = System.Convert.ToSingle(data["fSkillDamageRange"]);
      fSkillDamageAngle = System.Convert.ToSingle(data["fSkillDamageAngle"]);
      fStayTime = System.Convert.ToSingle(data["fStayTime"]);
      fTick = System.Convert.ToSingle(data["fTick"]);
      // The column is named multi_attack, with an underscore, while the field is multiAttack. The
      // key has to stay as written to match the table.
      multiAttack= System.Convert.ToInt32(data["multi_attack"]);
      bulletId= System.Convert.ToInt32(data["bulletId"]);
      weaponId= System.Convert.ToInt32(data["weaponId"]);
      skill_attribute= System.Convert.ToInt32(data["skill_attribute"]);
      // Read as a float because the factor can be fractional, unlike skill_attribute, which is
      // read as an int.
      skill_attribute_factor= System.Convert.ToSingle(data["skill_attribute_factor"]);
      effect= System.Convert.ToSingle(data["effect"]);
      return this;
		}
	}
}
