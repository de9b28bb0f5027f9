/*
 * Defines a group range asset: Range lists the group names, and the Editor*Name fields hold the
 * labels the editor shows for the range. The three lookup methods map known English names to
 * localisation IDs, ignoring case, and return any other text unchanged. GetGroupNames runs each
 * name through GetGroupName and then resolves the resulting ID through _localisedStrings, so
 * callers receive translated text.
 */
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;

[CreateAssetMenu(fileName = "CompoundObject Group Range", menuName = "Albenia/Scriptable Objects/Compound Object Group Range")]
public class CompoundObjectGroupRange : ScriptableObject
{
	public const string OBSTACLE_PARAM_NAME = "Obstacle";
	public const string OBSTACLE_NUM_PARAM_NAME = "Number of Obstacles";
	public const string DEFAULT_EMPTY_PARAM_NAME = "None";

	[SerializeField]
	private LocalisedStrings _localisedStrings;

	public string[] Range;

	public string GetLocalisedEditorParameterName(string text)
	{
		switch (text.ToLower())
		{
			case "obstacle":
				return "wle_param_68";
			case "layout":
				return "wle_param_61";
			case "rings":
				return "wle_param_67";
			case "doors":
				return "wle_doors";
			default:
				return text;
		}
	}

	public string GetLocalisedEditorNumberName(string text)
	{
		switch (text.ToLower())
		{
			case "number of obstacles":
				return "wle_param_69";
			case "number of doors":
				return "wle_param_62";
			case "number of platforms":
				return "wle_num_platforms";
			default:
				return text;
		}
	}

	/// <summary>
	/// The defaults come from the constants above, which the two localised-name lookups recognise.
	/// </summary>
	public string EditorParameterName = OBSTACLE_PARAM_NAME;
	public string EditorNumberName = OBSTACLE_NUM_PARAM_NAME;
	public string EditorEmptyName = DEFAULT_EMPTY_PARAM_NAME;

	public bool IsNumbered = true;
	public bool ShowEmptyName = true;

	public int Length => Range.Length;

	public string[] GetGroupNames()
	{
		string[] outArray = new string[Length];

		for (int i = 0; i < Length; i++)
		{
			outArray[i] = _localisedStrings.GetString(GetGroupName(i));
		}

		return outArray;
	}

	/// <summary>
	/// With localize on, the result is an ID from GetEditorNameID, not translated text. When Range
	/// is null or the index is past its end, this logs an error and returns null.
	/// </summary>
	public string GetGroupName(int index, bool localize = true)
	{
		if (Range == null || index >= Range.Length)
        {
			GDbg.DebugLogError($"[GetGroupName] Invalid index {index} for group range "+ this);
			return null;
        }

        return localize ? GetEditorNameID(Range[index]) : Range[index];
	}

	public string GetEditorNameID(string text)
	{
		switch (text.ToLower())
		{
			case "small":
				return "wle_param_04";
			case "large":
				return "wle_param_06";
			case "double":
				return "wle_param_19";
			case "doors":
				return "wle_doors";
			case "fan":
				return "wle_param_71";
			case "wrecking ball":
				return "wle_wreckingballs";
			case "spinning club":
				return "wle_spinningclubs";
			case "rotating logs":
				return "wle_rotatinglogs";
			case "swinging axes":
				return "wle_param_70";
			case "punch blocks":
				return "wle_punchingblocks";
			case "flippers":
				return "wle_flippers";
			case "punch":
				return "wle_item_053";
			case "punch floor":
				return "wle_item_054";
			case "flipper":
				return "wle_item_025";
			default:
				return text;
		}
	}

	/// <summary>
	/// Matches exactly through CompareTo, so unlike the lookup switches it is case-sensitive;
	/// returns -1 when no name matches. The returned index is the group bit that
	/// CompoundObjectGrouping tests.
	/// </summary>
	public int IndexForName(string name)
	{
		for (int i = 0; i < Range.Length; i++)
		{
			if (name.CompareTo(Range[i]) == 0)
			{
				return i;
			}
		}

		return -1;
	}
}
