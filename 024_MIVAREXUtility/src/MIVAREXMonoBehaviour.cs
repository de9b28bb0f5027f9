using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Base behaviour of the game's components: logging filtered by the component's own log level.
    /// </summary>
    public partial class MIVAREXMonoBehaviour : MonoBehaviour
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

        private List<Coroutine> _actionInvokes;

        /// <summary>
        /// Runs the action once after the delay in seconds, on this behaviour's coroutines.
        /// </summary>
        public void Invoke(Action action, float delay) => TrackInvoke(InvokeAfter(action, delay, -1f));

        /// <summary>
        /// Runs the action after the delay, then again every repeatRate seconds until CancelInvoke.
        /// </summary>
        public void InvokeRepeating(Action action, float delay, float repeatRate) => TrackInvoke(InvokeAfter(action, delay, repeatRate));

        /// <summary>
        /// Cancels the engine's named invokes and the actions started above.
        /// </summary>
        public new void CancelInvoke()
        {
            base.CancelInvoke();
            if (_actionInvokes == null)
            {
                return;
            }

            foreach (Coroutine invoke in _actionInvokes)
            {
                StopCoroutine(invoke);
            }

            _actionInvokes.Clear();
        }

        private void TrackInvoke(IEnumerator routine) => (_actionInvokes ??= new List<Coroutine>()).Add(StartCoroutine(routine));

        private static IEnumerator InvokeAfter(Action action, float delay, float repeatRate)
        {
            yield return new WaitForSeconds(delay);
            action();
            while (repeatRate >= 0f)
            {
                yield return new WaitForSeconds(repeatRate);
                action();
            }
        }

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
