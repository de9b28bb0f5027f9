/*
 * Returns the prompts for a mode, leaving out the ones listed in nonUsedActions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Contextual Prompt List", menuName = "Albenia/Scriptable Objects/Contextual Prompts/Contextual Prompt List")]
public class LevelEditorContextualPromptList : ScriptableObject
{
	[SerializeField] private List<LevelEditorContextualPrompt> _prompts;

	public List<LevelEditorPrompt> GetPrompts(List<LevelEditorPrompt> nonUsedActions, LE_PromptMode mode)
	{
		List<LevelEditorPrompt> contextualPrompts = null;
		// The first non-null entry whose PromptType matches wins, and later duplicates are
		// ignored. Its array is copied, so removals never change the asset.
		foreach (var contextprompts in _prompts)
		{
			if (!ReferenceEquals(contextprompts, null))
			{
				if (contextprompts.PromptType == mode)
				{
					contextualPrompts = new List<LevelEditorPrompt>(contextprompts.PromptList);
					break;
				}
			}
		}
		
		// If no entry matched, contextualPrompts is still null here and null is returned.
		if (contextualPrompts.IsNullOrEmpty())
		{
			return null;
		}
		
		if (!nonUsedActions.IsNullOrEmpty())
		{
			foreach (var prompt in nonUsedActions)
			{
				if (ReferenceEquals(prompt, null))
					continue;
				
				// Contains and Remove use LevelEditorPrompt.Equals, so a separate asset with the
				// same RewiredAction and PromptKey also counts. Only one matching copy is removed
				// per entry.
				if (contextualPrompts.Contains(prompt))
				{
					contextualPrompts.Remove(prompt);
				}
			}
		}

		return contextualPrompts;
	}
}
