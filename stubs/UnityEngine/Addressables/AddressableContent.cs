// Stand-in for the addressables content catalog: no built catalog ships, so the program that plays the engine's part
// registers the assets (prefabs, scriptable objects, text) under their keys before it runs frames. Addressables loads
// and instantiates only what is registered here; any other key answers as a missing asset. A key is an asset
// reference's GUID, an address or a label; a label may hold many assets. A prefab is a GameObject kept as the active
// child of an inactive holder, so it never runs itself while its clones (parent-less) come up active.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets
{
    public static class AddressableContent
    {
        private static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();

        /// <summary>Adds an asset under a key; registering more assets under one key (a label) keeps them all.</summary>
        public static void Register(object key, Object asset)
        {
            string k = KeyOf(key);
            if (!s_Assets.TryGetValue(k, out List<Object> list)) s_Assets[k] = list = new List<Object>();
            list.Add(asset);
        }
        public static bool Unregister(object key) => s_Assets.Remove(KeyOf(key));
        public static void Clear() => s_Assets.Clear();

        internal static bool TryGet<T>(object key, out T asset)
        {
            asset = All<T>(key).FirstOrDefault();
            return asset != null;
        }

        /// <summary>The assets under a key that are a T, or a prefab with a T component (loaded as that component).</summary>
        internal static List<T> All<T>(object key)
        {
            var found = new List<T>();
            if (key == null || !s_Assets.TryGetValue(KeyOf(key), out List<Object> list)) return found;
            foreach (Object o in list)
            {
                if (As(o, out T t)) found.Add(t);
            }
            return found;
        }

        /// <summary>The asset as a T, or a prefab's T component.</summary>
        internal static bool As<T>(Object o, out T found)
        {
            found = default;
            if (o == null) return false;
            if (o is T t) found = t;
            else if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) && go.GetComponent(typeof(T)) is T c) found = c;
            return found != null;
        }

        private static string KeyOf(object key) => key is IKeyEvaluator k ? k.RuntimeKey?.ToString() : key?.ToString();

        internal sealed class Location : IResourceLocation
        {
            internal Location(string key, Object asset) { PrimaryKey = InternalId = key; ResourceType = asset.GetType(); Asset = asset; }
            internal Object Asset { get; }
            public string InternalId { get; }
            public string ProviderId => nameof(AddressableContent);
            public IList<IResourceLocation> Dependencies => Array.Empty<IResourceLocation>();
            public bool HasDependencies => false;
            public object Data => null;
            public string PrimaryKey { get; }
            public Type ResourceType { get; }
        }

        internal static IList<IResourceLocation> Locate(object key, Type type)
        {
            var locations = new List<IResourceLocation>();
            if (key == null || !s_Assets.TryGetValue(KeyOf(key), out List<Object> list)) return locations;
            foreach (Object o in list)
            {
                if (o != null && (type == null || type.IsInstanceOfType(o) || o is GameObject)) locations.Add(new Location(KeyOf(key), o));
            }
            return locations;
        }
    }
}
