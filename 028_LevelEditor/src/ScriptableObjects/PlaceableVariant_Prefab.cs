/*
 * Default variant holding one serialized prefab, with its name and description taken from the
 * owner. SetOwner also points the prefab's LevelEditorPlaceableObject back at this variant.
 */
using FG.Common;
using UnityEngine;
namespace ScriptableObjects
{
    [Variant("Default")]
    public class PlaceableVariant_Prefab : PlaceableVariant_Base
    {
        [SerializeField] private GameObject prefab;

        public override GameObject Prefab => prefab;

        public override string GetName()
        {
            return Owner.ObjectName;
        }

        public override string GetDescription()
        {
            return Owner.ObjectDescription;
        }

        public override void SetOwner(PlaceableObjectData placeableObjectData)
        {
            base.SetOwner(placeableObjectData);
            if (Prefab != null)
            {
                if (Prefab.TryGetComponent(out LevelEditorPlaceableObject levelEditorPlaceableObject))
                {
                    // Nothing is linked when the prefab has no LevelEditorPlaceableObject
                    // component.
                    levelEditorPlaceableObject.ObjectData = this;
                }
            }
        }
    }
}
