/*
 * A slider row driven by an option set; the protected constructor lets subclasses keep slider data
 * under a different node type, as SliderWithEvents does.
 */
using MIVAREX.Utility;
using UnityEngine;

using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;

[CreateAssetMenu(fileName = "RulebookMenu_Slider", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Slider")]
public class RulebookMenuContentSlider : RulebookMenuContentWithOptionSet
{
	public RulebookMenuContentSlider() 									: base( RulebookNodeType.Slider							) { }
	protected RulebookMenuContentSlider(RulebookNodeType overrideType) 	: base( overrideType									) { }
}
