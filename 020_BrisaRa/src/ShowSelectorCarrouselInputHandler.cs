using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FG.Common.UI;

/// <summary>
/// Simple carrousel that ignores input while a modal is showing. It moves only when the current
/// EventSystem selection is one of its own options.
/// </summary>
public class ShowSelectorCarrouselInputHandler : SimpleCarrouselInputHandler
{
	/// <summary>
	/// Navigate to the previous item.
	/// </summary>
	public override void NavigatePrevious()
	{
		if(CameraTransitionSwitchableView.isDisplayingModal)
			return;
		
		// The base would move from its stored index even with no matching selection; requiring a
		// match here blocks that.
		if (UpdateSelectedOption() && _menuOptions != null && _menuOptions.Length > 0)
		{
			base.NavigatePrevious();
		}
	}

	/// <summary>
	/// Navigate to the next item.
	/// </summary>
	public override void NavigateNext()
	{
		if(CameraTransitionSwitchableView.isDisplayingModal)
			return;
		
		if (UpdateSelectedOption() && _menuOptions != null && _menuOptions.Length > 0)
		{
			base.NavigateNext();
		}
	}
}
