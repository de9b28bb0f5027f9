/*
 * Binds a view-model value to the overrideSprite of the required Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
	[RequireComponent(typeof(Image))]
	public class ImageOverrideBinding : SpecialisedBinding<Image>
	{
		protected override string MemberName
		{
			get { return "overrideSprite"; }
		}
	}
}
