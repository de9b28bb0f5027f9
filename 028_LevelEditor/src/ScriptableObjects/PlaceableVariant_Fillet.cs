/*
 * A prefab variant registered as Fillet that adds an angle in degrees and pool settings: how many
 * instances to pre-allocate and whether the pool may grow beyond that.
 */
namespace ScriptableObjects
{
    using UnityEngine;

    [Variant("Fillet")]
    public class PlaceableVariant_Fillet : PlaceableVariant_Prefab
    {
        [SerializeField]
        private float _angleDegrees;

        [Header("Fillet Pool Settings:")]

        [SerializeField]
        private int _preAllocateCount = 1;

        [SerializeField]
        private bool _autoGrow = true;

        public float AngleDegrees => _angleDegrees;

        public int PreAllocateCount => _preAllocateCount;

        public bool AutoGrow => _autoGrow;
    }
}
