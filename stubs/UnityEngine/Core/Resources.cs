// Stand-in for Unity's Resources and asset types: text assets read from the Resources folder beside the program, prefabs as blank placeholders, art as blank named assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        /// <summary>
        /// The bytes are the text re-encoded as UTF-8, whereas Unity gives the file's raw bytes, so
        /// a binary file loaded here does not come back byte for byte.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (!loaded.TryGetValue(key, out Object asset) || !asset)
                loaded[key] = asset = Create(path, type);
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
                .Select(n => Load<T>(path + "/" + n)).Where(a => a != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The request is already finished when it is returned, whereas in Unity a
            // ResourceRequest completes over later frames.
            return new ResourceRequest { loaded = Load(path, type), isDone = true, progress = 1f };
        }

        /// <summary>
        /// Nothing is unloaded: the operation is returned already done, and assets kept in the
        /// cache stay there.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        public static Object GetBuiltinResource(Type type, string path) { return Blank(type, path); }

        static Object Create(string path, Type type)
        {
            string name = path.Split('/').Last();
            string file = FindFile(path);
            bool wantsObject = typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type);
            if (file == null && (wantsObject || type == typeof(Object))) file = FolderPlaceholder(path);
            if (file != null && file.EndsWith(".prefab")) return Prefab(name, PrefabLines(name, File.ReadAllLines(file)), type);
            if (file != null && (type == typeof(TextAsset) || type == typeof(Object))) return new TextAsset(File.ReadAllText(file)) { name = name };
            Type named = TypeByName(name);
            if (named != null && typeof(ScriptableObject).IsAssignableFrom(named) && type.IsAssignableFrom(named))
                return ScriptableObject.CreateInstance(named);
            if (wantsObject || type == typeof(Object)) return Prefab(name, named != null && typeof(Component).IsAssignableFrom(named) ? new[] { named.Name } : new string[0], type);
            if (type == typeof(TextAsset)) return null;
            // A path with no file still gives a blank object of the asked type, and a missing
            // prefab or component gives an empty placeholder, whereas Unity's Resources.Load
            // returns null for anything not found; only TextAsset gives null here.
            return Blank(type, name);
        }

        static Object Blank(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            // Unity's Resources paths ignore case.
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        // A model with no placeholder of its own takes the "_.prefab" of the nearest folder above it that has one.
        static string FolderPlaceholder(string path)
        {
            for (string dir = Path.GetDirectoryName(Path.Combine(Root, path)); dir != null && dir.Length > Root.Length; dir = Path.GetDirectoryName(dir))
                if (File.Exists(Path.Combine(dir, "_.prefab"))) return Path.Combine(dir, "_.prefab");
            return null;
        }

        // A .prefab placeholder with no root component line gets the component named like the prefab.
        static IEnumerable<string> PrefabLines(string name, string[] lines)
        {
            bool rootListed = lines.Select(l => l.Trim()).Any(l => !ReadApart(l) && !l.Contains(">") && !l.Contains(":"));
            return rootListed || TypeByName(name) == null ? lines : lines.Prepend(name);
        }

        // Blank lines, comments, and the "-field", "field[N]" and "... = value" lines, which are read apart from the
        // lines that name components or move a child.
        static bool ReadApart(string line)
        {
            return line.Length == 0 || line.StartsWith("#") || line.StartsWith("-") || line.EndsWith("]") || line.Contains("=");
        }

        // A .prefab placeholder lists the root's component types one a line, "child/path: TypeA, TypeB" for children,
        // "-field" (or "-child/field") for a serialized reference of the root's (or its child's) that the prefab leaves unassigned, and "field[N]" for a serialized
        // array of the root's that holds N blank elements; "child > path" moves a child under a path made before;
        // "[child/path:] Type.field[i].field = value" sets a serialized value (a reference's value: a path under the root;
        // a Vector2 or Vector3 as "x,y[,z]").
        static Object Prefab(string name, IEnumerable<string> lines, Type type)
        {
            GameObject root = Placeholder.Create(name);
            HashSet<string> unassigned = new HashSet<string>(lines.Where(l => l.StartsWith("-")).Select(l => l.Substring(1).Trim()));
            Dictionary<string, int> sizes = lines.Select(l => l.Trim()).Where(l => l.EndsWith("]") && !l.Contains(":"))
                .ToDictionary(l => l.Substring(0, l.IndexOf('[')), l => int.Parse(l.Substring(l.IndexOf('[') + 1).TrimEnd(']')));
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (ReadApart(line)) continue;
                if (line.Contains(">"))
                {
                    string[] move = line.Split('>');
                    root.transform.Find(move[0].Trim()).SetParent(root.transform.Find(move[1].Trim()), false);
                    continue;
                }
                GameObject target = root;
                int colon = line.IndexOf(':');
                string childPath = colon >= 0 ? line.Substring(0, colon).Trim() : null;
                if (colon >= 0)
                {
                    foreach (string part in childPath.Split('/'))
                    {
                        Transform child = target.transform.Find(part);
                        if (child == null)
                        {
                            GameObject go = Placeholder.Create(part);
                            go.transform.SetParent(target.transform, false);
                            child = go.transform;
                        }
                        target = child.gameObject;
                    }
                    line = line.Substring(colon + 1);
                }
                foreach (string typeName in line.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0))
                {
                    Type t = TypeByName(typeName) ?? throw new InvalidOperationException("Prefab " + name + ": no component type " + typeName);
                    if (target.GetComponent(t) == null) Placeholder.Fill(target.AddComponentRaw(t), 0, target == root ? unassigned : Placeholder.Inner(unassigned, childPath), target == root ? sizes : null);
                }
            }
            foreach (string line in lines.Select(l => l.Trim()).Where(l => !l.StartsWith("#") && l.Contains("="))) Assign(root, line);
            if (type == typeof(GameObject) || type == typeof(Object)) return root;
            return root.GetComponent(type);
        }

        static void Assign(GameObject root, string line)
        {
            int eq = line.IndexOf('='), colon = line.IndexOf(':');
            if (colon > eq) colon = -1;
            GameObject target = colon >= 0 ? root.transform.Find(line.Substring(0, colon).Trim()).gameObject : root;
            string[] path = line.Substring(colon + 1, eq - colon - 1).Trim().Split('.');
            // "child: GameObject.activeSelf = false": an object the prefab keeps inactive (a template that is copied).
            if (path[0] == "GameObject") { target.SetActive(bool.Parse(line.Substring(eq + 1).Trim())); return; }
            object owner = target.GetComponent(TypeByName(path[0]));
            for (int i = 1; i < path.Length; i++)
            {
                string member = path[i];
                int index = member.Contains("[") ? int.Parse(member.Substring(member.IndexOf('[') + 1).TrimEnd(']')) : -1;
                if (index >= 0) member = member.Substring(0, member.IndexOf('['));
                System.Reflection.FieldInfo f = null;
                for (Type t = owner.GetType(); f == null && t != null; t = t.BaseType)
                    f = t.GetField(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                System.Reflection.PropertyInfo p = f == null ? owner.GetType().GetProperty(member) : null;
                Type ft = p != null ? p.PropertyType : index >= 0 ? f.FieldType.GetElementType() ?? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                object value = i == path.Length - 1 ? Value(root, ft, line.Substring(eq + 1).Trim()) : null;
                if (p != null) { p.SetValue(owner, value); continue; }
                if (index >= 0 && f.GetValue(owner) is System.Collections.IList list && !list.IsFixedSize)
                {
                    while (list.Count <= index) list.Add(Serialized(ft));
                    if (i == path.Length - 1) list[index] = value;
                    else owner = list[index];
                }
                else if (index >= 0)
                {
                    Array items = (Array)f.GetValue(owner) ?? Array.CreateInstance(ft, 0);
                    if (items.Length <= index)
                    {
                        Array grown = Array.CreateInstance(ft, index + 1);
                        Array.Copy(items, grown, items.Length);
                        for (int k = items.Length; k <= index; k++) grown.SetValue(Serialized(ft), k);
                        f.SetValue(owner, items = grown);
                    }
                    if (i == path.Length - 1) items.SetValue(value, index);
                    else owner = items.GetValue(index);
                }
                else if (i == path.Length - 1) f.SetValue(owner, value);
                else
                {
                    if (f.GetValue(owner) == null) f.SetValue(owner, Serialized(ft));
                    owner = f.GetValue(owner);
                }
            }
        }

        static object Value(GameObject root, Type type, string value)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return root.transform.Find(value).gameObject;
            if (typeof(Component).IsAssignableFrom(type)) return root.transform.Find(value).GetComponent(type);
            if (type.IsEnum) return Enum.Parse(type, value);
            float[] v = type == typeof(Vector3) || type == typeof(Vector2) ? value.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
            if (v != null) return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        // A serializable class as Unity deserializes it: its strings, arrays and nested serializable classes are never null.
        static object Serialized(Type type)
        {
            if (type == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(type) || type.IsValueType) return null;
            object o = Activator.CreateInstance(type, true);
            foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (!Cloner.Serialized(f) || f.GetValue(o) != null || f.FieldType == type) continue;
                if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsValueType) f.SetValue(o, Serialized(f.FieldType));
            }
            return o;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            found = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a == typeof(Object).Assembly ? 1 : 0)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && (typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t)));
            return types[name] = found;
        }
    }
}
