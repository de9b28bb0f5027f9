// Stand-in for the engine's GameObject: components, activation and the hierarchy, with the lifecycle messages for real;
// a copy's references (also in arrays and lists) to objects inside the copied hierarchy point at their copies, its serialized
// arrays, lists and serializable data are its own, and it holds exactly the original's components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        [ThreadStatic] internal static GameObject s_Constructing;

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal Scene m_Scene;
        private Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform), components) { }

        internal GameObject(string name, Type transformType, Type[] components)
        {
            this.name = name;
            m_Scene = SceneManager.GetActiveScene();
            s_All.Add(this);
            m_Transform = (Transform)AddComponent(transformType);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any string is taken as a tag in this stub; Unity throws for a tag that is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub; Unity accepts only layers 0 to 31 and logs an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene => m_Scene;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform == null || m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = SnapshotActive();
            m_ActiveSelf = value;
            ApplyActivation(before);
        }

        internal List<(GameObject go, bool wasActive)> SnapshotActive()
        {
            var list = new List<(GameObject, bool)>();
            Collect(this, list);
            return list;

            static void Collect(GameObject go, List<(GameObject, bool)> into)
            {
                into.Add((go, go.activeInHierarchy));
                foreach (Transform child in go.transform.m_Children.ToArray()) Collect(child.gameObject, into);
            }
        }

        internal static void ApplyActivation(List<(GameObject go, bool wasActive)> before)
        {
            foreach (var (go, wasActive) in before)
            {
                bool now = go.activeInHierarchy;
                if (now == wasActive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b) { if (now) b.Activate(); else b.Deactivate(); }
                }
            }
        }

        public Component AddComponent(Type componentType) => AddComponent(componentType, true);

        /// <summary>A copy's components are the original's alone: its required components come as the original's copies.</summary>
        private Component AddComponent(Type componentType, bool addRequired)
        {
            if (componentType == typeof(Transform) && m_Transform != null) return m_Transform;
            GameObject previous = s_Constructing;
            s_Constructing = this;
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
            finally
            {
                s_Constructing = previous;
            }
            component.Attach(this);
            if (component is Transform t && m_Transform != null && m_Transform != t)
            {
                t.CopyFrom(m_Transform);
                m_Components.Remove(m_Transform);
                m_Transform = t;
            }
            foreach (RequireComponent req in addRequired ? componentType.GetCustomAttributes(typeof(RequireComponent), true) : Array.Empty<object>())
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            if (component is Behaviour behaviour && activeInHierarchy) behaviour.Activate();
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponent(type); return component != null; }

        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this);
            return found.ToArray();

            // The object asked is always searched, active or not; its children only when active (or when asked to include them).
            void Collect(GameObject go)
            {
                if (!includeInactive && !go.activeInHierarchy && go != this) return;
                found.AddRange(go.GetComponents(type));
                foreach (Transform child in go.transform.m_Children) Collect(child.gameObject);
            }
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>()); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.InvokeMessage(methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // With RequireReceiver this stub never logs when no component receives the message;
            // Unity logs an error then, as SendMessage does.
            foreach (Component c in GetComponentsInChildren(typeof(MonoBehaviour), false)) ((MonoBehaviour)c).InvokeMessage(methodName, parameter);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in s_All)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                // A leading slash is trimmed in this stub, so "/A" also finds an A lower in the
                // hierarchy; in Unity a leading slash matches only root objects.
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    if (go.transform.GetPath() == path || go.transform.GetPath().EndsWith("/" + path)) return go;
                }
                else if (go.name == name) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, and null from FindWithTag,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => s_All.Where(g => !g.m_Destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        internal GameObject CloneHierarchy(Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(this, map);
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            }
            copy.name = name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.m_ActiveSelf = false;
            var before = copy.SnapshotActive();
            copy.m_ActiveSelf = m_ActiveSelf;
            ApplyActivation(before);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.m_Transform.GetType(), Array.Empty<Type>());
            go.m_ActiveSelf = false;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            go.m_Transform.CopyFrom(source.m_Transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = go.AddComponent(c.GetType(), false);
                CopyFields(c, copy);
                map[c] = copy;
            }
            go.m_ActiveSelf = source.m_ActiveSelf;
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.m_Transform.SetParentInternal(go.m_Transform);
            }
            return go;
        }

        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static IEnumerable<FieldInfo> UserFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral) yield return f;
            }
        }

        private static void CopyFields(Component from, Component to)
        {
            // Every non-readonly instance field is copied, serialized or not, so private and
            // NonSerialized fields keep the original's values in the copy; Unity's Instantiate
            // copies only serialized fields.
            foreach (FieldInfo f in UserFields(from.GetType())) f.SetValue(to, f.GetValue(from));
            if (from is Behaviour fb && to is Behaviour tb) tb.m_Enabled = fb.m_Enabled;
        }

        private static void RemapFields(object c, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in UserFields(c.GetType()))
            {
                object value = f.GetValue(c);
                bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(SerializeReference), false);
                object copy = CopyValue(value, map, serialized, depth);
                if (!ReferenceEquals(copy, value)) f.SetValue(c, copy);
            }
        }

        // A copy's value: objects inside the copied hierarchy replaced by their copies (others, and assets, kept), events remapped,
        // its own arrays and lists of objects and of serializable data, and, as the engine's serializer gives each copy, its own
        // copy of every serialized array, list and serializable class or struct (nested as deep as the engine's serializer goes).
        private static object CopyValue(object value, Dictionary<Object, Object> map, bool serialized, int depth)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Events.UnityEventBase e) return e.CopyFor(t => t != null && map.TryGetValue(t, out Object m) ? m : t);
            if (value == null || depth > 10 || Plain(value.GetType())) return value;
            Type type = value.GetType();
            Type item = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null && (serialized || typeof(Object).IsAssignableFrom(item) || Data(item)))
            {
                var list = (System.Collections.IList)(type.IsArray ? ((Array)value).Clone() : Activator.CreateInstance(type, value));
                if (!Plain(item)) for (int i = 0; i < list.Count; i++) list[i] = CopyValue(list[i], map, true, depth + 1);
                return list;
            }
            if (!serialized || !Data(type)) return value;
            object copy = s_MemberwiseClone.Invoke(value, null);
            RemapFields(copy, map, depth + 1);
            return copy;
        }

        private static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string)
            || (t.IsValueType && t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => Plain(f.FieldType)));

        private static bool Data(Type t) => t.IsSerializable && !t.IsPrimitive && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(System.Collections.IEnumerable).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            if (wasActive)
            {
                foreach (Component c in m_Components.ToArray()) if (c is Behaviour b) b.Deactivate();
            }
            foreach (Component c in m_Components.ToArray()) c.DestroyComponent(false);
            m_Transform.SetParentInternal(null);
            base.DestroyNow();
            s_All.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
