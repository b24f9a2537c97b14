/*
 * Defines typed row objects for static data tables. Each class fills its fields through
 * InitWithAttributes from one row dictionary of the kind DBManager.execute returns, and offers a
 * static Copy that builds a new instance field by field. The overrides return this, so a row
 * object can be created and filled in one expression.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Outset
{
    public class SqlDataBase
    {
        public int id = 0;
			
        public SqlDataBase()
        {
				
        }

        public virtual SqlDataBase InitWithAttributes(Dictionary<string,object> data)
        {
            // Convert.ToInt32 accepts the int or double that SQLite returns; a missing key throws
            // KeyNotFoundException, and a null value gives 0.
            id = Convert.ToInt32(data["id"]);
            return (this);
        }
    }

    /// <summary>
    /// 玩家等级数据库
    /// </summary>
    public class ActorLevel : SqlDataBase
    {
        public int id = 0;
        public int lv = 0;
        public int ep = 0;
        public int atk = 0;
        public int hp = 0;
        public int def = 0;

        public ActorLevel()
        {
				
        }

        /// <summary>
        /// Copy lists every field, so a field added to the class must also be added here and in
        /// InitWithAttributes.
        /// </summary>
        public static ActorLevel Copy(ActorLevel other)
        {
            ActorLevel op1 = new ActorLevel();
            op1.id = other.id;
            op1.lv = other.lv;				
            op1.ep = other.ep;				
            op1.atk = other.atk;				
            op1.hp = other.hp;				
            op1.def = other.def;				
            return op1;
        }

        public override SqlDataBase InitWithAttributes(Dictionary<string,object> data)
        {
            id = Convert.ToInt32(data["id"]);
            lv = Convert.ToInt32(data["lv"]);
            ep = Convert.ToInt32(data["ep"]);
            atk = Convert.ToInt32(data["atk"]);
            hp = Convert.ToInt32(data["hp"]);
            def = Convert.ToInt32(data["def"]);
            return (this);
        }
    }

    /// <summary>
    /// 关卡奖励参数表
    /// </summary>
    public class RewardLevel : SqlDataBase
    {
        public int id = 0;
        public float difficulty = 0f; //小怪ep奖励的经验*难度=实际经验
        public float clearing = 0f; //通关获得额外奖励的的比例
        public float levelcd = 0f; //关卡CD


        public RewardLevel()
        {

        }

        public static RewardLevel Copy(RewardLevel other)
        {
            RewardLevel op1 = new RewardLevel();
            op1.id = other.id;
            op1.difficulty = other.difficulty;
            op1.clearing = other.clearing;
            op1.levelcd = other.levelcd;
            return op1;
        }

        public override SqlDataBase InitWithAttributes(Dictionary<string,object> data)
        {
            id = Convert.ToInt32(data["id"]);
            // Convert.ToSingle accepts either an integer or a floating SQLite value; with
            // difficulty 1.5, a monster worth 10 ep gives 15 experience under the rule in the
            // field's note.
            difficulty = Convert.ToSingle(data["difficulty"]);
            clearing = Convert.ToSingle(data["clearing"]);
            levelcd = Convert.ToInt32(data["levelcd"]);
            return (this);
        }
    }

    /// <summary>
    /// 玩家经验值配置表
    /// </summary>
    public class ActorUpgrade : SqlDataBase
    {
        public int id = 0;
        public int exp = 0;
        public int ep = 0;
        public int reward = 0;

        public ActorUpgrade()
        {

        }

        public static ActorUpgrade Copy(ActorUpgrade other)
        {
            ActorUpgrade op1 = new ActorUpgrade();
            op1.id = other.id;
            op1.exp = other.exp;
            op1.ep = other.ep;
            op1.reward = other.reward;
            return op1;
        }

        public override SqlDataBase InitWithAttributes(Dictionary<string,object> data)
        {
            id = Convert.ToInt32(data["id"]);
            exp = Convert.ToInt32(data["exp"]);
            ep = Convert.ToInt32(data["ep"]);
            reward = Convert.ToInt32(data["reward"]);
            return (this);
        }
    }
}
