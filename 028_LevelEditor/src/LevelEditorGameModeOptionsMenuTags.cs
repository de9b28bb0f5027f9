/*
 * Filters a serialized list of option-set types down to those a game mode has parser data for,
 * then builds tile tag data for each type, keeping the asset's order.
 */
using System.Collections.Generic;
using Albenia.LevelEditor.Runtime;
using LevelOptionsDataParsers;
using UnityEngine;

/// <summary>
/// The rulebook options shown as tags for a level, in order; a game mode only gets the tags whose option it has.
/// </summary>
[CreateAssetMenu(fileName = "Game Mode Options Menu Tags", menuName = "Albenia/Scriptable Objects/Game Mode Options Menu Tags")]
public class LevelEditorGameModeOptionsMenuTags : ScriptableObject
{
	[SerializeField]
	private LevelEditorOptionsDataParserGatherer.OptionSetParserType[] _tagTypes = System.Array.Empty<LevelEditorOptionsDataParserGatherer.OptionSetParserType>();

	public LevelEditorOptionsDataParserGatherer.OptionSetParserType[] GetTileTagTypes(GameModeData gameModeData)
	{
		List<LevelEditorOptionsDataParserGatherer.OptionSetParserType> types = new List<LevelEditorOptionsDataParserGatherer.OptionSetParserType>();
		// A null game mode gives an empty array, never null, so callers can loop without checks.
		if (gameModeData == null)
		{
			return types.ToArray();
		}

		foreach (LevelEditorOptionsDataParserGatherer.OptionSetParserType type in _tagTypes)
		{
			// A type listed twice in the asset passes twice and yields two tags.
			if (gameModeData.HasParserData(type))
			{
				types.Add(type);
			}
		}
		return types.ToArray();
	}

	public LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] GetTileTagsData(GameModeData gameModeData)
	{
		LevelEditorOptionsDataParserGatherer.OptionSetParserType[] types = GetTileTagTypes(gameModeData);
		var tags = new LevelEditor_LevelBrowserTileTagViewModel.TileTagData[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			// One tag is built per filtered type, in the same order, and each is refreshed from
			// the parsers straight after it is created.
			tags[i] = new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(types[i], string.Empty);
			tags[i].UpdateDataFromParsers();
		}
		return tags;
	}
}
