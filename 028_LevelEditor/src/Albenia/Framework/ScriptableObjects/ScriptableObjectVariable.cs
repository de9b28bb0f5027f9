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

        private bool _runtimeValueSet;
        private T _runtimeValue;

        public T RuntimeValue
        {
            get { return _runtimeValueSet ? _runtimeValue : _initialValue; }
            set
            {
                _runtimeValue = value;
                _runtimeValueSet = true;
            }
        }

        protected virtual void OnEnable()
        {
            _runtimeValueSet = false;
            _runtimeValue = default;
        }
    }
}
