/*
 * View model that copies the celebration preview's loading state into a bindable flag and opens a
 * fullscreen preview popup on request. The Awake subscription ends by itself when this object is
 * destroyed.
 */
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using System;
using UniRx;
using UnityEngine;

namespace BrisaRa
{
	/// <summary>
	/// View model for celebrations current equipped component.
	/// </summary>
	public class GenericCelebrationPreviewViewModel : ViewModel
    {
		[SerializeField] private bool _celebrationLoading;
		[SerializeField] private RenderTexture _previewTexture;
		[SerializeField] private RenderTexture _previewTextureSwitch;
		[SerializeField] private RenderTexture _previewTextureMobile;

		public bool CelebrationLoading
        {
            get => _celebrationLoading;
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                _celebrationLoading = value;
                RaisePropertyChanged();
            }
        }

        public RenderTexture PreviewTexture => _previewTexture;

		private void Awake()
		{
            // TakeUntilDestroy completes the stream when this component is destroyed, so no manual
            // unsubscribe is needed.
            CelebrationPreview.LoadingObservable
                .TakeUntilDestroy(this)
                .Subscribe(x => CelebrationLoading = x);
		}

		#region Callbacks
		public void ShowFullScreenPopup()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
			// Opens the popup on the popup stack with a scrim, a fade transition and the menu
			// input map, leaving its animation unmuted.
			UIManager.Instance.ShowScreen<CelebrationPreviewFullscreenPopupViewModel>(new ScreenMetaData
			{
				ScreenStack = ScreenStackType.Popup,
				RewiredMap = RewiredConsts.Category.Menu,
				UseScrim = true,
				Transition = ScreenTransitionType.FadeInAndOut,
				Data = new CelebrationPreviewFullscreenPopupData
				{
					MuteAnimation = false
				}
			});
		}
		#endregion Callbacks
	}
}
