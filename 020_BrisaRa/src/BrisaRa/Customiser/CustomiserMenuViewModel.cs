/*
 * Base view model for a tabbed customiser menu, built around a child SwitchableView whose views
 * each carry a customiser section. It exposes bindable selection and rarity properties, and it
 * snapshots the profile's customisation selections into a cache each time it is enabled. It
 * reloads the current section only when the cosmetics service reports newer data than the last
 * load. Edits are recorded by the Mark methods, and SendUpdateRequests later turns them into one
 * delayed batch of loadout, emote and favourite broadcasts. Subclasses supply section loading,
 * analytics, exit handling and the confirm message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;
using FG.Common.UI;
using BrisaRa.CatapultServices;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Customiser;

public abstract class CustomiserMenuViewModel : ViewModel
{
	[DefaultToFirstInstance(typeof(PlayerProfile))]
	[SerializeField]
	protected PlayerProfile _playerProfile;

	[SerializeField]
	private CustomiserScreenViewModel _customiserScreenViewModel;

	[SerializeField]
	private CharacterCustomiserInputHandler _customiserInputHandler;

	protected SwitchableView _switchableView;

	/// <summary>
	/// Holds the selections that the loadout and emote requests broadcast. It is copied from the
	/// profile in OnEnable and replaced by the loadout returned on a successful update.
	/// </summary>
	private CustomisationSelections _cachedCustomisations;

	private bool _editedCustomisation;

	private bool _editedEmotes;

	/// <summary>
	/// Cosmetics service timestamp taken at the last LoadData. RequireUpdate compares against it,
	/// so a reload happens only when the service has moved past it.
	/// </summary>
	private DateTime _lastCustomiserUpdate;

	protected CustomiserSectionBase[] _sections;

	private Coroutine _sendUpdateDelayCor;

	private EventSystem.Handle _customiserRandomiseEventHandler;

	private string _currentSectionText = string.Empty;

	/// <summary>
	/// Favourite changes not yet sent. MarkFavouriteChanged keeps any id in at most one of this set
	/// and _favouriteIdsRemoved.
	/// </summary>
	private HashSet<string> _favouriteIdsAdded = new HashSet<string>();

	private HashSet<string> _favouriteIdsRemoved = new HashSet<string>();

	/// <summary>
	/// A single cached 0.1 second wait that every delayed send reuses.
	/// </summary>
	private WaitForSeconds _updateDelay = new WaitForSeconds(0.1f);

	protected string _selectedText;

	protected string _selectedRarityName;

	protected int _selectedRarityLevel;

	protected bool _showRarityPill = true;

	protected bool _isCostumeEvolving = true;

	protected abstract void LoadSectionData(int sectionIndex);

	protected abstract void TrackNavigationAnalytics(int pageIndex);

	public abstract bool IsAnOptionSelected();

	public abstract void HandleExitScreen(bool keepChanges);

	public abstract string ChangeConfirmMessage();

	public string CurrentSectionText
	{
		get
		{
			return _currentSectionText;
		}
		set
		{
			_currentSectionText = value;
			RaisePropertyChanged("CurrentSectionText");
		}
	}

	public int SelectedViewIndex => _switchableView.CurrentViewIndex;

	/// <summary>
	/// Indexes _sections, which Awake sizes to the view count, so this relies on Awake having run.
	/// </summary>
	public string SelectedViewName => _sections[SelectedViewIndex].gameObject.name;

	private IPlayerCosmeticsService CosmeticsService => CatapultServices.CatapultServices.Instance.PlayerCosmeticsService;

	private bool RequireUpdate => CosmeticsService.LastUpdate > _lastCustomiserUpdate;

	public string SelectedText
	{
		get
		{
			return _selectedText;
		}
		set
		{
			if (_selectedText != value)
			{
				_selectedText = value;
				RaisePropertyChanged("SelectedText");
			}
		}
	}

	public string SelectedRarityName
	{
		get
		{
			return _selectedRarityName;
		}
		set
		{
			if (_selectedRarityName != value)
			{
				_selectedRarityName = value;
				RaisePropertyChanged("SelectedRarityName");
			}
		}
	}

	public int SelectedRarityLevel
	{
		get
		{
			return _selectedRarityLevel;
		}
		set
		{
			if (_selectedRarityLevel != value)
			{
				_selectedRarityLevel = value;
				RaisePropertyChanged("SelectedRarityLevel");
			}
		}
	}

	public bool ShowRarityPill
	{
		get
		{
			return _showRarityPill;
		}
		set
		{
			if (_showRarityPill != value)
			{
				_showRarityPill = value;
				RaisePropertyChanged("ShowRarityPill");
			}
		}
	}

	public bool IsCostumeEvolving
	{
		get
		{
			return _isCostumeEvolving;
		}
		set
		{
			if (_isCostumeEvolving != value)
			{
				_isCostumeEvolving = value;
				RaisePropertyChanged("IsCostumeEvolving");
			}
		}
	}

	protected virtual void Awake()
	{
		_switchableView = GetComponentInChildren<SwitchableView>();
		_switchableView.onSwitchedView += OnTabChanged;
		_sections = new CustomiserSectionBase[_switchableView.Views.Length];
		for (int i = 0; i < _sections.Length; i++)
		{
			// GetComponent returns null when a view has no CustomiserSectionBase, so an entry here
			// may be null. Every section's data is loaded once at this point.
			_sections[i] = _switchableView.Views[i].GetComponent<CustomiserSectionBase>();
			LoadSectionData(i);
		}
	}

	private void LoadData()
	{
		// The timestamp is stored first, so RequireUpdate stays false until the service updates
		// again.
		_lastCustomiserUpdate = CosmeticsService.LastUpdate;
		LoadSectionData(_switchableView.CurrentViewIndex);
		OnLoadedData();
		UpdateCurrentSectionText(_switchableView.CurrentViewIndex);
	}

	protected virtual void OnLoadedData()
	{
	}

	protected virtual void OnEnable()
	{
		// A new snapshot is taken on every enable, replacing whatever the previous enable or
		// update left in the cache.
		_cachedCustomisations = new CustomisationSelections();
		_playerProfile.CustomisationSelections.CopyTo(_cachedCustomisations);
		// Runs before the optional reload, so the current tab's item info and section text are
		// refreshed even when no reload is needed.
		OnTabChanged(_switchableView.CurrentViewIndex);
		if (RequireUpdate)
		{
			LoadData();
		}
		TrackNavigationAnalytics(_switchableView.CurrentViewIndex);
		_customiserRandomiseEventHandler = Broadcaster.Instance.Register<CustomiserRandomiseEvent>(HandleRandomiseEvent);
	}

	protected virtual void OnDisable()
	{
		// Only favourites are flushed on disable. Loadout and emote edits are sent only through
		// the update paths.
		CheckSendUpdateFavouritesRequest();
		Broadcaster.Instance.Deregister(_customiserRandomiseEventHandler);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void OnLoadoutUpdateSuccessful(LoadoutDto dto)
	{
		_cachedCustomisations = CustomisationSelections.FromLoadoutDto(dto, -1);
	}

	private void CheckSendUpdateLoadoutRequest()
	{
		// The flag is cleared after broadcasting so an unchanged cache is not resent. While the
		// application is quitting nothing is sent and the flag stays set.
		if (_editedCustomisation && !ApplicationUtils.IsQuitting)
		{
			Broadcaster.Instance.Broadcast(new OnSendUpdateLoadoutRequest(_cachedCustomisations, OnLoadoutUpdateSuccessful));
			_editedCustomisation = false;
		}
	}

	private void CheckSendUpdateEmotesRequest()
	{
		if (_editedEmotes && !ApplicationUtils.IsQuitting)
		{
			Broadcaster.Instance.Broadcast(new OnSendUpdateEmotesRequest(_cachedCustomisations, OnLoadoutUpdateSuccessful));
			_editedEmotes = false;
		}
	}

	private void CheckSendUpdateFavouritesRequest()
	{
		// Both sets are cleared even when favourites are disabled, so changes made in that state
		// are dropped rather than queued. While quitting, nothing is sent or cleared.
		if (!ApplicationUtils.IsQuitting)
		{
			if (PlayerTargetSettings.CosmeticFavouritesEnabled && (_favouriteIdsAdded.Count > 0 || _favouriteIdsRemoved.Count > 0))
			{
				Broadcaster.Instance.Broadcast(new OnSendFavouritesRequest(_favouriteIdsAdded, _favouriteIdsRemoved));
			}
			_favouriteIdsAdded.Clear();
			_favouriteIdsRemoved.Clear();
		}
	}

	public void SendUpdateRequests()
	{
		// At most one delayed send is pending, so calls made within the 0.1 second window collapse
		// into one batch. The coroutine runs on the screen view model, so deactivating this object
		// does not stop it. Without a screen view model nothing is sent.
		if (_sendUpdateDelayCor == null && !(_customiserScreenViewModel == null))
		{
			_sendUpdateDelayCor = _customiserScreenViewModel.StartCoroutine(DelaySendUpdateRequests());
		}
	}

	private IEnumerator DelaySendUpdateRequests()
	{
		yield return _updateDelay;
		CheckSendUpdateLoadoutRequest();
		CheckSendUpdateEmotesRequest();
		CheckSendUpdateFavouritesRequest();
		// Cleared last so that the next SendUpdateRequests can start a fresh delay.
		_sendUpdateDelayCor = null;
	}

	private void OnEmoteSpinnerOptionSelected(OnEmoteSpinnerOptionSelected emoteSpinnerOptionSelected)
	{
		// Sends the emote update at once, with the same rule as CheckSendUpdateEmotesRequest but
		// without the delay.
		if (_editedEmotes && !ApplicationUtils.IsQuitting)
		{
			Broadcaster.Instance.Broadcast(new OnSendUpdateEmotesRequest(_cachedCustomisations, OnLoadoutUpdateSuccessful));
			_editedEmotes = false;
		}
	}

	public void MoveToPage(int pageIndex)
	{
		// Requests for the page already shown, or made while the view is animating, are ignored.
		if (_switchableView.CurrentViewIndex != pageIndex && !_switchableView.IsBeingAnimated)
		{
			_switchableView.SetView(pageIndex, true, false, false);
		}
	}

	private void MovePageRight()
	{
		int pageIndex = WrapPageIndex(_switchableView.CurrentViewIndex + 1);
		MoveToPage(pageIndex);
	}

	private void MovePageLeft()
	{
		int pageIndex = WrapPageIndex(_switchableView.CurrentViewIndex - 1);
		MoveToPage(pageIndex);
	}

	private int WrapPageIndex(int index)
	{
		if (_switchableView == null || _switchableView.Views.Length == 0)
		{
			return 0;
		}
		int viewCount = _switchableView.Views.Length;
		if (index < 0)
		{
			// Example with 4 views: index -1 gives |4 - 1| = 3, so moving left from page 0 lands
			// on the last page; moving right from page 3 gives 4 % 4 = 0.
			return Mathf.Abs(viewCount - Mathf.Abs(index));
		}
		return index % viewCount;
	}

	public void OnTabChanged(int pageIndex)
	{
		RefreshItemInfoWithEquipped(pageIndex);
		UpdateCurrentSectionText(pageIndex);
		TrackNavigationAnalytics(pageIndex);
		RaisePropertiesChanged("SelectedViewIndex");
	}

	protected virtual void RefreshItemInfoWithEquipped(int pageIndex)
	{
		UpdateCurrentSectionText(pageIndex);
	}

	public virtual void TriggerEquipAnimation()
	{
	}

	public void MarkCustomisationsAsEdited()
	{
		_editedCustomisation = true;
	}

	public void MarkEmotesAsEdited()
	{
		_editedEmotes = true;
	}

	public void MarkFavouriteChanged(string itemId, bool isFavourite)
	{
		if (isFavourite)
		{
			// Example: favouriting an id that is pending removal only cancels that removal, so
			// nothing is sent for it; otherwise the id is queued as added. Unfavouriting works the
			// same way in reverse.
			if (!_favouriteIdsRemoved.Remove(itemId))
			{
				_favouriteIdsAdded.Add(itemId);
			}
		}
		else if (!_favouriteIdsAdded.Remove(itemId))
		{
			_favouriteIdsRemoved.Add(itemId);
		}
	}

	protected virtual void HandleRandomiseEvent(CustomiserRandomiseEvent evt)
	{
	}

	protected virtual void UpdateCurrentSectionText(int sectionIndex)
	{
		// Writes the backing field directly, so the base version raises no CurrentSectionText
		// change notification.
		_currentSectionText = string.Empty;
	}
}
