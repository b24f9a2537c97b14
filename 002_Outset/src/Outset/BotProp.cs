/*
 * Holds one row of the bot attribute table: paired base and growth values for HP, damage, armor
 * and skill damage, plus hit, damage-bonus and energy factors, all floats except the int id.
 * InitWithAttributes fills them from a column dictionary keyed by field name and returns the same
 * instance, and Copy makes an independent duplicate.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    //AI属性表
    public class BotProp : SqlDataBase 
    {
        #region 基础属性
        public int id;
        /// <summary>
        /// Base and grow values are stored exactly as read; this class does not combine them.
        /// </summary>
        public float fBaseHP;//生命初始值
        public float fGrowHP;//生命增长值
        public float fBaseDamage;//攻击初始值
        public float fGrowDamage;//攻击增长值
        public float fBaseArmor;//护甲初始值
        public float fGrowArmor;//护甲增长值
        public float fBaseSkillDamage;//技能伤害初始值
        public float fGrowSkillDamage;//技能伤害增长值
        public float fHitPercent;//命中概率
        public float fDamagePercent;//伤害加成
        public float fEnergyFactor;//AI能量 
        #endregion
        public BotProp() { 
        }

        /// <summary>
        /// Copies all 12 fields into a new instance; the result shares nothing mutable with the
        /// source, and a null argument throws NullReferenceException.
        /// </summary>
        public static BotProp Copy(BotProp other)
        {
            BotProp instance = new BotProp();
            instance.id = other.id;
            instance.fBaseHP = other.fBaseHP;
            instance.fGrowHP = other.fGrowHP;
            instance.fBaseDamage = other.fBaseDamage;
            instance.fGrowDamage = other.fGrowDamage;
            instance.fBaseArmor = other.fBaseArmor;
            instance.fGrowArmor = other.fGrowArmor;
            instance.fBaseSkillDamage = other.fBaseSkillDamage;
            instance.fGrowSkillDamage = other.fGrowSkillDamage;
            instance.fHitPercent = other.fHitPercent;
            instance.fDamagePercent = other.fDamagePercent;
            instance.fEnergyFactor = other.fEnergyFactor;
            return instance;
        }

        /// <summary>
        /// Throws KeyNotFoundException if any of the 12 column names is missing, leaving earlier
        /// fields already set; a non-numeric cell throws FormatException.
        /// </summary>
        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {

            id = Convert.ToInt32(data["id"]);
            fBaseHP = Convert.ToSingle(data["fBaseHP"]);
            fGrowHP = Convert.ToSingle(data["fGrowHP"]);
            fBaseDamage = Convert.ToSingle(data["fBaseDamage"]);
            fGrowDamage = Convert.ToSingle(data["fGrowDamage"]);
            fBaseArmor = Convert.ToSingle(data["fBaseArmor"]);
            fGrowArmor = Convert.ToSingle(data["fGrowArmor"]);
            fBaseSkillDamage = Convert.ToSingle(data["fBaseSkillDamage"]);
            fGrowSkillDamage = Convert.ToSingle(data["fGrowSkillDamage"]);
            fHitPercent = Convert.ToSingle(data["fHitPercent"]);
            fDamagePercent = Convert.ToSingle(data["fDamagePercent"]);
            fEnergyFactor = Convert.ToSingle(data["fEnergyFactor"]);

            return this;
        }
    }
}
