/*
 * Abstract placeable variant whose subclasses supply the prefab, name and description; SetOwner
 * records the owning data that subclasses fall back on.
 */
using UnityEngine;
using Albenia.Framework;
namespace ScriptableObjects
{
    [System.Serializable]
    public abstract class PlaceableVariant_Base
    {
        protected PlaceableObjectData Owner { get; private set; }

        public abstract GameObject Prefab { get; }
        public virtual T GetPrefab<T>() where T : Component
        {
            // Returns null when no prefab is set.
            return Prefab.IsNotNull() ? Prefab.GetComponent<T>() : null;
        }

        public abstract string GetName();
        public abstract string GetDescription();

        public virtual void SetOwner(PlaceableObjectData placeableObjectData)
        {
            Owner = placeableObjectData;
        }
    }
}
