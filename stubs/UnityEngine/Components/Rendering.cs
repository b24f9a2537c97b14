// Stand-in for Unity's renderers, materials, shaders, Graphics and Gizmos: values stored, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Every shader reports as supported here, whereas Unity answers per shader and graphics
        /// device.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();

        Material() : this(new Shader { name = "Standard" }) { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
        }

        public Shader shader { get; set; }

        public Vector2 mainTextureOffset
        {
            get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
            set { offsets["_MainTex"] = value; }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }

    public class Renderer : Component
    {
        Material instance;
        Material[] instances;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        // As in Unity, reading material gives this renderer its own instance.
        public Material material
        {
            get
            {
                // The instance starts as a new Standard material with no values set, not as a copy
                // of another material as in Unity.
                if (instance == null) instance = new Material(new Shader { name = "Standard" }) { name = name + " (Instance)" };
                return instance;
            }
            set { instance = value; }
        }

        public Material[] materials
        {
            get
            {
                if (instances == null) instances = new[] { material };
                return instances;
            }
            set
            {
                instances = value;
                if (value != null && value.Length > 0) instance = value[0];
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count < 0 ? 0 : count); }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        /// <summary>
        /// Widths and colours are dropped here, while Unity applies them to the line.
        /// </summary>
        public void SetWidth(float start, float end) { }

        public void SetColors(Color start, Color end) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit does nothing here, while Unity renders source through the material into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
