using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
	/// <summary>
	/// A row holding an id and an integer value. Like the other rows, it is filled by
	/// InitWithAttributes and duplicated by Copy.
	/// </summary>
	public class Pulse:SqlDataBase
	{
		public  int       id;
		public int value;

    public Pulse(){ }
		
		public static Pulse Copy(Pulse other)
		{
			return new Pulse ()
			{
				id = other.id,
				value = other.value,
			};
		}
		
		/// <summary>
		/// Both columns must exist. A fractional value in the table is rounded to the nearest even
		/// integer.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			value = System.Convert.ToInt32(data["value"]);

			return this;
		}
	}
}
