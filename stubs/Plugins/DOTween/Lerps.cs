// Stand-in for DOTween's value plug-ins: linear interpolation of each value type the shortcuts and DOTween.To tween.
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal static class Lerps
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }

        internal static Vector2 Vector2(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        internal static Color Color(Color a, Color b, float t)
        {
            return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));
        }

        // Euler angles take the short way round, like DOTween's default rotation mode.
        internal static Vector3 Angles(Vector3 a, Vector3 b, float t)
        {
            return new UnityEngine.Vector3(Angle(a.x, b.x, t), Angle(a.y, b.y, t), Angle(a.z, b.z, t));
        }

        static float Angle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + delta * t;
        }
    }
}
