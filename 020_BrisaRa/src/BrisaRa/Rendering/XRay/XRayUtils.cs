/*
 * Adds x-ray markers to a character's skinned meshes, and switches the markers under an object on
 * or off. Switching a marker registers or deregisters it with the tracker through its enable
 * hooks.
 */
using UnityEngine;

namespace BrisaRa.Rendering.XRay
{
    public static class XRayUtils
    {
        public static void SetupCharacter(SkinnedMeshRenderer[] skinnedMeshRenderers)
        {
            if (skinnedMeshRenderers != null)
            {
                for (int i = 0; i < skinnedMeshRenderers.Length; i++)
                {
                    // Meshes that already carry a marker are skipped, so a repeated call adds no
                    // duplicates.
                    if (!skinnedMeshRenderers[i].gameObject.TryGetComponent<XRayMeshRenderer>(out var _))
                    {
                        skinnedMeshRenderers[i].gameObject.AddComponent<XRayMeshRenderer>();
                    }
                }
            }
        }

        public static void EnableXRayMeshRenderer<T>(T monoBehaviour, bool isEnabled) where T : MonoBehaviour
        {
            // The search includes the object itself and its children.
            var renderers = monoBehaviour.GetComponentsInChildren<XRayMeshRenderer>();

            if (renderers != null)
            {
                foreach (var renderer in renderers)
                {
                    renderer.enabled = isEnabled;
                }
            }
        }
    }
}
