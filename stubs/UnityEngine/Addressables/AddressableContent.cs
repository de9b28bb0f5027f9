// Stand-in for the addressables content catalog: no built catalog ships, so the program that plays the engine's part
// registers the assets (prefabs, scriptable objects) under their keys before it runs frames. Addressables loads and
// instantiates only what is registered here; any other key answers as a missing asset. A prefab is a GameObject kept
// as the active child of an inactive holder, so it never runs itself while its clones (parent-less) come up active.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets
{
    public static class AddressableContent
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a key: an asset reference's GUID (its RuntimeKey) or an address.</summary>
        public static void Register(object key, Object asset) => s_Assets[KeyOf(key)] = asset;
        public static bool Unregister(object key) => s_Assets.Remove(KeyOf(key));
        public static void Clear() => s_Assets.Clear();

        internal static bool TryGet<T>(object key, out T asset)
        {
            asset = default;
            if (key == null || !s_Assets.TryGetValue(KeyOf(key), out Object found) || found == null) return false;
            if (found is T t) { asset = t; return true; }
            // A prefab loaded as one of its components, as the engine allows.
            if (found is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) && go.GetComponent(typeof(T)) is T c) { asset = c; return true; }
            return false;
        }

        private static string KeyOf(object key) => key is IKeyEvaluator k ? k.RuntimeKey?.ToString() : key?.ToString();

        internal sealed class Location : IResourceLocation
        {
            internal Location(string key, Type type) { PrimaryKey = InternalId = key; ResourceType = type; }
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
            var list = new List<IResourceLocation>();
            if (key != null && s_Assets.TryGetValue(KeyOf(key), out Object found) && found != null && (type == null || type.IsInstanceOfType(found) || found is GameObject))
                list.Add(new Location(KeyOf(key), found.GetType()));
            return list;
        }
    }
}
