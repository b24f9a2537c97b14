using System.Collections.Generic;

namespace Outset
{
	/// <summary>
	/// The kill gold curve of one kill type: round(log base K2 of (kills * K1 + 1) * K3 * gold base).
	/// </summary>
	public class Clearing : SqlDataBase
	{
		public float K1;
		public float K2;
		public float K3;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			id = System.Convert.ToInt32(data["id"]);
			K1 = System.Convert.ToSingle(data["K1"]);
			K2 = System.Convert.ToSingle(data["K2"]);
			K3 = System.Convert.ToSingle(data["K3"]);
			return this;
		}
	}
}
