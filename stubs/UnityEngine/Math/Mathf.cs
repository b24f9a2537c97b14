// Stand-in for Unity's Mathf: the functions the game calls, in float as Unity has them.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        // Not called by the game; the engine's own code uses them.
        internal const float Deg2Rad = (float)(Math.PI / 180.0);
        internal const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }

        // Halves go to the even integer, as in Unity (2.5 -> 2, 3.5 -> 4).
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        /// <summary>
        /// Internal here, where Unity's Mathf.Clamp01 is public, so only code inside this assembly
        /// can call it.
        /// </summary>
        internal static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        // Goes 0 -> length -> 0 as t grows by 2 * length.
        public static float PingPong(float t, float length)
        {
            float doubled = length * 2f;
            float repeated = Clamp(t - Floor(t / doubled) * doubled, 0f, doubled);
            return length - Math.Abs(repeated - length);
        }
    }
}
