using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Be aware this will not prevent a non singleton constructor
    ///   such as `var myMan = new MyManager();`
    /// To prevent that, add `protected MyManager() {}` to your singleton class.
    ///
    /// As a note, this is made as MonoBehaviour because we need Coroutines.
    /// </summary>
    ///
    public class Singleton<T> : MIVAREXMonoBehaviour
        where T : MonoBehaviour
    {
        // shared lock for singleton access
        private static object s_Lock = new object();

        private static T s_Instance;

        private static bool s_ApplicationIsQuitting = false;

        private static bool s_QuitStarted = false;

        /// <summary>
        /// The first registered instance wins. Registering it again is allowed; any other instance
        /// is logged and ignored.
        /// </summary>
        protected void RegisterInstance( T instance)
        {
            if ( s_Instance == null || s_Instance == instance)
            {
                s_Instance = instance;
            }
            else
            {
                Debug.LogError($"[Singleton] of type : {typeof(T)} tried register an instance: {instance},\n " +
                               $"when an instance already exists: {s_Instance}");
            }
        }

        public static T Instance
        {
            get
            {
                // Set when an instance is destroyed after OnApplicationQuit; from then on, Instance
                // returns null rather than making a new object during shutdown.
                if (s_ApplicationIsQuitting)
                {
                    GDbg.DebugLogWarning("[Singleton] Instance '" + typeof(T) +
                                         "' already destroyed on application quit." +
                                         " Won't create again - returning null.");
                    return default(T);
                }

                lock (s_Lock)
                {
                    if (s_Instance == null)
                    {
                        // With several instances in the scene, the first one found is kept and the
                        // error is logged.
                        var instances = FindObjectsOfType(typeof(T));
                        if ( instances.Length > 0)
                        {
                            s_Instance = (T) instances[0];
                            if (instances.Length > 1)
                            {
                                Debug.LogError("[Singleton] Something went really wrong " +
                                               " - there should never be more than 1 singleton!" +
                                               " Reopening the scene might fix it. " +
                                               " First instance was " + s_Instance.name);
                                return s_Instance;
                            }

                        }

                        if (s_Instance == null)
                        {
                            // Only an instance created here is marked DontDestroyOnLoad; one found
                            // in the scene is not.
                            GameObject singleton = new GameObject();
                            s_Instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T).ToString();

                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return s_Instance;
                }
            }
        }

        /// <summary>
        /// Checks the cached field only; it never searches the scene or creates an instance.
        /// </summary>
        public static bool HasInstance
        {
            get
            {
                return s_Instance != null;
            }
        }

        /// <summary>
        /// Overrides must call base, or destruction no longer clears the cached instance. Only a
        /// destroy once the application quits sets the quitting flag; an ordinary scene change
        /// does not.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }

            if (s_QuitStarted)
            {
                s_ApplicationIsQuitting = true;
            }
        }

        /// <summary>
        /// Overrides must call base. The instance stays available until it is destroyed, as
        /// other quit handlers may still use it.
        /// </summary>
        protected virtual void OnApplicationQuit()
        {
            s_QuitStarted = true;
        }

        public static bool isQuitting()
        {
            return s_ApplicationIsQuitting;
        }
    }
}
