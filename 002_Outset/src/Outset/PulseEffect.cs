/*
 * Stores one pulse timing record of four float values T1 to T4 and a waggle_speed, filled from a
 * column dictionary and cloned by Copy.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class PulseEffect : SqlDataBase
    {
        public int id;
        public float T1;
        public float T2;
        public float T3;
        public float T4;
        public float waggle_speed;

        public static PulseEffect Copy(PulseEffect other)
		{
			PulseEffect result = new PulseEffect();
			result.id = other.id;
			result.T1 = other.T1;
			result.T2 = other.T2;
			result.T3 = other.T3;
			result.T4 = other.T4;
			result.waggle_speed = other.waggle_speed;
			return result;
		}

        /// <summary>
        /// The keys are looked up exactly as written, T1 to T4 with a capital T, and each float is
        /// narrowed to single precision.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            T1 = Convert.ToSingle(data["T1"]);
            T2 = Convert.ToSingle(data["T2"]);
            T3 = Convert.ToSingle(data["T3"]);
            T4 = Convert.ToSingle(data["T4"]);
            waggle_speed = Convert.ToSingle(data["waggle_speed"]);
            return this;
        }
    }
}
