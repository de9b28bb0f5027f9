/*
 * Loading-spinner screen whose ShowSpinner flag comes from optional LoadingSpinnerData and is
 * raised for bindings. While the screen has focus it switches the active input map, and it
 * restores the previous map state when focus is lost.
 */
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
	public class LoadingSpinnerScreenViewModel : ScreenViewModel
	{
		public class LoadingSpinnerData
		{
			public bool ShowSpinner = true;

			public LoadingSpinnerData(bool showSpinner = true)
			{
				ShowSpinner = showSpinner;
			}
		}
		
		public bool ShowSpinner
		{
			get => _showSpinner;
			private set
			{
				_showSpinner = value;
				RaisePropertyChanged(nameof(ShowSpinner));
			}
		}
		
		private bool _showSpinner = true;
		
		public override void SetData(object data)
		{
			base.SetData(data);
			
			// Any other data leaves the current flag unchanged.
			if (data is LoadingSpinnerData loadingSpinnerData)
			{
				ShowSpinner = loadingSpinnerData.ShowSpinner;
			}
		}

		public override void OnGainFocus()
		{
			RewiredManager.Instance.SetActiveMap(17);
			base.OnGainFocus();
		}

		public override void OnLoseFocus()
		{
			RewiredManager.Instance.RestorePreviousMapState(0);
			base.OnLoseFocus();
		}
	}
}
