/*
 * Prefab variant registered under the "Secondary" tag, with no added behaviour.
 */
using FG.Common;
using ScriptableObjects;
using UnityEngine;
namespace ScriptableObjects
{
    [Variant("Secondary")]
    public class PlaceableVariant_SecondaryPrefab : PlaceableVariant_Prefab
    {
    }
}
