/*
 * Prefab variant tagged "Type" with its own display name and parameter name; an empty name falls
 * back to the owner's object name.
 */
using System;
using FG.Common;
using UnityEngine;
using UnityEngine.Serialization;
namespace ScriptableObjects
{
    [Variant("Type")]
    public class PlaceableVariant_Type : PlaceableVariant_Prefab, IParameterisableVariant
    {
        /// <summary>
        /// Loads values saved under the old key "name".
        /// </summary>
        [FormerlySerializedAs("name")] [SerializeField] private string objectName;
        public string ObjectName => objectName;
        [SerializeField] private string paramName;

        public override string GetName()
        {
            return string.IsNullOrEmpty(objectName) ? Owner.ObjectName : objectName;
        }

        public string GetParameterName()
        {
            return paramName;
        }
    }
}
