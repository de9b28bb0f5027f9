using UnityEngine;

/// <summary>
/// The skyboxes a game mode offers, and the one a new level starts with.
/// </summary>
[CreateAssetMenu(fileName = "Skybox Definition List", menuName = "Albenia/Scriptable Objects/Skybox Definition List")]
public class SkyboxDefinitionList : ScriptableObject
{
	[SerializeField] private SkyboxDefinition[] _skyboxes = System.Array.Empty<SkyboxDefinition>();
	[SerializeField] private SkyboxDefinition _defaultSkybox = null;

	public LevelEditorOptionsSingleton.SkyboxSetting[] SkyboxSettings
	{
		get
		{
			var settings = new LevelEditorOptionsSingleton.SkyboxSetting[_skyboxes.Length];
			for (int i = 0; i < _skyboxes.Length; i++)
			{
				settings[i] = _skyboxes[i].Setting;
			}
			return settings;
		}
	}

	/// <summary>
	/// The default skybox, else the first one; the unset setting when the list is empty.
	/// </summary>
	public LevelEditorOptionsSingleton.SkyboxSetting DefaultSetting
	{
		get
		{
			SkyboxDefinition skybox = _defaultSkybox != null ? _defaultSkybox : (_skyboxes.Length > 0 ? _skyboxes[0] : null);
			return skybox != null ? skybox.Setting : default;
		}
	}

	/// <summary>
	/// The skybox with the id, else the default one.
	/// </summary>
	public SkyboxDefinition GetSkyboxDefinition(string skyboxId)
	{
		foreach (SkyboxDefinition skybox in _skyboxes)
		{
			if (skybox != null && skybox.SkyboxId == skyboxId)
			{
				return skybox;
			}
		}
		return _defaultSkybox != null ? _defaultSkybox : (_skyboxes.Length > 0 ? _skyboxes[0] : null);
	}

	/// <summary>
	/// The prefab of the skybox with the id (else of the default one).
	/// </summary>
	public UnityEngine.AddressableAssets.AssetReference GetSkyboxPrefab(string skyboxId)
	{
		SkyboxDefinition skybox = GetSkyboxDefinition(skyboxId);
		return skybox != null ? skybox.SkyboxPrefab : null;
	}

	public LevelEditorOptionsSingleton.SkyboxSetting GetSkyboxSetting(string skyboxId)
	{
		SkyboxDefinition skybox = GetSkyboxDefinition(skyboxId);
		return skybox != null ? skybox.Setting : default;
	}
}
