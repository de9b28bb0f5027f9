/*
 * Drives the level editor menu that leads to the create, load and discover paths. Button presses
 * go through permission, cabin-mode and party checks, then through OnNavigationButtonPressed and a
 * toggle-tween delay. Create asks the server for the player's level list and opens the editor only
 * if the list parsed and is below capacity. Load lazily spawns a level browser object. Both paths
 * hide the menus through SetMenusActive, which needs the top bar from SetData.
 * BackToLevelEditorMenu, also reached from a reload-game event, undoes this state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FG.Common;
using FG.Common.Fraggle;
using static FG.Common.PartyService;
using FG.Common.UGCNetworking;
using static FG.Common.UGCNetworking.NetworkingError;
using FG.Common.UI;
using BrisaRa;
using BrisaRa.Fraggle.Permissions;
using Events;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using MIVAREX.Utility;

public class LevelEditorMenuViewModel : FocusableViewModel
{
	/// <summary>
	/// Contract for turning typed messages into byte arrays or MemoryStream contents and back
	/// again.
	/// </summary>
	public interface IMessageSerializer
	{
		T Deserialize<T>(byte[] data);

		byte[] Serialize<T>(T message);

		T Deserialize<T>(MemoryStream stream);

		void Serialize<T>(MemoryStream stream, T message);
	}

	[SerializeField]
	[DefaultToFirstInstance(typeof(LocalisedStrings))]
	private LocalisedStrings _localisedStrings;

	[SerializeField]
	private GameObject _levelEditorUIParent;

	/// <summary>
	/// Supplied only by SetData; SetMenusActive toggles it, so SetData must run before any screen
	/// switch or return to this menu.
	/// </summary>
	private GameObject _topBar;

	private MainMenuManager _mainMenuManager;

	/// <summary>
	/// Event data kept in a field because the party popup can only take a parameterless callback,
	/// and GotoCreateScreen reads the data back from here.
	/// </summary>
	private BaseEventData _createEventData;

	private BaseEventData _loadEventData;

	[SerializeField]
	private GameObject _levelBrowserInitiatorPrefab;

	[SerializeField]
	private SimpleCarrouselInputHandler _levelEditorCarouselHandler;

	/// <summary>
	/// Created from the prefab on the first load and reused after that; OnDestroy destroys it.
	/// </summary>
	private GameObject _levelBrowserInitiator;

	private bool _createButtonActive = true;

	public bool CreateButtonActive
	{
		get
		{
			return _createButtonActive;
		}
		set
		{
			_createButtonActive = value;
			RaisePropertyChanged("CreateButtonActive");
		}
	}

	public string CreateButtonText => _localisedStrings.GetString("create");

	private bool _loadButtonActive = true;

	public bool LoadButtonActive
	{
		get
		{
			return _loadButtonActive;
		}
		set
		{
			_loadButtonActive = value;
			RaisePropertyChanged("LoadButtonActive");
		}
	}

	public string LoadButtonText => _localisedStrings.GetString("load");

	private bool _discoverButtonActive = true;

	public bool DiscoverButtonActive
	{
		get
		{
			return _discoverButtonActive;
		}
		set
		{
			_discoverButtonActive = value;
			RaisePropertyChanged("DiscoverButtonActive");
		}
	}

	public string DiscoverButtonText => _localisedStrings.GetString("discover");

	private LoadingSpinnerScreenViewModel _loadingSpinner;

	/// <summary>
	/// Registration from Awake, held so OnDestroy can deregister it once and then clear it.
	/// </summary>
	private Events.EventSystem.Handle? _onReloadGameEventHandle;

	/// <summary>
	/// The main menu manager fetched here supplies the back actions for nav prompts and the lobby
	/// character hidden by SetMenusActive.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		_mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
		_onReloadGameEventHandle = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEventHandle);
	}

	/// <summary>
	/// Raises the menu's nav prompts, with both Back and TouchBack returning to the main menu, and
	/// broadcasts three fixed costume items to the ShopMenu preview. OnDisable cancels that
	/// preview.
	/// </summary>
	private void OnEnable()
	{
		Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>(2)
		{
			{
				NavPrompt.Select,
				null
			},
			{
				NavPrompt.Confirm,
				null
			},
			{
				NavPrompt.Back,
				_mainMenuManager.SwitchToMainMenuScreen
			},
			{
				NavPrompt.TouchBack,
				_mainMenuManager.SwitchToMainMenuScreen
			}
		}));
		IItemDefinition assetWithId = CMSDatabaseSO.GetAssetWithId("costumes_lower", "bottom_worker_01");
		Broadcaster.Instance.Broadcast(new PreviewItemEvent(assetWithId).SetId(PreviewEventId.ShopMenu).SetPremium(isPremium: false));
		IItemDefinition assetWithId2 = CMSDatabaseSO.GetAssetWithId("costumes_upper", "top_worker_01");
		Broadcaster.Instance.Broadcast(new PreviewItemEvent(assetWithId2).SetId(PreviewEventId.ShopMenu).SetPremium(isPremium: false));
		IItemDefinition assetWithId3 = CMSDatabaseSO.GetAssetWithId("costumes_colour_schemes", "colour_generic_023");
		Broadcaster.Instance.Broadcast(new PreviewItemEvent(assetWithId3).SetId(PreviewEventId.ShopMenu).SetPremium(isPremium: false).SetForceShowCostume(showCostume: true));
		// A cabin-mode user with creative disabled keeps the preview, but the editor, intro-cam
		// and publish-flow flags are left as they were.
		if (CabinModeStatusHelper.IsUserInCabinMode() && !PlayerTargetSettings.CabinedCreativeEnabled)
		{
			return;
		}
		Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = false;
		Singleton<FraggleCommonManager>.Instance.IsInIntroCam = false;
		Singleton<FraggleCommonManager>.Instance.IsInPublishFlow = false;
	}

	/// <summary>
	/// These prompts drop the plain Back entry that OnEnable sets, keeping only TouchBack for
	/// returning to the main menu.
	/// </summary>
	public override void OnGainFocus()
	{
		base.OnGainFocus();
		_levelEditorCarouselHandler.SelectOption();
		Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>(2)
		{
			{
				NavPrompt.Select,
				null
			},
			{
				NavPrompt.Confirm,
				null
			},
			{
				NavPrompt.TouchBack,
				_mainMenuManager.SwitchToMainMenuScreen
			}
		}));
	}

	public override void OnLoseFocus()
	{
		base.OnLoseFocus();
		// The event is built with no prompt dictionary, unlike every other NavPromptChanged raised
		// here.
		Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
	}

	private void OnDisable()
	{
		Broadcaster.Instance.Broadcast(default(CancelPreviewItemEvent));
	}

	protected override void OnDestroy()
	{
		if (_onReloadGameEventHandle.HasValue)
		{
			Broadcaster.Instance.Deregister(_onReloadGameEventHandle);
			_onReloadGameEventHandle = null;
		}
		if (_levelBrowserInitiator != null)
		{
			UnityEngine.Object.Destroy(_levelBrowserInitiator);
			_levelBrowserInitiator = null;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Only the TopBar is kept from the screen data; its PlinthController is not read here.
	/// </summary>
	public override void SetData(object data)
	{
		base.SetData(data);
		if (!(data is LevelEditorMenuScreenData))
		{
			GDbg.DebugLogWarning("Data was not LevelEditorMenuScreenData");
		}
		LevelEditorMenuScreenData levelEditorMenuScreenData = (LevelEditorMenuScreenData)data;
		_topBar = levelEditorMenuScreenData.TopBar;
	}

	/// <summary>
	/// Cabin-mode users with creative enabled see a warning first, and the create flow continues
	/// only through that warning's callback. Users with creative disabled get a message and nothing
	/// else.
	/// </summary>
	public void ShowCreateScreen(BaseEventData eventData)
	{
		UGCPlatformPermissionsHandler.CheckPermission();
		if (CabinModeStatusHelper.IsUserInCabinMode())
		{
			if (!PlayerTargetSettings.CabinedCreativeEnabled)
			{
				CabinModeStatusHelper.ShowCabinedAccountDisabledCreativeMessage();
				return;
			}
			Action callbackAction = delegate
			{
				ShowCreateScreenLogic(eventData);
			};
			CabinModeStatusHelper.ShowCreateNewLevelWarningMessage(callbackAction);
		}
		else
		{
			ShowCreateScreenLogic(eventData);
		}
	}

	/// <summary>
	/// Party handling has three cases. With other members, a popup asks first. In a party with no
	/// others, or a native party, the player leaves at once. Outside any party, the flow goes
	/// straight on.
	/// </summary>
	private void ShowCreateScreenLogic(BaseEventData eventData)
	{
		_createEventData = eventData;
		if (ShouldShowLeavePartyPopup())
		{
			ShowLeavePartyPopup(GotoCreateScreen);
			return;
		}
		if (ShouldLeaveParty())
		{
			PartyStateManager.Instance.LeaveParty(LeaveReason.LeftLevelEditor);
		}
		GotoCreateScreen();
	}

	/// <summary>
	/// Follows the same path as create, except that cabin-mode users with creative enabled get no
	/// warning before loading.
	/// </summary>
	public void ShowLoadScreen(BaseEventData eventData)
	{
		UGCPlatformPermissionsHandler.CheckPermission();
		if (CabinModeStatusHelper.IsUserInCabinMode() && !PlayerTargetSettings.CabinedCreativeEnabled)
		{
			CabinModeStatusHelper.ShowCabinedAccountDisabledCreativeMessage();
			return;
		}
		_loadEventData = eventData;
		if (ShouldShowLeavePartyPopup())
		{
			ShowLeavePartyPopup(GotoLoadScreen);
			return;
		}
		if (ShouldLeaveParty())
		{
			PartyStateManager.Instance.LeaveParty(LeaveReason.LeftLevelEditor);
		}
		GotoLoadScreen();
	}

	/// <summary>
	/// Passes the same event data into the delayed action, but only after the navigation checks
	/// have passed.
	/// </summary>
	public void ShowDiscoverScreen(BaseEventData eventData)
	{
		if (OnNavigationButtonPressed(eventData))
		{
			ExecuteActionAfterToggleTween.DoAction(ShowDiscoverScreen, eventData);
		}
	}

	/// <summary>
	/// Both Goto methods re-check the navigation gate, because they can run later from the
	/// leave-party popup after conditions have changed.
	/// </summary>
	private void GotoCreateScreen()
	{
		if (OnNavigationButtonPressed(_createEventData))
		{
			ExecuteActionAfterToggleTween.DoAction(RequestCreateScreen, _createEventData);
		}
	}

	private void GotoLoadScreen()
	{
		if (OnNavigationButtonPressed(_loadEventData))
		{
			ExecuteActionAfterToggleTween.DoAction(ShowLoadScreen, _loadEventData);
		}
	}

	/// <summary>
	/// Gate shared by all three buttons. On success it also moves the main-menu music parameter to
	/// 2 and plays the enter sound; BackToLevelEditorMenu sets the parameter back to 1.
	/// </summary>
	private bool OnNavigationButtonPressed(BaseEventData eventData)
	{
		// Only pointer events are filtered by button: a right click returns false and does
		// nothing, while non-pointer events such as a controller submit pass this check.
		if (eventData is PointerEventData pointerEventData && !pointerEventData.IsLeftMouseButton())
		{
			return false;
		}
		if (MainMenuManager.IsSwitchableViewBeingAnimated)
		{
			// Presses are ignored while a switchable view is animating, so a second press during a
			// transition cannot start another one.
			return false;
		}
		AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 2f);
		AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserEnter, Vector3.zero);
		return true;
	}

	private static bool ShouldLeaveParty()
	{
		return PartyStateManager.Instance.IsInParty() || PartyStateManager.Instance.IsInNativeParty();
	}

	private bool ShouldShowLeavePartyPopup()
	{
		return PartyStateManager.Instance.IsInPartyWithOthers();
	}

	/// <summary>
	/// The popup's title and message are localisation keys. Choosing cancel does nothing, and
	/// choosing OK lets the party manager leave before running the given Goto method.
	/// </summary>
	private void ShowLeavePartyPopup(Action confirmLeaveParty)
	{
		Singleton<PopupManager>.Instance.Show(PopupInteractionType.Query, new ModalMessageImageData
		{
			ImageType = ModalMessageImagePopupViewModel.ImageType.LevelEditorFallGuy,
			Title = "wle_party_mode_leave_party_title",
			Message = "wle_party_mode_leave_party",
			ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
			OkButtonType = UIModalMessage.OKButtonType.Default,
			OnCloseButtonPressed = delegate(bool wasOk)
			{
				if (wasOk)
				{
					PartyStateManager.Instance.TryLeavePartyBeforeAction(confirmLeaveParty, LeaveReason.LeftLevelEditor, null);
				}
			}
		}, null);
	}

	/// <summary>
	/// The spinner is shown as a popup with a scrim. The response handler hides both before reading
	/// the result.
	/// </summary>
	private void RequestCreateScreen()
	{
		_loadingSpinner = Singleton<UIManager>.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData
		{
			ScreenStack = ScreenStackType.Popup,
			UseScrim = true
		});
		Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(this, UGCNetworkRequests.CreateLevelListRequest, OnCreateScreenResponse);
	}

	private void OnCreateScreenResponse(ResponseHandlerObject response)
	{
		Singleton<UIManager>.Instance.HideScreenImmediate(Singleton<UIManager>.Instance.GetScreen<ScrimViewModel>(ScreenStackType.Popup));
		Singleton<UIManager>.Instance.HideScreenImmediate(_loadingSpinner);
		// Cleared before parsing so that a list from an earlier request cannot pass the null check
		// below when this request fails.
		Singleton<LevelEditorOptionsSingleton>.Instance.levelsResponse = null;
		// The timeout message is the default; only the specific networking error code below swaps
		// it for a literal text shown unlocalised.
		string key = "wle_server_space_timeout_subtitle";
		BrisaRa.UI.UIModalMessage.LocaliseOption messageLocOpt = BrisaRa.UI.UIModalMessage.LocaliseOption.Localised;
		// A failed request, or a response that is not a WebResponse, leaves the list null and so
		// shows the timeout popup.
		if (response.Succeeded && response.Response is UGCNetworkAzure.WebResponse webResponse)
		{
			if (webResponse.success)
			{
				string text = webResponse.text;
				// Parses straight into the singleton's field. A parse failure is only logged here,
				// and what lands in the field then depends on DeserializeObject.
				if (!CreativeModeJSONObject<GetLevelsResponse>.DeserializeObject(text, out Singleton<LevelEditorOptionsSingleton>.Instance.levelsResponse))
				{
					GDbg.DebugLogError("unable to parse as webResponse json.\n" + text);
				}
			}
			else
			{
				GDbg.DebugLogError("unable to fetch levels, the request failed");
				if (webResponse.networkingError.HasValue && (int?)webResponse.networkingError.Value.ErrorCode == 113000000)
				{
					key = "Make sure to enable EOS and login with the auth tool";
					messageLocOpt = BrisaRa.UI.UIModalMessage.LocaliseOption.NotLocalised;
				}
			}
		}
		// A null list means no usable level data, so a single OK popup appears and the editor is
		// not opened.
		if (Singleton<LevelEditorOptionsSingleton>.Instance.levelsResponse == null)
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
			ModalMessageData data = new ModalMessageData
			{
				Title = "wle_server_space_timeout_title",
				Message = key,
				LocaliseTitle = BrisaRa.UI.UIModalMessage.LocaliseOption.Localised,
				LocaliseMessage = messageLocOpt,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OkButtonType = UIModalMessage.OKButtonType.Default,
				OkTextOverrideId = "wle_server_space_ok_button",
				Priority = PopupMessagePriority.Default,
				OnCloseButtonPressed = null,
				OnClosed = null
			};
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, data);
		}
		else if (Singleton<LevelEditorOptionsSingleton>.Instance.levelsResponse.Count >= (int)Singleton<FraggleCommonManager>.Instance.MaxLevelsCapacity)
		{
			// Reached when the list parsed and holds at least MaxLevelsCapacity levels. With a
			// capacity of 10, a count of 10 lands here, while a count of 9 falls through to
			// ShowCreateScreen.
			AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
			ModalMessageData data2 = new ModalMessageData
			{
				Title = "wle_server_space_popup_title",
				Message = "wle_server_space_popup_subtitle",
				LocaliseTitle = BrisaRa.UI.UIModalMessage.LocaliseOption.Localised,
				LocaliseMessage = BrisaRa.UI.UIModalMessage.LocaliseOption.Localised,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OkButtonType = UIModalMessage.OKButtonType.Default,
				OkTextOverrideId = "wle_server_space_ok_button",
				Priority = PopupMessagePriority.Default,
				OnCloseButtonPressed = null,
				OnClosed = null
			};
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, data2);
		}
		else
		{
			ShowCreateScreen();
		}
	}

	/// <summary>
	/// Opens the level editor screen in create mode on its Mode page after hiding the menu, then
	/// marks the player as in the editor.
	/// </summary>
	private void ShowCreateScreen()
	{
		SetMenusActive(active: false);
		Singleton<UIManager>.Instance.ShowScreen<LevelEditorScreenViewModel>(new ScreenMetaData
		{
			Transition = ScreenTransitionType.FadeInAndOut,
			Data = new LevelEditorScreenData
			{
				createLevel = true,
				screenType = LevelEditorScreenData.ScreenType.Mode
			}
		});
		Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = true;
	}

	/// <summary>
	/// Repeated loads reuse one browser object and just reactivate it.
	/// </summary>
	private void ShowLoadScreen()
	{
		SetMenusActive(active: false);
		if (_levelBrowserInitiator == null)
		{
			_levelBrowserInitiator = UnityEngine.Object.Instantiate(_levelBrowserInitiatorPrefab);
		}
		_levelBrowserInitiator.SetActive(value: true);
		Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = true;
	}

	public void ShowDiscoverScreen()
	{
	}

	/// <summary>
	/// Reverses what the create and load paths do. It restores the music parameter, shows the
	/// menus, clears the editor flag and tells the party state manager that the main menu was
	/// entered. Passing false skips resetting the nav prompts.
	/// </summary>
	public void BackToLevelEditorMenu(bool setNavPrompts = true)
	{
		AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 1f);
		SetMenusActive(active: true);
		if (setNavPrompts)
		{
			Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>(3)
			{
				{
					NavPrompt.Confirm,
					null
				},
				{
					NavPrompt.Select,
					null
				},
				{
					NavPrompt.TouchBack,
					_mainMenuManager.SwitchToMainMenuScreen
				}
			}));
		}
		Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = false;
		PartyStateManager.Instance.OnEnterMainMenu();
	}

	/// <summary>
	/// Toggles the lobby character, this menu's UI root and the top bar together.
	/// </summary>
	private void SetMenusActive(bool active)
	{
		_mainMenuManager.LobbyFallGuy.SetActive(active);
		_levelEditorUIParent.SetActive(active);
		_topBar.SetActive(active);
	}

	/// <summary>
	/// The event's SkipSplashScreen flag is passed in as setNavPrompts, so prompts are reset only
	/// when it is true.
	/// </summary>
	private void OnReloadGameEventHandle(ReloadGameEvent eventData)
	{
		BackToLevelEditorMenu(eventData.SkipSplashScreen);
	}
}
