/*
 * Holds one row of a small table that pairs an int value with a float range; it is loaded by
 * column name through InitWithAttributes and duplicated by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class PulseVary : SqlDataBase 
        {
        #region 基础属性
        public int  id;//id
        public int  value;//值
        /// <summary>
        /// Only range is read as a float; value goes through Convert.ToInt32, so fractional cells
        /// are rounded.
        /// </summary>
        public float range;//浮动
        #endregion
        public PulseVary() { 
        }

        public static PulseVary Copy(PulseVary other)
        {
            PulseVary instance = new PulseVary();
            instance.id = other.id;
            instance.value = other.value;
            instance.range = other.range;
            return instance;
        }

        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {
            id = Convert.ToInt32(data["id"]);
            value = Convert.ToInt32(data["value"]);
            range = Convert.ToSingle(data["range"]);

            return this;
        }
    }
}
