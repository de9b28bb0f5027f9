/*
 * Editor-creatable asset that groups texture quality, shadow quality, a shadow toggle and a
 * post-processing preset into one selectable graphics level.
 */
using UnityEngine;

namespace BrisaRa
{
    [CreateAssetMenu(fileName = "GraphicsSettingsPreset", menuName = "Fall Guys/Graphics/GraphicsSettingsPreset")]
	public class GraphicsSettingsPreset : ScriptableObject 
	{
		public GraphicsSettings.TextureQualityLevel TextureQuality;
		public GraphicsSettings.ShadowsQualityLevel ShadowsQuality;
        public bool ShadowsEnabled;

		public PostProcessPreset PostProcessPreset;
	}
}
