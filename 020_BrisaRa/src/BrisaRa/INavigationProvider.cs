/*
 * Contract exposing a toggle group plus navigation into, or cancellation of, menus.
 */
using UnityEngine.UI;

namespace BrisaRa
{
	public interface INavigationProvider
	{
		ToggleGroup ToggleGroup { get; }

		void NavigateToInGameMenu();

		void CancelNavigation();
	}
}
