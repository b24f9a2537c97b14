/*
 * Holds one row of the bot weapon table as four int columns, read by name in InitWithAttributes,
 * which returns the same instance, and duplicated by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    //人机武器配置表
    public class BotWeapon : SqlDataBase 
    {
        #region 基础属性
        public int id;//关卡人机武器表id
        public int type;//武器类型
        public int weaponid;//武器id
        public int power;//机率
        #endregion
        public BotWeapon() { 
        }

        public static BotWeapon Copy(BotWeapon other)
        {
            BotWeapon instance = new BotWeapon();
            instance.id = other.id;
            instance.type = other.type;
            instance.weaponid = other.weaponid;
            instance.power = other.power;
            return instance;
        }

        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {

            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            weaponid = Convert.ToInt32(data["weaponid"]);
            // power is parsed like the other columns, and no normalisation or range check is
            // applied here.
            power = Convert.ToInt32(data["power"]);

            return this;
        }
    }
}
