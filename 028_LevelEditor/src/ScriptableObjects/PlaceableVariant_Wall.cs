/*
 * Prefab variant for wall pieces that stores a pool amount and whether the piece is a wall or a
 * post; posts hide the length limits in the inspector.
 */
using FG.Common;
using UnityEngine;

namespace ScriptableObjects
{
    [Variant("Wall")]
    public class PlaceableVariant_Wall : PlaceableVariant_Prefab
    {
        public enum WallLength
        {
            Wall,
            Post
        };

        [SerializeField] private int _amountToPool;
        public WallLength length;
        [HideIf("length", WallLength.Post)]
        public float MinLength; // If Wall
        [HideIf("length", WallLength.Post)]
        public float MaxLength; // If Wall

        public int AmountToPool => _amountToPool;
    }
}
