/*
 * Variant that wraps another PlaceableObjectData, using that data's default object as its prefab
 * and a serialized parameter name. Name and description come from the wrapped data and fall back
 * to the owner's when the wrapped data is missing or its text is empty.
 */
using FG.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;

namespace ScriptableObjects
{
    [Variant("COMPLEX")]
    public class PlaceableVariant_POD : PlaceableVariant_Base, IParameterisableVariant
    {
        [FormerlySerializedAs("POD")]
        [SerializeField]
        private PlaceableObjectData _POD;
        public PlaceableObjectData POD => _POD;
        [SerializeField] private string paramName;



        public override GameObject Prefab => POD.IsNotNull() ? POD.GetDefaultObject() : null;

        public override string GetName()
        {
            // For example, a set POD with an empty ObjectName returns Owner.ObjectName, and a
            // missing POD also returns Owner.ObjectName.
            return POD.IsNotNull() ?
                string.IsNullOrEmpty(POD.ObjectName) ?
                    Owner.ObjectName :
                        POD.ObjectName :
                        Owner.ObjectName;
        }

        public override string GetDescription()
        {
            if (POD.IsNotNull())
            {
                return string.IsNullOrEmpty(POD.ObjectDescription) ? Owner.ObjectDescription : POD.ObjectDescription;
            }
            return Owner.ObjectDescription;
        }

        public override void SetOwner(PlaceableObjectData placeableObjectData)
        {
            base.SetOwner(placeableObjectData);
            // Passes this variant's owner down into the wrapped data as well.
            POD.SetOwner(Owner);
        }

        public string GetParameterName()
        {
            return paramName;
        }

        public List<T> GetVariants<T>() where T : PlaceableVariant_Base
        {
            // Variant lookup is delegated entirely to the wrapped data.
            return POD.GetVariants<T>();
        }
    }
}
