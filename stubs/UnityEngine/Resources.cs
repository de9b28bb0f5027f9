// Stand-in for the engine's Resources and JsonUtility. The project ships no engine assets: a load finds what the
// program that plays the engine's part registered under the path (Resources.Register), and otherwise answers as the
// engine does for a missing asset (null). JsonUtility writes public and [SerializeField] fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; }
        internal ResourceRequest(Object found = null) { asset = found; Complete(); }
    }

    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: puts an asset at a path under a Resources folder, as a build would hold it.</summary>
        public static void Register(string path, Object asset) => s_Assets[path] = asset;

        public static Object Load(string path) => s_Assets.TryGetValue(path, out Object found) ? found : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object found && systemTypeInstance.IsInstanceOfType(found) ? found : null;
        /// <summary>
        /// LoadAll, in both forms, gives an empty array even for registered paths, whereas Unity
        /// returns every asset under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => Array.Empty<T>();
        public static Object[] LoadAll(string path) => Array.Empty<Object>();
        /// <summary>
        /// The request is already complete when it is returned, in both LoadAsync forms, whereas
        /// Unity's finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));
        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType(typeof(T), true).Cast<T>().ToArray();
    }

    public static class JsonUtility
    {
        private sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) members.Insert(0, f);
                    }
                }
                return members;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    c.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? string.Empty : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
            => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, s_Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
            => JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
    }
}
