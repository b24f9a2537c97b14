/*
 * Holds one row of a level result table: ids, a type with two int parameters, reward amounts, a
 * phase number and two text columns. InitWithAttributes reads all 12 columns by field name and
 * returns the same instance, and Copy produces an independent duplicate with identical values.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class LevelResult : SqlDataBase 
    {
        #region 基础属性
        public int id;
        public int level_id;
        public string desc;
        public int type;
        /// <summary>
        /// param1 and param2 are plain ints, and nothing in this class interprets them.
        /// </summary>
        public int param1;
        public int param2;
        public int score;
        public int exp;
        public int gold;
        public int ctype;
        public int task_phase;
        public string desc_prompt;

        #endregion
        public LevelResult() { 
        }

        public static LevelResult Copy(LevelResult other)
        {
            LevelResult instance = new LevelResult();
            instance.id = other.id;
            instance.level_id = other.level_id;
            instance.desc = other.desc;
            instance.type = other.type;
            instance.param1 = other.param1;
            instance.param2 = other.param2;
            instance.score = other.score;
            instance.exp = other.exp;
            instance.gold = other.gold;
            instance.ctype = other.ctype;
            instance.task_phase = other.task_phase;
            instance.desc_prompt = other.desc_prompt;
            return instance;
        }

        /// <summary>
        /// A missing column throws KeyNotFoundException, and a floating cell in an int column is
        /// rounded to even by Convert.ToInt32, so 1.5 becomes 2.
        /// </summary>
        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {
            id = Convert.ToInt32(data["id"]);
            level_id = Convert.ToInt32(data["level_id"]);
            desc = Convert.ToString(data["desc"]);
            type = Convert.ToInt32(data["type"]);
            param1 = Convert.ToInt32(data["param1"]);
            param2 = Convert.ToInt32(data["param2"]);
            score = Convert.ToInt32(data["score"]);
            exp = Convert.ToInt32(data["exp"]);
            gold = Convert.ToInt32(data["gold"]);
            ctype = Convert.ToInt32(data["ctype"]);
            task_phase = Convert.ToInt32(data["task_phase"]);
            desc_prompt = Convert.ToString(data["desc_prompt"]);
            return this;
        }
    }
}
