/*
 * Holds a list of volume modifiers. Each one is a SurfaceModifier plus an integer ID and a setting
 * to play VFX while still, after a delay that defaults to 0.5.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    [CreateAssetMenu(fileName = "VolumeDefinitions", menuName = "Fall Guys/VolumeDefinitions", order = 3)]
    public class VolumeDefinitions : ScriptableObject
    {
        public List<VolumeModifier> VolumeModifiers;
    }

    [System.Serializable]
    public class VolumeModifier : SurfaceModifier
    {
        public int ID;

        public override int GetHashCode()
        {
            // The hash is the ID itself, so modifiers that share an ID get the same hash in
            // hash-based collections.
            return ID;
        }

        [Header("Volume specific values")]
        public bool PlayVFXWhenStill = false;
        public float PlayVFXWhenStillDelay = 0.5f;
    }
}
