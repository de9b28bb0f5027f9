using System;
using BrisaRa.UI.Core;
using UnityEngine;

/// <summary>
/// Contains a list of NavigationPrompts that can be queried using the LE_ScreenMode as the key.
/// </summary>
[CreateAssetMenu(fileName = "Screen Prompts", menuName = "Albenia/Scriptable Objects/Contextual Prompts/Screen Prompts")]
public class LevelEditorScreenPrompts : ScriptableObject
{
	/// <summary>
	/// Used as the key in LevelEditorScreenPromptList's cache; only the first asset for each mode
	/// is used there.
	/// </summary>
	[SerializeField] private LE_ScreenMode _promptType;
	public LE_ScreenMode PromptType { get => _promptType; }

	[SerializeField] private NavigationPromptData[] _promptList = Array.Empty<NavigationPromptData>();
	public NavigationPromptData[] PromptList { get => _promptList; }
}
