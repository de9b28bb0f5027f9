/*
 * Touch options screen that adds only a serialized player profile and input handler to
 * OptionsViewModel.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
	public class TouchOptionsViewModel : OptionsViewModel
	{
		[SerializeField]
		[DefaultToFirstInstance(typeof(PlayerProfile))]
		private PlayerProfile _playerProfile;
		[SerializeField]
		private SettingsInputHandler _screenInputHandler;
	}
}
