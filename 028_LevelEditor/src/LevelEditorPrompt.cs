/*
 * Asset describing one level editor input prompt: its id and text key, the Rewired action and
 * category, and its behaviour flags. It also holds per-platform sprites.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelEditor Prompt", menuName = "Albenia/Scriptable Objects/Contextual Prompts/LevelEditor Prompt")]
public class LevelEditorPrompt : ScriptableObject
{
	[SerializeField] public ContextualPromptID PromptID;
	[SerializeField] public string PromptKey;
	/// <summary>
	/// Rewired's ActionIdProperty shows these ints in the inspector as choices from the generated
	/// RewiredConsts lists.
	/// </summary>
	[Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
	[SerializeField] public int RewiredAction = 11;
	[Rewired.ActionIdProperty(typeof(RewiredConsts.Category))]
	[SerializeField] public int RewiredCategory = 0;
	[SerializeField] public bool IsHold = false;
	[SerializeField] public bool CanDeactivate = false;
	[SerializeField] public bool Mappable = true;
	[SerializeField] public Sprite NonMappablePCSprite = null;
	[SerializeField] public Sprite NonMappableControlSpriteXbox = null;
	[SerializeField] public Sprite NonMappableControlSpritePS = null;
	[SerializeField] public Sprite NonMappableControlSpriteSwitch = null;

	public override bool Equals(object obj)
	{
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}

		var lep = (LevelEditorPrompt)obj;

		// Two prompts are equal when they are the same runtime type and share RewiredAction and
		// PromptKey; object identity is not compared.
		return RewiredAction == lep.RewiredAction &&
		       PromptKey.Equals(lep.PromptKey);
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
