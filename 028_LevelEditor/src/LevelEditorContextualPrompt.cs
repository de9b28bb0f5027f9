/*
 * Pairs one LE_PromptMode with the prompts shown for it. The array defaults to empty, so
 * PromptList on a new asset is not null.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Contextual Prompt", menuName = "Albenia/Scriptable Objects/Contextual Prompts/Contextual Prompt")]
public class LevelEditorContextualPrompt : ScriptableObject
{
	[SerializeField] private LE_PromptMode _promptType;
	public LE_PromptMode PromptType { get => _promptType; }

	[SerializeField] private LevelEditorPrompt[] _promptList = Array.Empty<LevelEditorPrompt>();
	public LevelEditorPrompt[] PromptList { get => _promptList; }
}
