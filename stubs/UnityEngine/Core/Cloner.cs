// Stand-in for Unity's Instantiate and prefab assets: deep copies of a hierarchy with its serialized fields, and blank prefab placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentT = parent;
                parent.children.Add(copy.transform);
            }
            if (worldSpace)
            {
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
            }
            if (parent == null || !parent.gameObject.isAsset)
            {
                Loop.MoveBetweenAssetAndScene(copy, false);
                foreach (Transform t in copy.transform.SelfAndDescendants().ToArray())
                {
                    t.gameObject.wasActive = t.gameObject.activeInHierarchy;
                    if (!t.gameObject.wasActive) continue;
                    foreach (Component c in t.gameObject.components.ToArray()) Lifecycle.OnAdded(c);
                }
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            RectTransform sr = (RectTransform)st, cr = (RectTransform)ct;
            cr.sizeDelta = sr.sizeDelta;
            cr.anchorMin = sr.anchorMin;
            cr.anchorMax = sr.anchorMax;
            cr.pivot = sr.pivot;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._go = copy;
                copy.components.Add(cc);
                map[c] = cc;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledRaw(b.enabled);
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = ct;
                ct.children.Add(cc.transform);
            }
            return copy;
        }

        static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && (EngineType(t) || Serialized(f)))
                        yield return f;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return EngineType(t) || (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                object v = CopyValue(f.GetValue(from), map, depth);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), map, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            // A struct is returned whole here, so object references inside it keep pointing into
            // the original hierarchy; Unity remaps them as it does other fields.
            if (t.IsValueType) return v;
            // Runtime listeners of UnityEvents are not serialized: a copy starts with none.
            if (t.Namespace == "UnityEngine.Events") return Activator.CreateInstance(t);
            if (depth > 8 || !SerializableType(t)) return Skip;
            object clone = Activator.CreateInstance(t, true);
            CopyFields(v, clone, map, depth + 1);
            return clone;
        }
    }

    // Blank prefab assets: a GameObject carrying the named components, their unassigned serialized references filled with blank children.
    public static class Placeholder
    {
        public static GameObject Create(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true);
            foreach (Type t in components)
                if (go.GetComponent(t) == null) Fill(go.AddComponentRaw(t), 0);
            return go;
        }

        // Adds a component to a scene object with its serialized references filled the way a prefab would have them, then wakes it.
        public static T Add<T>(GameObject go) where T : Component
        {
            T c = (T)go.AddComponentRaw(typeof(T));
            Fill(c, 0);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.isAsset) Loop.MoveBetweenAssetAndScene(child.gameObject, false);
            Lifecycle.OnAdded(c);
            Lifecycle.RefreshActive(go.transform);
            return c;
        }

        internal static void Fill(Component c, int depth, ICollection<string> unassigned = null, IDictionary<string, int> sizes = null)
        {
            for (Type t = c.GetType(); t != null && !EngineTypeOrBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.Serialized(f) || (unassigned != null && unassigned.Contains(f.Name))) continue;
                    if (sizes != null && sizes.ContainsKey(f.Name)) f.SetValue(c, Elements(c, f, depth, sizes[f.Name]));
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(ft)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name));
                    // An animation clip a prefab's script points at (a scope animation, say) comes as a blank clip.
                    else if (ft == typeof(AnimationClip)) f.SetValue(c, new AnimationClip { name = f.Name });
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, Child(c, f.Name).transform);
                    else if (typeof(Component).IsAssignableFrom(ft) && Owner(c, ft) != null) f.SetValue(c, WithContent(Owner(c, ft)));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        f.SetValue(c, Blank(Child(c, f.Name), ft, depth, Inner(unassigned, f.Name)));
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        // An array or list the prefab gives N elements holds N blank ones, each on a child of its own.
        static IList Elements(Component c, FieldInfo f, int depth, int count)
        {
            Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            IList items = f.FieldType.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < count; i++)
            {
                GameObject child = Child(c, f.Name + i);
                object item = null;
                if (et == typeof(GameObject)) item = child;
                else if (typeof(Transform).IsAssignableFrom(et)) item = child.transform;
                else if (typeof(Component).IsAssignableFrom(et) && !et.IsAbstract) item = Blank(child, et, depth, null);
                if (f.FieldType.IsArray) items[i] = item;
                else items.Add(item);
            }
            return items;
        }

        // A blank component on its own child, filled in turn (three levels deep at most).
        static Component Blank(GameObject child, Type type, int depth, ICollection<string> unassigned)
        {
            Component added = child.AddComponentRaw(type);
            // Unity's UI controls come with the Image they draw.
            if (added is UI.Selectable && child.GetComponent<UI.Image>() == null) child.AddComponentRaw(typeof(UI.Image));
            WithContent(added);
            if (depth < 3) Fill(added, depth + 1, unassigned);
            return added;
        }

        // "-child/field" leaves a serialized reference of the component on that child unassigned.
        internal static ICollection<string> Inner(ICollection<string> unassigned, string field)
        {
            return unassigned?.Where(u => u.StartsWith(field + "/")).Select(u => u.Substring(field.Length + 1)).ToList();
        }

        // A scroll view comes with the content it scrolls.
        static Component WithContent(Component c)
        {
            if (c is UI.ScrollRect scroll && scroll.content == null) scroll.content = (RectTransform)Child(c, "Content").transform;
            return c;
        }

        // A reference to a component the placeholder already carries higher up (its owner page, say) points there.
        static Component Owner(Component c, Type type)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        static bool EngineTypeOrBase(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static GameObject Child(Component owner, string name)
        {
            GameObject child = new GameObject(name, true);
            child.transform.parentT = owner.transform;
            owner.transform.children.Add(child.transform);
            return child;
        }
    }
}
