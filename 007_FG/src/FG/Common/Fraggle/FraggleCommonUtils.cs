/*
 * Static helpers for the level editor. One sizes the editor bounds object to the map and scales
 * its per-face texture tiling to match. The other turns a level's config dictionary into display
 * tags. The shader property ids for the tiling values are cached once in static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common.ExtensionMethods;
using FG.Common.Utils;
using MIVAREX.Utility;

namespace FG.Common.Fraggle
{
public class FraggleCommonUtils : Singleton<FraggleCommonUtils>
{
	/// <summary>
	/// Each value is both a material slot index on the bounds renderer and the tiling case applied
	/// to that slot. Max is the slot count, not a slot.
	/// </summary>
	public enum EditorBoundsMaterialIndex
	{
		FloorAndCeiling,
		WallsYX,
		WallsYZ,
		Max
	}

	private const float CubeSize = 2000f;

	/// <summary>
	/// The scale is mapSize divided by 2000 on each axis, so a map 400 wide gives an x scale of
	/// 0.2. The object's y position is fixed at -75. If the renderer is null, only the transform is
	/// changed.
	/// </summary>
	public static void SetupMapBoundsAndVisuals(GameObject editorBoundsPrefab, MeshRenderer editorBoundsMeshRenderer, MaterialPropertyBlock editorBoundsMaterialPropertyBlock, Vector3 mapSize)
	{
		if (!(editorBoundsPrefab == null))
		{
			Vector3 scale = new Vector3(mapSize.x / CubeSize, mapSize.y / CubeSize, mapSize.z / CubeSize);
			editorBoundsPrefab.transform.localScale = scale;
			Vector3 localPosition = editorBoundsPrefab.transform.localPosition;
			localPosition = new Vector3(localPosition.x, -75f, localPosition.z);
			editorBoundsPrefab.transform.localPosition = localPosition;
			if (!(editorBoundsMeshRenderer != null))
			{
				return;
			}
			Material[] sharedMaterials = editorBoundsMeshRenderer.sharedMaterials;
			// Only the first three material slots get tiling, and fewer if the renderer has fewer
			// materials.
			int tiledSlotCount = Mathf.Min(sharedMaterials.Length, (int)EditorBoundsMaterialIndex.Max);
			for (int i = 0; i < tiledSlotCount; i++)
			{
				// Loads the slot's current property block into the shared block before overwriting
				// the two tiling values, then writes it back to the same slot.
				editorBoundsMeshRenderer.GetPropertyBlock(editorBoundsMaterialPropertyBlock, i);
				Material material = sharedMaterials[i];
				switch (i)
				{
					case (int)EditorBoundsMaterialIndex.FloorAndCeiling:
						// Multiplies each face's base tiling by the scale along the axes that face
						// spans. For example, floor AlbedoU 1 with scale.x 0.2 gives 0.2, so the
						// texture repeat follows the face size.
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoU, material.GetFloat(AlbedoU) * scale.x);
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoV, material.GetFloat(AlbedoV) * scale.z);
						break;
					case (int)EditorBoundsMaterialIndex.WallsYX:
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoU, material.GetFloat(AlbedoU) * scale.y);
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoV, material.GetFloat(AlbedoV) * scale.x);
						break;
					case (int)EditorBoundsMaterialIndex.WallsYZ:
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoU, material.GetFloat(AlbedoU) * scale.y);
						editorBoundsMaterialPropertyBlock.SetFloat(AlbedoV, material.GetFloat(AlbedoV) * scale.z);
						break;
				}
				editorBoundsMeshRenderer.SetPropertyBlock(editorBoundsMaterialPropertyBlock, i);
			}
		}
	}

	// Convert time limit seconds to minutes for tag, and qualification percentage to use with % symbol 
	public static List<string> GetConfigTags(LevelInfoDto levelInfoDto)
	{
		var levelConfig = new List<string>();

		if (levelInfoDto.Config != null && levelInfoDto.Config.Keys.Count > 0)
		{
			foreach (KeyValuePair<string, object> config in levelInfoDto.Config)
			{
				if (config.Value != null)
				{
					if (config.Key == "time_limit_seconds")
					{
						// System.Convert throws if the value cannot become a float. The minute
						// value is rounded up, so 1.5 minutes becomes the tag "2".
						var minutesWithExtraSeconds = Mathf.CeilToInt(Rennelor.Tools.Utils.UIUtils.ConvertSecondsToMinutes(System.Convert.ToSingle(config.Value)));
						levelConfig.Add(minutesWithExtraSeconds.ToString());
					}
					else if (config.Key == "qualification_percentage")
					{
						// Adds the value's text with a percent sign appended, for example 50
						// becomes "50%".
						levelConfig.Add(config.Value?.ToString() + "%");
					}
				}
			}
		}

		return levelConfig;
	}

	private static readonly int AlbedoU = Shader.PropertyToID("_AlbedoU");
	private static readonly int AlbedoV = Shader.PropertyToID("_AlbedoV");
}
}
