/*
 * Recolours a placeable object's renderers by replacing any material that belongs to its colour
 * swatch with the swatch entry at a given index; index -1 restores the original materials.
 * Original material arrays live in a static dictionary keyed by renderer and shared by every
 * instance. An entry is filled the first time a renderer is changed and cleared only by
 * ClearCaches, and entries for renderers that now read as null are pruned on each apply.
 */
using System.Collections.Generic;
using LevelEditor.Runtime.ScriptableObjects.ColourSwitcher;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorColourSwapObject : MonoBehaviour, IParameterColourSwapResponder, ILevelEditorOnlyComponent
{
    private LevelEditorPlaceableObject _placeableObject;
    /// <summary>
    /// Holds the materials each renderer had before its first swap; later swaps never refresh an
    /// entry.
    /// </summary>
    private static readonly Dictionary<Renderer, Material[]> originalMaterialsForRenderer = new Dictionary<Renderer, Material[]>(64);

    private void Awake()
    {
        if (!TryGetComponent(out _placeableObject))
        {
            GDbg.DebugLogError("LevelEditorColourSwapObject.Awake - failed to find suitable _placeableObject", this);
        }
    }

    private void OnDestroy()
    {
        _placeableObject = null;
    }

    public void SetColourSwapIndex(int index)
    {
        // The swatch info comes from the parameters manager for this object.
        ApplyColourSwatch(
            _placeableObject.Renderers,
            LevelEditorParametersManager.Instance.GetColourSwatchInfo(_placeableObject),
            index
        );
    }

    public static void ApplyColourSwatch(IList<Renderer> renderers, LevelEditorColourSwitcherSwatchInfo swatchInfo, int index)
    {
        if (renderers.IsNotNull() && swatchInfo.IsNotNull())
        {
            // Any index below -1 restores the originals and any index past the end uses the last
            // material. An empty swatch list clamps every index to -1, so only the restore path
            // runs.
            index = Mathf.Clamp(index, -1, swatchInfo.Materials.Count - 1);
            
            RemoveInvalidEntries();
            
            // Restoring keeps the cached entry, so the same originals are reused after later
            // swaps.
            if (index == -1)
            {
                for (int i = 0, c = renderers.Count; i < c; i++)
                {
                    Renderer renderer = renderers[i];
                    if (renderer.IsNotNull() && originalMaterialsForRenderer.TryGetValue(renderer, out Material[] originalMaterial))
                    {
                        renderer.sharedMaterials = originalMaterial;
                    }
                }
            }
            else if (swatchInfo.Materials.Count > 0)
            {
                Material swatchMaterial = swatchInfo.Materials[index];
                
                if (swatchMaterial.IsNotNull())
                {
                    for (int i = 0, c = renderers.Count; i < c; i++)
                    {
                        Renderer renderer = renderers[i];
                        if (renderer.IsNotNull())
                        {
                            Material[] sharedMaterials = renderer.sharedMaterials;

                            // Track if we make any change
                            bool changed = false;
                            
                            for (int j = 0; j < sharedMaterials.Length; j++)
                            {
                                Material material = sharedMaterials[j];
                                if (material.IsNotNull())
                                {
                                    // if this is a swatch material (or matching custom)
                                    for (int k = 0, swatchMaterialsCount = swatchInfo.Materials.Count; k < swatchMaterialsCount; k++)
                                    {
                                        // A slot is replaced only when it holds one of the swatch
                                        // materials, and other materials stay. For example, with
                                        // swatch [A, B, C] and renderer [A, X], index 2 gives [C,
                                        // X], and a later index 0 turns C back into A.
                                        if (material == swatchInfo.Materials[k])
                                        {
                                            if (!originalMaterialsForRenderer.ContainsKey(renderer))
                                            {
                                                // Cloned before any slot is overwritten, because
                                                // this same array is modified on the next line.
                                                originalMaterialsForRenderer.Add(renderer, (Material[]) sharedMaterials.Clone());
                                            }

                                            sharedMaterials[j] = swatchMaterial;
                                            changed = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (changed)
                            {
                                renderer.sharedMaterials = sharedMaterials;
                            }
                        }
                    }
                }
            }
        }
    }

    private static void RemoveInvalidEntries()
    {
        List<Renderer> invalidRenderers = new List<Renderer>();

        foreach (var kvp in originalMaterialsForRenderer)
        {
            // Null keys are collected first and removed afterwards, because the dictionary cannot
            // change while it is being enumerated.
            if (kvp.Key.IsNull())
            {
                invalidRenderers.Add(kvp.Key);
            }
        }

        for (int i = 0, c = invalidRenderers.Count; i < c; i++)
        {
            Renderer invalidRenderer = invalidRenderers[i];
            originalMaterialsForRenderer.Remove(invalidRenderer);
        }
    }

    public static void ClearCaches()
    {
        originalMaterialsForRenderer.Clear();
    }
}
