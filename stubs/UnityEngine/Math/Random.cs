// Stand-in for Unity's Random: seedable and deterministic, built on System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static System.Random s_Rng = new System.Random(0);

        // Setting the seed restarts the sequence; the same seed gives the same numbers.
        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Rng = new System.Random(value);
            }
        }

        // 0..1.
        public static float value { get { return (float)s_Rng.NextDouble(); } }

        // A point inside the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        // min..max.
        public static float Range(float min, float max)
        {
            return (float)(min + (max - min) * s_Rng.NextDouble());
        }

        // min inclusive, max exclusive; min when they are equal; (max, min] when max is below min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + s_Rng.NextInt64((long)max - min));
            }
            if (min > max)
            {
                return (int)(min - s_Rng.NextInt64((long)min - max));
            }
            return min;
        }

        // The old spelling of Range.
        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }
}
