// Stand-in for the engine's Object: identity, destroyed-equals-null, Destroy, Instantiate and the scene queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public partial class Object
    {
        private static int s_NextInstanceId;
        private int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value ?? string.Empty;
        }

        public int GetInstanceID() => m_InstanceId;

        public override int GetHashCode() => m_InstanceId;
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && m_Destroyed);
        public override string ToString() => $"{name} ({GetType().FullName})";

        private static bool IsNull(Object o) => o is null || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored, so an asset is destroyed like any other object,
            // unlike Unity, which refuses to destroy an asset unless it is true.
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        public static void DestroyObject(Object obj) => Destroy(obj);

        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A GameObject that has a parent marks its root as kept, unlike Unity, which keeps
            // only root GameObjects and only warns for a child.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, true, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

        private static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
            {
                return go.CloneHierarchy(parent, worldPositionStays, position, rotation);
            }
            if (original is Component c)
            {
                GameObject copy = c.gameObject.CloneHierarchy(parent, worldPositionStays, position, rotation);
                return copy.GetComponent(c.GetType());
            }
            // Other objects get a shallow member copy, so a list or array field is shared between
            // original and clone, unlike Unity, which copies serialized fields into new instances.
            var clone = (Object)original.MemberwiseCloneObject();
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so) so.Created();
            return clone;
        }

        internal object MemberwiseCloneObject()
        {
            var clone = (Object)MemberwiseClone();
            clone.m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => FindObjectsOfType(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            foreach (ScriptableObject so in ScriptableObject.s_Live)
            {
                if (!so.m_Destroyed && type.IsInstanceOfType(so)) found.Add(so);
            }
            return found.ToArray();
        }
        /// <summary>
        /// Only scene objects and live ScriptableObjects are scanned, unlike Unity, which also
        /// returns loaded assets such as meshes, materials and textures.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => FindObjectsOfType(type, true);
    }
}
