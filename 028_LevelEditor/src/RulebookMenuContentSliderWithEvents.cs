/*
 * A slider row registered under the SliderWithEvents node type, so its prefab is looked up
 * separately.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenu_Slider", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/SliderWithEvents")]
public class RulebookMenuContentSliderWithEvents : RulebookMenuContentSlider
{
	public RulebookMenuContentSliderWithEvents() 										: base( RulebookNodeType.SliderWithEvents				) { }
}
