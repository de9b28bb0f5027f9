/*
 * Base for the variant assets of a placeable object. Each variant carries a Guid that is kept
 * through a 16-byte array in the serialization callbacks, and Reset assigns a fresh one when the
 * asset is created or reset in the editor. The owner PlaceableObjectData is set by that data's
 * OnEnable. Subclasses supply the prefab, name and description.
 */
namespace ScriptableObjects
{
    using System;

    using JetBrains.Annotations;

    using UnityEngine;

    public abstract class PlaceableVariant_Base : ScriptableObject, ISerializationCallbackReceiver
    {
        [SerializeField]
        [HideInInspector]
        private byte[] serializedGuid;
        public Guid Guid = Guid.Empty;
        public abstract GameObject Prefab { get; }
        private PlaceableObjectData _owner;

        [JetBrains.Annotations.NotNull]
        public PlaceableObjectData Owner => _owner;

        public void OnBeforeSerialize()
        {
            if (Guid != Guid.Empty)
            {
                serializedGuid = Guid.ToByteArray();
            }
        }

        public void OnAfterDeserialize()
        {
            if (serializedGuid != null && serializedGuid.Length == 16)
            {
                Guid = new Guid(serializedGuid);
            }
        }

        private void Reset()
        {
            Guid = Guid.NewGuid();
        }

        public abstract string GetName();
        public abstract string GetDescription();

        public virtual void SetOwner(PlaceableObjectData placeableObjectData)
        {
            _owner = placeableObjectData;
        }
    }
}
