using UnityEngine;

/// <summary>
/// One skybox: its id, display label and prefab, and the ambience event and sound bank played under it in the editor and
/// in gameplay.
/// </summary>
[CreateAssetMenu(fileName = "Skybox Definition", menuName = "Albenia/Scriptable Objects/Skybox Definition")]
public class SkyboxDefinition : ScriptableObject
{
	[SerializeField] private string _skyboxId = string.Empty;
	[SerializeField] private string _label = string.Empty;
	[SerializeField] private string _editorAmbienceBank = string.Empty;
	[SerializeField] private string _editorAmbience = string.Empty;
	[SerializeField] private string _gameplayAmbienceBank = string.Empty;
	[SerializeField] private string _gameplayAmbience = string.Empty;
	[SerializeField] private UnityEngine.AddressableAssets.AssetReference _skyboxPrefab = null;

	public string SkyboxId => _skyboxId;
	public string Label => _label;
	public string EditorAmbienceBank => _editorAmbienceBank;
	public string EditorAmbience => _editorAmbience;
	public string GameplayAmbienceBank => _gameplayAmbienceBank;
	public string GameplayAmbience => _gameplayAmbience;
	public UnityEngine.AddressableAssets.AssetReference SkyboxPrefab => _skyboxPrefab;

	public LevelEditorOptionsSingleton.SkyboxSetting Setting => new LevelEditorOptionsSingleton.SkyboxSetting(_label, _skyboxId);
}
