/*
 * Finds which colour swatch of a theme an object's renderers use by scanning the swatches in list
 * order and, within each swatch, every renderer's shared materials.
 */
namespace LevelEditor.Runtime.ScriptableObjects.ColourSwitcher
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A theme's colour swatches. An object belongs to the first swatch holding one of its renderers' materials.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Colour Switcher Theme", fileName = "ColourSwitcherTheme")]
    public class LevelEditorColourSwitcherTheme : ScriptableObject
    {
        [Serializable]
        public class Swatch
        {
            public List<Material> Materials = new List<Material>();
        }

        [SerializeField]
        private List<Swatch> _swatches = new List<Swatch>();

        /// <summary>
        /// Null when no renderer wears a material of any swatch.
        /// </summary>
        public LevelEditorColourSwitcherSwatchInfo GetSwatchInfo(List<Renderer> renderers)
        {
            if (renderers == null)
            {
                return null;
            }

            // Swatch order wins over renderer order: a later swatch is never chosen while an
            // earlier one matches any renderer.
            foreach (Swatch swatch in _swatches)
            {
                foreach (Renderer renderer in renderers)
                {
                    if (renderer == null)
                    {
                        continue;
                    }

                    foreach (Material material in renderer.sharedMaterials)
                    {
                        // SwatchIndex is the matching material's position in its swatch; a
                        // renderer wearing the third material of a swatch gives index 2.
                        int index = material == null ? -1 : swatch.Materials.IndexOf(material);
                        if (index >= 0)
                        {
                            // Materials is a new list, so changing the returned list leaves the
                            // asset's swatch untouched.
                            return new LevelEditorColourSwitcherSwatchInfo
                            {
                                Materials = new List<Material>(swatch.Materials),
                                SwatchIndex = index,
                            };
                        }
                    }
                }
            }

            return null;
        }
    }
}
