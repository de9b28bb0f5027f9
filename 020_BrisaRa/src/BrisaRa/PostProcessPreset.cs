/*
 * Editor-creatable asset listing which post-processing effects are on and at what level.
 * GraphicsSettingsPreset refers to one of these presets.
 */
using UnityEngine;

namespace BrisaRa
{
    [CreateAssetMenu(fileName = "PostProcessPreset", menuName = "Fall Guys/Graphics/PostprocessPreset")]
    public class PostProcessPreset : ScriptableObject
    {
        public bool Bloom;
        public bool DepthOfField;
        public GraphicsSettings.AmbientOcclusionLevels AmbientOcclusion;
        public GraphicsSettings.AntialiasingLevels Antialiasing;
        public bool AnisotropicFiltering;
        public GraphicsSettings.ScreenSpaceReflectionsLevels ScreenSpaceReflections;
    }
}
