namespace Albenia.Framework.ScriptableObjects.Variable
{
    using UnityEngine;

    /// <summary>
    /// Asset holding one shared value. The value set in the asset is where each run starts;
    /// RuntimeValue is what the run reads and writes, so the asset itself is never changed.
    /// </summary>
    public abstract class ScriptableObjectVariable<T> : ScriptableObject
    {
        [SerializeField] private T _initialValue;

        /// <summary>
        /// A field, so callers can also hand it out by reference; it starts as the asset's value each time the
        /// asset is enabled.
        /// </summary>
        public T RuntimeValue;

        protected virtual void OnEnable()
        {
            RuntimeValue = _initialValue;
        }
    }
}
