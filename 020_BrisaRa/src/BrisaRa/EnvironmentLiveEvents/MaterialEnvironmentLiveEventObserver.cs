/*
 * Swaps one material slot on a mesh renderer when a live event phase is enabled; the observer
 * enables the phase named by each update key.
 */
using System;
using UnityEngine;

namespace BrisaRa.EnvironmentLiveEvents
{
    [Serializable]
    public class MaterialEnvironmentLiveEventPhase : EnvironmentLiveEventPhase
    {
        [SerializeField] private MeshRenderer _meshRenderer;
        public int _materialIndex = 0;
        public Material _material = null;

        public MeshRenderer MeshRenderer => _meshRenderer;
        public int MaterialIndex => _materialIndex;
        public Material Material => _material;

        public override void EnablePhase()
        {
            // sharedMaterials returns a copy of the array, so the changed copy must be assigned
            // back, and MaterialIndex must be within its bounds. Disabling the phase does not
            // restore the old material.
            Material[] materials = MeshRenderer.sharedMaterials;
            materials[MaterialIndex] = Material;
            MeshRenderer.sharedMaterials = materials;
        }

        public override void DisablePhase()
        {
        }
    }

    [Serializable]
    public class MaterialEnvironmentLiveEventObserver : EnvironmentLiveEventObserver<MaterialEnvironmentLiveEventPhase>
    {
        protected override void UpdateEventPhase(string phaseKey)
        {
            EnablePhase(phaseKey);
        }
    }
}
