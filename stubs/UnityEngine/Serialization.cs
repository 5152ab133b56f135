// Part of the Unity engine stand-in: serialized fields as a scene or prefab holds them. Filling gives each null field of
// a Unity object type a child (or a blank placeholder asset); copying is what Instantiate does with a component's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Serialization
    {
        /// <summary>Fields that a builder leaves empty, as the scene or prefab holds them.</summary>
        internal static readonly HashSet<(Component, string)> empty = new HashSet<(Component, string)>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] engineTypes = { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized]. The
        /// stand-ins' own components keep all their state in a copy.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (engineTypes.Contains(t)) continue;
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !IsEvent(f.FieldType))
                        fields.Add(f);
            }
            return fieldCache[type] = fields.ToArray();
        }

        static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events") return true;
            return false;
        }

        /// <summary>Serialized UnityEvent fields: a scene or prefab never holds them null.</summary>
        static IEnumerable<FieldInfo> Events(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsEvent(f.FieldType) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.IsSerializable || IsEvent(t));
        }

        /// <summary>Fills the null fields of a component that a scene builder or a prefab created.</summary>
        internal static void Fill(Component c) { Fill(c, new List<Component> { c }); }

        /// <summary><paramref name="chain"/>: the components that hold this one, outermost first. A field of one of their
        /// types points back at the nearest of them instead of getting a child.</summary>
        static void Fill(Component c, List<Component> chain)
        {
            if (c is UI.Selectable selectable && selectable.targetGraphic == null)
                selectable.targetGraphic = c.GetComponent<UI.Graphic>() ?? c.gameObject.AddComponent<UI.Image>();
            foreach (FieldInfo f in Fields(c.GetType()).Concat(Events(c.GetType())))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || empty.Contains((c, f.Name))) continue;
                object value = f.GetValue(c);
                if (value is Object o ? o != null : value != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t) || IsPlainSerializable(t) && !t.IsAbstract) f.SetValue(c, Activator.CreateInstance(t, true));
                else if (!typeof(Object).IsAssignableFrom(t) || f.Name.EndsWith("Prefab") || t.IsAbstract) continue;
                else if (t == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    Component owner = engineTypes.Contains(t) ? null : chain.LastOrDefault(h => h != c && t.IsInstanceOfType(h));
                    if (owner != null || chain.Any(h => h.GetType() == t))
                    {
                        f.SetValue(c, owner);
                        continue;
                    }
                    Transform child = Child(c, f.Name);
                    Component added = t == typeof(Transform) || t == typeof(RectTransform) ? child : child.gameObject.AddComponent(t);
                    foreach (Component other in added.gameObject.components) Player.created.Remove(other);
                    f.SetValue(c, added);
                    foreach (Component other in added.gameObject.components.ToArray())
                        if (other != child)
                        {
                            chain.Add(other);
                            Fill(other, chain);
                            chain.Remove(other);
                        }
                }
                else f.SetValue(c, Resources.Placeholder(t, f.Name));
            }
        }

        static Transform Child(Component c, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(c.transform, false);
            return go.transform;
        }

        /// <summary>Copies the serialized fields of <paramref name="from"/> into <paramref name="to"/>, pointing references
        /// inside the cloned hierarchy at their copies.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map));
            foreach (FieldInfo f in Events(from.GetType()))
                if (f.GetValue(to) == null) f.SetValue(to, Activator.CreateInstance(f.FieldType, true));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList list when IsList(value.GetType()):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Copy(item, map));
                    return copy;
            }
            Type t = value.GetType();
            if (!t.IsClass || !t.IsSerializable || typeof(Delegate).IsAssignableFrom(t)) return value;
            object clone = Activator.CreateInstance(t, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
