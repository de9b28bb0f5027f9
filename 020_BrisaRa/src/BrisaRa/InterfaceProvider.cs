/*
 * Serializable field that holds a GameObject and, through Value, fetches and caches its component
 * of type T. Before each serialization it checks whether the assigned object has changed. If the
 * new object lacks a T component, it clears the assignment and logs an error.
 */
using UnityEngine;

using SerializeField = UnityEngine.SerializeField;

namespace BrisaRa
{
    public class InterfaceProvider<T> : ISerializationCallbackReceiver
    {
        [SerializeField] private GameObject _interfaceObject;

        private GameObject _lastInterfaceObject;
        private T _interface;

        public T Value
        {
            get
            {
                if(_interfaceObject == null)
                    return default(T);

                // The cache is filled on the first read and reset only when OnValidate sees a
                // different object.
                if(_interface == null)
                    _interface = _interfaceObject.GetComponent<T>();
                return _interface;
            }
        }

        private void OnValidate()
        {
            if(_lastInterfaceObject == _interfaceObject)
                return;

            _interface = default(T);
            if(Value == null)
            {
                _interfaceObject = null;
                Debug.LogError($"Assigned gameobject does not include valid interface.");
            }

            _lastInterfaceObject = _interfaceObject;
        }

        public void OnAfterDeserialize()
        {
        }

        public void OnBeforeSerialize()
        {
            OnValidate();
        }
    }
}
