/*
 * Prefab variant tagged "Size" that also stores an ObjectSize value.
 */
using FG.Common;
using UnityEngine;
using static ScriptableObjects.PlaceableObjectData;

namespace ScriptableObjects
{
    [Variant("Size")]
    public class PlaceableVariant_Size : PlaceableVariant_Prefab
    {
        [SerializeField] private ObjectSize size;

        public ObjectSize Size => size;
    }
}
