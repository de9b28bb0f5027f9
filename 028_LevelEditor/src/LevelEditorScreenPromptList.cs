using FG.Common;
using FG.Common.LevelEditor;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Albenia.Framework;

/// <summary>
/// This list manages the context UI for each of the Level Editor screens.
/// Uses cached prompts for performance and builds the cache once during runtime and cached for the lifecycle of the class.
/// </summary>
[CreateAssetMenu(fileName = "Screen Prompt List", menuName = "Albenia/Scriptable Objects/Contextual Prompts/Screen Prompt List")]
public class LevelEditorScreenPromptList : ScriptableObject
{
	[SerializeField] internal List<LevelEditorScreenPrompts> _prompts;

	/// <summary>
	/// Stays null until the first call to CachePrompts; TryCachePrompts uses that null to decide
	/// whether to build.
	/// </summary>
	private Dictionary<LE_ScreenMode, Dictionary<NavPrompt, Action>> _cachedPrompts;

	public void TryCachePrompts()
	{
		if (_cachedPrompts.IsNull())
		{
			CachePrompts();
		}
	}

	internal void CachePrompts()
	{
		GDbg.DebugLog("[LevelEditorScreenPromptList].CachePrompts");

		_cachedPrompts = new Dictionary<LE_ScreenMode, Dictionary<NavPrompt, Action>>();
		
		// prompt cache is built on game load so the prompts list may have missing entries - remove missing entries and assert
		_prompts.RemoveAll((prompItem) =>
		{
			if (prompItem == null)
			{
				// Entry is missing - this is a error in editor build and show error message for the dev
				Assert.AreEqual(prompItem, null, name + " contains missing reference");
				return true;
			}
			return false;
		});
		
		// Listeners hear about the list twice, first with isEditable false before the cache is
		// built, then with true after it is done.
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorNavigationUIController.OnSendCurrentLevelEditorScreenPromptsEvent(isAlreadyBeenPopulated: false, _prompts));
		
		// Cache off static prompts for all modes to prevent runtime garbage collection
		foreach (var prompt in _prompts)
		{
			LE_ScreenMode mode = prompt.PromptType;

			Dictionary<NavPrompt, Action> navPromptsForMode = new Dictionary<NavPrompt, Action>();

			// When two entries share a mode, only the first is kept.
			if (_cachedPrompts.ContainsKey(mode))
			{
				GDbg.DebugLogError($"[{nameof(LevelEditorScreenPromptList)}] Mode: {mode} is already registered in the dictionary. Skipping registering {prompt.name}.");
			}
			else
			{
				foreach (var item in prompt.PromptList)
				{
					if (item == null)
					{
						GDbg.DebugLogError($"[{nameof(LevelEditorScreenPromptList)}] Prompt: {prompt.name} contain null values.");
					}
					else if (navPromptsForMode.ContainsKey(item.NavPrompt))
					{
						GDbg.DebugLogError($"[{nameof(LevelEditorScreenPromptList)}] NavPrompt: {item.NavPrompt} for mode: {mode} was already registered.");
					}
					else if (item.NavPrompt == NavPrompt.Back && prompt.PromptType == LE_ScreenMode.Submenu
						&& LevelEditorManager.Instance.IsNotNull() && LevelEditorManager.Instance.UI.IsNotNull())
					{
						navPromptsForMode.Add(item.NavPrompt, LevelEditorManager.Instance.UI.BackButtonCallback);
					}
					else
					{
						navPromptsForMode.Add(item.NavPrompt, null);
					}
				}
				_cachedPrompts.Add(mode, navPromptsForMode);
			}
		}
		
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorNavigationUIController.OnSendCurrentLevelEditorScreenPromptsEvent(isAlreadyBeenPopulated: true, _prompts));
	}

	public Dictionary<NavPrompt, Action> GetPrompts(LE_ScreenMode mode)
	{
		TryCachePrompts();

		// When the mode is missing, the whole cache is rebuilt once before giving up.
		if (!_cachedPrompts.TryGetValue(mode, out var navPromptsForMode))
		{
			CachePrompts();
			if (!_cachedPrompts.TryGetValue(mode, out navPromptsForMode))
			{
				GDbg.DebugLogError($"[{nameof(LevelEditorScreenPromptList)}] Failed to find prompts for mode: {mode}");
			}
		}
		// Returns null when no entry exists for the mode, even after the rebuild.
		return navPromptsForMode;
	}
}
