// Stand-in for Unity's Camera, Canvas and CanvasGroup: stored settings, Camera.main by tag, and a plain perspective projection.
using System;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        float ViewHeightAt(float depth)
        {
            return 2f * depth * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
        }

        /// <summary>
        /// There is no viewport rect or orthographic mode here, so results match Unity only for a
        /// full-screen perspective camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float z = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            float h = ViewHeightAt(z);
            return new Vector3(local.x / (h * Aspect) + 0.5f, local.y / h + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = ViewHeightAt(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * h * Aspect, (position.y - 0.5f) * h, position.z);
            return transform.position + transform.TransformDirection(local);
        }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
