using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Base behaviour of the game's components: logging filtered by the component's own log level.
    /// </summary>
    public class MIVAREXMonoBehaviour : MonoBehaviour
    {
        public enum LogLevel
        {
            Debug,
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// Messages below this level are dropped.
        /// </summary>
        public LogLevel logLevel = LogLevel.Warning;

        private Transform _cachedTransform;
        private GameObject _cachedGameObject;

        /// <summary>
        /// The component's transform and game object, looked up once.
        /// </summary>
        public Transform CachedTransform => _cachedTransform ??= transform;
        public GameObject CachedGameObject => _cachedGameObject ??= gameObject;

        public void LogDebug(string message)
        {
            if (logLevel <= LogLevel.Debug)
            {
                Debug.Log(message, this);
            }
        }

        public void LogInfo(string message)
        {
            if (logLevel <= LogLevel.Info)
            {
                Debug.Log(message, this);
            }
        }

        public void LogWarning(string message)
        {
            if (logLevel <= LogLevel.Warning)
            {
                Debug.LogWarning(message, this);
            }
        }

        public void LogError(string message)
        {
            Debug.LogError(message, this);
        }

        public void Log(string message)
        {
            Debug.Log(message, this);
        }

        public void LogFormat(string format, params object[] args)
        {
            Debug.LogFormat(this, format, args);
        }
    }
}
