/*
 * Runs the graphics settings screen. The inherited _options list is reset or saved option by
 * option, and saving then applies and persists the player's graphics settings. CheckUnsavedChanges
 * closes the screen directly when nothing changed, or else shows a discard popup that disables the
 * screen's input handler while it is visible. A separate reload popup, when accepted, closes the
 * screen and broadcasts a loading-screen event; its callback loads pre-login content and then
 * broadcasts a game reload.
 */
using System.Collections.Generic;
using Events;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
	public class GraphicsOptionsViewModel : OptionsViewModel
	{
		[SerializeField] private GameObject _discardChangesPopup = null;
		[SerializeField] [DefaultToFirstInstance(typeof(PlayerProfile))] PlayerProfile _playerProfile;
		[SerializeField] private SettingsInputHandler _screenInputHandler = null;

		public SettingsInputHandler ScreenInputHandler => _screenInputHandler;

		private void Start()
		{
			// The fader is optional; when it is present it is initialised before the popup is
			// first toggled.
			CanvasGroupFader fader = _discardChangesPopup.GetComponent<CanvasGroupFader>();
			if(fader != null) 
            {
				fader.initialiseFader(0.0f, 0.1f, 0.0f, 1.0f);
            }
		}

		private void OnEnable() 
		{
			CatapultAnalytics.NavigationEvent.TrackEvent("settings/graphics");
		}

		private void OnDisable()
		{
			// Hiding the popup here also runs Close, so disabling the screen closes it.
			OpenDiscardChangesPopup(false);
		}

		public override void ResetToDefaults()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
			foreach (OptionViewModel option in _options)
			{
				option.ResetToDefaults();
			}
		}

		public override void SaveSettings()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.SettingsAccept, Vector3.zero);
			// Base saving runs first. Only options that report changes are saved. The profile's
			// graphics settings are then applied before they are persisted.
			base.SaveSettings();
			
			foreach (OptionViewModel option in _options)
			{
				if (option.HasOptionsChanged())
				{
					option.Save();
				}
			}
			_playerProfile.GraphicsSettings.ApplySettings();
			_playerProfile.GraphicsSettings.SaveSettings();
		}

		public void CheckUnsavedChanges()
		{
			if (HasAnySettingChanged())
			{
				OpenDiscardChangesPopup(true);
			}
			else
			{
				Close();
			}
		}

		public void OpenDiscardChangesPopup(bool open)
		{
			_discardChangesPopup.SetActive(open);
			// Screen input is off exactly while the popup is shown and comes back on when it is
			// hidden.
			_screenInputHandler.enabled = !open;
			if (!open)
			{
				Close();
			}
		}

		public void ShowReloadGamePopup()
		{
			Singleton<BrisaRa.UI.PopupManager>.Instance.Show(
				BrisaRa.UI.PopupInteractionType.Info,
				new BrisaRa.UI.ModalMessageData
				{
					Title = "apply_language_title_popup",
					Message = "apply_language_description_popup",
					ModalType = BrisaRa.UI.UIModalMessage.ModalType.MT_OK,
					Priority = BrisaRa.UI.PopupMessagePriority.ReturnToSplash,
					OnCloseButtonPressed = HandlePopupClosed
				});
		}

		private void HandlePopupClosed(bool accepted)
		{
			if (accepted)
			{
				DisconnectAndClearSession();
			}
		}

		private void DisconnectAndClearSession()
		{
			Close();

			ShowLoadingScreenEvent _showLoadingScreenEvent = new ShowLoadingScreenEvent(
				false,
				null,
				true,
				false,
				true,
				true,
				() => {
					FG.Common.CMS.CMSLoader.Instance.LoadPreLoginContent(() => {
						Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
					});
				},
				false
			);
			Broadcaster.Instance.Broadcast(_showLoadingScreenEvent);
		}

		public override void OnGainFocus()
		{
			base.OnGainFocus();
			// Select is bound to null, and Back and TouchBack share one cancel handler;
			// OnLoseFocus clears these bindings with an empty NavPromptChanged.
			Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action> {
				{ NavPrompt.Select, null },
				{ NavPrompt.Reset, _screenInputHandler.OnReset },
				{ NavPrompt.Save, SaveSettings  },
				{ NavPrompt.Back, _screenInputHandler.OnCancel },
				{ NavPrompt.TouchBack, _screenInputHandler.OnCancel }
			}));
		}

		public override void OnLoseFocus()
		{
			base.OnLoseFocus();
			Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
		}
	}
}
