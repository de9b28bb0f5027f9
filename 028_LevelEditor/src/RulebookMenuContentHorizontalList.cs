/*
 * A horizontal-list row driven by an option set; LocaliseValue is off by default and is exposed
 * for the row's displayed values.
 */
using MIVAREX.Utility;
using UnityEngine;

using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;

[CreateAssetMenu(fileName = "RulebookMenu_HorizontalList", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Horizontal List")]
public class RulebookMenuContentHorizontalList : RulebookMenuContentWithOptionSet
{
	public bool LocaliseValue => _localiseValue;

	[SerializeField]
	private bool _localiseValue = false;

	public RulebookMenuContentHorizontalList() : base( RulebookNodeType.HorizontalList ) { }
}
