using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// One tuning constant; the id is a StaticType.
	/// </summary>
	public class StaticValue : SqlDataBase
	{
		public float value;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			value = System.Convert.ToSingle(data["value"]);
			return this;
		}
	}
}
