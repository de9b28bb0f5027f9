/*
 * The base for rows bound to an option set parser type; the collection binding drops a row when
 * that option set's parsed data reports it unavailable. LinkedOptionSet defaults to None.
 */
using LevelOptionsDataParsers;

using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;

using UnityEngine;

public abstract class RulebookMenuContentWithOptionSet : RulebookMenuContentBase
{
	[SerializeField]
	protected OptionSetParserType optionSet;
	[SerializeField]
	protected OptionSetParserType linkedOptionSetType = OptionSetParserType.None;

	public OptionSetParserType OptionSet => optionSet;

	public OptionSetParserType LinkedOptionSet => linkedOptionSetType;

	protected RulebookMenuContentWithOptionSet(RulebookNodeType type) : base(type) { }
}
