/*
 * Holds one attribute row of an id, a field name, an integer color, a float max_num and a units
 * string, filled from a column dictionary by InitWithAttributes and duplicated by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class Attribute : SqlDataBase
    {
        public int id;
        public string field;
        public int color;
        public float max_num;
        public string units;

        /// <summary>
        /// Builds a new instance and assigns every field from other, so the strings are shared by
        /// reference and the numbers by value; a null other throws NullReferenceException.
        /// </summary>
        public static Attribute Copy(Attribute other)
		{
			Attribute result = new Attribute();
			result.id = other.id;
			result.field = other.field;
			result.color = other.color;
			result.max_num = other.max_num;
			result.units = other.units;
			return result;
		}

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            field = Convert.ToString(data["field"]);
            color = Convert.ToInt32(data["color"]);
            max_num = Convert.ToSingle(data["max_num"]);
            units = Convert.ToString(data["units"]);
            return this;
        }
    }
}
