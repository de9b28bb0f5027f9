/*
 * Binds a Slider through SpecialisedBinding, naming value as the target member.
 */
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
	/// <summary>
	/// Drives Slider.value.
	/// </summary>
	public class SliderBinding : SpecialisedBinding<Slider>
	{
		protected override string MemberName
		{
			get { return "value"; }
		}
	}
}
