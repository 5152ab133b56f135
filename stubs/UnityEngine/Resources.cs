// Stand-in for UnityEngine.Resources (the Unity engine is not here). A GameObject path gives a prefab carrying the
// MonoBehaviour class named like the path's last part (or what the start registered for the path, or else the
// component class asked for); art gives a blank placeholder; data assets are what the start registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, Type> behaviours;

        /// <summary>Registers the asset at a path: a prefab maker (run as a build) or a data asset.</summary>
        public static void Register(string path, Func<Object> asset)
        {
            registered[path] = asset;
            loaded.Remove(path);
        }

        /// <summary>Registers the class of the prefab at a path whose last part is not the class name.</summary>
        public static void Register(string path, Type behaviour) { Register(path, () => Prefab(path, behaviour)); }

        public static T Load<T>(string path) where T : Object { return Found(Load(path, typeof(T)), typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static Object Load(string path, Type type) { return Found(Asset(path, type), type); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = path.TrimEnd('/') + "/";
            return registered.Keys.Where(k => k.StartsWith(folder)).Select(k => Found(Asset(k, typeof(T)), typeof(T))).OfType<T>().ToArray();
        }

        internal static void Unload()
        {
            foreach (GameObject go in loaded.Values.OfType<GameObject>()) Player.DestroyNow(go);
            loaded.Clear();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static Object Found(Object asset, Type type)
        {
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Asset(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object asset) && asset != null) return asset;
            if (registered.TryGetValue(path, out Func<Object> make))
            {
                Player.Build(() =>
                {
                    asset = make();
                    if (asset is GameObject go) go.asset = true;
                });
                return loaded[path] = asset;
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Type behaviour = Behaviour(last);
                if ((behaviour == null || !type.IsAssignableFrom(behaviour)) && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract)
                    behaviour = type;
                return behaviour == null ? null : loaded[path] = Prefab(path, behaviour);
            }
            return loaded[path] = Placeholder(type, last);
        }

        /// <summary>A prefab asset: a GameObject named after the path's last part carrying <paramref name="behaviour"/>, its
        /// fields filled by Serialization.Fill but for <paramref name="empty"/>, which the prefab leaves empty. It gets no
        /// lifecycle messages; Instantiate makes live copies.</summary>
        public static GameObject Prefab(string path, Type behaviour, params string[] empty)
        {
            GameObject go = null;
            Player.Build(() =>
            {
                go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { asset = true };
                Player.LeaveEmpty(go.AddComponent(behaviour), empty);
            });
            return go;
        }

        /// <summary>A blank placeholder asset of an art type (sprite, clip, texture...), named <paramref name="name"/>.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static Type Behaviour(string name)
        {
            if (behaviours == null || !behaviours.ContainsKey(name))
                behaviours = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            behaviours.TryGetValue(name, out Type found);
            return found;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
