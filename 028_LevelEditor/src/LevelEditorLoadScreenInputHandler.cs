/*
 * Drives controller and keyboard navigation over a grid of level load buttons, plus the delete,
 * duplicate and load shortcuts. On enable it waits one frame, builds a filtered grid of selectable
 * buttons from the row containers, and restores or picks a selection. Only then does it subscribe
 * its move, select and cancel handlers, which OnDisable removes again. Moves are resolved as (row,
 * index) locations in that filtered grid; stepping left from index 0 or right from index 3 asks
 * the load screen manager to change page instead. Delete and duplicate run as coroutines on the
 * manager and rebuild the grid afterwards, and the manager's _popupEnabled flag blocks selection,
 * cancel and duplicate while the delete prompt is open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;

public class LevelEditorLoadScreenInputHandler : MenuInputHandlerBypassFocusable
{
	/// <summary>
	/// When true, the next SelectOptionIfNoneSelected restores _lastSelectedGameObject instead of
	/// jumping to the first button, and that call resets the flag.
	/// </summary>
	[SerializeField]
	private bool _keepButtonSelected = false;
	/// <summary>
	/// Set when moving right off index 3 triggers a page change, so that re-enabling restores the
	/// previous selection; cleared when leaving the menu.
	/// </summary>
	[SerializeField]
	private bool swappedPages = false;

	/// <summary>
	/// A position in _filteredRows, not in _rowContainers; -1 in either field marks an invalid
	/// location.
	/// </summary>
	private struct IndexedLocation
	{
		public int row;
		public int indexInRow;

		public bool IsValid => row >= 0 && indexInRow >= 0;

		public static readonly IndexedLocation Invalid = new IndexedLocation { row = -1, indexInRow = -1 };
	}

	[SerializeField]
	private List<Transform> _rowContainers;

	/// <summary>
	/// Rebuilt by BuildFilteredRows; rows with no selectable button are dropped, so row indices
	/// here can differ from _rowContainers indices.
	/// </summary>
	private List<List<Transform>> _filteredRows;

	/// <summary>
	/// Fallback for GetCurrentSelectedOption when the event system has no selection, and the target
	/// restored by SelectOptionIfNoneSelected; updated by every successful SelectOption.
	/// </summary>
	private GameObject _lastSelectedGameObject;

	private LevelEditorMainMenuHandler _LevelEditorMainMenu;
	private LevelEditorLevelHubManager _LevelHubManager;
	private LevelEditorLoadScreenManager _ls_manager;
	/// <summary>
	/// Button targeted by the delete prompt; set when the file-load action opens the prompt and
	/// replaced after deletion with the nearest remaining button.
	/// </summary>
	private LevelEditorLoadButton _button;

	/// <summary>
	/// Non-null while a delete is running; used to refuse a second delete and to block duplicate.
	/// </summary>
	private Coroutine _deleteLevelCR;

	private Coroutine _duplicateLevelCR;

	private LevelEditorLoadButton _loadLevelButton;

	public void OnEnable()
	{
		_LevelEditorMainMenu = this.GetComponentInParent<LevelEditorMainMenuHandler>();
		_LevelHubManager = this.GetComponentInParent<LevelEditorLevelHubManager>();
		_ls_manager = GetComponentInParent<LevelEditorLoadScreenManager>();
		_button = null;
		StartCoroutine(CoInitialize());
	}

	public void OnDisable()
	{
		// Carrying a page swap into _keepButtonSelected makes a page change restore the last
		// selection on re-enable, while otherwise the flag is cleared and selection starts at the
		// first button.
		if (swappedPages)
		{
			_keepButtonSelected = true;
		}
		else
		{
			_keepButtonSelected = false;
		}

		// Unsubscribing here matches the subscriptions in CoInitialize, so re-enabling does not
		// register the handlers twice.
		onMoveLeft  -= MoveSelectionLeft;
		onMoveRight -= MoveSelectionRight;
		onMoveUp    -= MoveSelectionUp;
		onMoveDown  -= MoveSelectionDown;
		onCancel    -= OnMenuCancel;
		onSelect    -= OnMenuSelect;

		// Disabling stops the delete and duplicate coroutines before they clear their fields.
		_deleteLevelCR = null;
		_duplicateLevelCR = null;
	}

	private IEnumerator CoInitialize()
	{
		// This is to make sure other in-flight stuff goes through first.
		yield return new WaitForEndOfFrame();

		// The grid must exist before selecting and before any move handler can run, which is why
		// the handlers are subscribed last.
		BuildFilteredRows();
		SelectOptionIfNoneSelected();
		onMoveLeft += MoveSelectionLeft;
		onMoveRight += MoveSelectionRight;
		onMoveUp += MoveSelectionUp;
		onMoveDown += MoveSelectionDown;
		onCancel += OnMenuCancel;
		onSelect += OnMenuSelect;
	}

	protected override void UpdateMiscInput()
	{
		base.UpdateMiscInput();

		// All file shortcuts are ignored while the loading screen is active.
		if (LevelEditorManagerProxy.Instance.LoadingScreenActive) return;

		// The file-load action opens the delete prompt for the selected button; empty and autosave
		// buttons are not deletable, so the prompt stays closed for them.
		if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, (int)LevelEditorAction.FileLoad, LevelEditorInputPriorityController.Classification.FileOperation))
		{
			GameObject currentSelectedOption = GetCurrentSelectedOption();
			if (currentSelectedOption != null)
			{
				_button = GetCurrentSelectedOption().GetComponent<LevelEditorLoadButton>();
				if (_ls_manager && _button)
				{
					if (_button.buttonState == LevelEditorLoadButton.ButtonState.Empty || _button.OriginatedFromAutosave)
					{
						return;
					}

					_ls_manager.EnablePopUp();
				}
			}
		}

		if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, (int)LevelEditorAction.Duplicate, LevelEditorInputPriorityController.Classification.FileOperation))
		{
			// The delete prompt and a running delete both block duplicate.
			if ((!_ls_manager || !_ls_manager._popupEnabled) && Helpers.IsNull(_deleteLevelCR))
			{
				OnDuplicateLevel();
			}
		}

		// With the prompt open, Ok confirms the delete and Cancel closes the prompt; these are
		// checked here because OnMenuSelect and OnMenuCancel return early while the prompt is up.
		if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, (int)LevelEditorAction.Ok, LevelEditorInputPriorityController.Classification.FileOperation))
		{
			if (_ls_manager._popupEnabled)
			{
				OnDeletePopUpConfirm();
			}
		}
		
		if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, (int)LevelEditorAction.Cancel, LevelEditorInputPriorityController.Classification.StateChange))
		{
			if (_ls_manager._popupEnabled)
			{
				_ls_manager.OnPopUpCancel();
			}
		}
	}

	public void OnDeletePopUpConfirm()
	{
		OnDeleteLevelConfirmed();
	}

	public void OnDeleteLevelConfirmed()
	{
		// A second confirm while a delete is already running is ignored rather than starting a
		// parallel delete.
		if (_button)
		{
			if (Helpers.IsNull(_deleteLevelCR))
			{
				_deleteLevelCR = StartCoroutine(DeleteLevelConfirmedAsync());
			}
		}
		else
		{
			GDbg.DebugLog("ERROR NO LEVEL TO DELETE");
		}
	}

	/// <summary>
	/// Deletes the level of _button, takes the nearest surviving button at or before its slot,
	/// rebuilds the grid and reselects; if none survives it falls back to
	/// SelectOptionIfNoneSelected, and the prompt is closed last.
	/// </summary>
	private IEnumerator DeleteLevelConfirmedAsync()
	{
		if (_ls_manager)
		{
			yield return _ls_manager.DeleteLevel(_button.GetLevelName());

			// After deletion, the button we just deleted may now be stale.
			_button = _ls_manager.GetButtonSelectionWithLevel(_button);

			// Rebuild filtered rows in case things changed during the async above
			BuildFilteredRows();

			if (Helpers.IsNotNull(_button))
			{
				// Keep the same button selected after level deletion if it still exists
				SelectOption(FindOptionLocation(_button.gameObject));
			}
			else
			{
				SelectOptionIfNoneSelected();
			}

			_ls_manager.OnPopUpConfirmed();
		}

		// Cleared at the end so later delete and duplicate requests are accepted again.
		_deleteLevelCR = null;
	}

	private void OnDuplicateLevel()
	{
		// Only one duplicate runs at a time, and empty or autosave buttons cannot be duplicated.
		if (Helpers.IsNull(_duplicateLevelCR))
		{
			var selectedOption = GetCurrentSelectedOption();
			if(Helpers.IsNotNull(selectedOption) && selectedOption.TryGetComponent(out LevelEditorLoadButton button))
			{
				if(button.buttonState != LevelEditorLoadButton.ButtonState.Empty && !button.OriginatedFromAutosave)
				{
					_duplicateLevelCR = StartCoroutine(DuplicateLevelAsync(button));
				}
			}
		}
	}

	private IEnumerator DuplicateLevelAsync(LevelEditorLoadButton button)
	{
		if (_ls_manager)
		{
			yield return _ls_manager.DuplicateLevel(button.GetLevelName());

			// Rebuild filtered rows now that we have a new level
			BuildFilteredRows();
		}

		_duplicateLevelCR = null;
	}


	private void OnCloseMenu()
	{
		if (_LevelHubManager)
		{
			swappedPages = false;
			_LevelHubManager.MenuBack();
		}
	}

	/// <summary>
	/// Loading replaces the level list with just the selected level and switches to the build
	/// scene; it does nothing while the prompt is open, for broken buttons, or for buttons with no
	/// level.
	/// </summary>
	private void OnMenuSelect()
	{
		if (_ls_manager)
		{
			if (_ls_manager._popupEnabled)
			{
				return;
			}
		}

		if (Helpers.IsNotNull(_LevelEditorMainMenu))
		{
			GameObject currentSelectedOption = GetCurrentSelectedOption();
			if (Helpers.IsNotNull(currentSelectedOption))
			{
				if (currentSelectedOption.TryGetComponent(out LevelEditorLoadButton loadButton))
				{
					if (!loadButton._broken)
					{
						var level = loadButton.GetLevel();
						if (level == null)
						{
							return;
						}
						LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList();
						LevelEditorManagerProxy.LevelEditorLevels.Add(level, true);
						LevelEditorManagerProxy.Instance.LoadBuildScene();
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns early while the prompt is open, as OnMenuSelect does; leaving resets swappedPages so
	/// the next visit starts at the first button.
	/// </summary>
	private void OnMenuCancel()
	{
		if (_ls_manager)
		{
			if (_ls_manager._popupEnabled) return;
		}

		if (_LevelHubManager)
		{
			swappedPages = false;
			AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorBack, Vector3.zero);
			_LevelHubManager.MenuBack();
		}
	}


	private void MoveSelectionLeft()
	{
		MoveSelectionHorizontally(-1);
	}

	private void MoveSelectionRight()
	{
		MoveSelectionHorizontally(1);
	}

	private void MoveSelectionUp()
	{
		MoveSelectionVertically(-1);
	}

	private void MoveSelectionDown()
	{
		MoveSelectionVertically(1);
	}

	/// <summary>
	/// Left from index 0 goes to the previous page and right from index 3 goes to the next page;
	/// only the next-page case sets swappedPages. Other moves step the index and let SelectOption
	/// clamp it, so on a row of two buttons, moving right from index 1 asks for index 2 and stays
	/// on index 1.
	/// </summary>
	private void MoveSelectionHorizontally(int indexInRowIncrement)
	{
		GameObject currentSelectedOption = GetCurrentSelectedOption();

		var optionLocation = currentSelectedOption != null ? FindOptionLocation(currentSelectedOption) : IndexedLocation.Invalid;
		if (optionLocation.IsValid)
		{
			if (optionLocation.indexInRow == 0 && indexInRowIncrement == -1)
			{
				if (_ls_manager)
				{
					_ls_manager.PrevPage();
				}
			}
			else if (optionLocation.indexInRow == 3 && indexInRowIncrement == 1)
			{
				if (_ls_manager)
				{
					swappedPages = true;
					_ls_manager.NextPage();
				}
			}
			else
			{
				optionLocation.indexInRow += indexInRowIncrement;
				SelectOption(optionLocation);
			}
		}
	}

	/// <summary>
	/// Moves to the adjacent row of the filtered grid, picking the button whose world x is closest
	/// to the current one; moving above the first row or below the last does nothing.
	/// </summary>
	private void MoveSelectionVertically(int rowIncrement)
	{
		GameObject currentSelectedOption = GetCurrentSelectedOption();

		var optionLocation = currentSelectedOption != null ? FindOptionLocation(currentSelectedOption) : IndexedLocation.Invalid;
		if (optionLocation.IsValid)
		{
			int newRow = optionLocation.row + rowIncrement;
			if (newRow >= 0 && newRow < _filteredRows.Count)
			{
				// We want the button to move to the closest button above/below the currently selected button, so we need to select the button that's the closest to the
				// x of our currently selected button
				int indexInRowWithClosestX = FindOptionInRowClosestToX(_filteredRows[newRow], currentSelectedOption.transform.position.x);

				IndexedLocation newOptionLocation = new IndexedLocation
				{
					row = newRow,
					indexInRow = indexInRowWithClosestX
				};

				SelectOption(newOptionLocation);
			}
		}
	}

	/// <summary>
	/// Only active children that have a LevelEditorLoadButton in the Featured or Published state
	/// are kept, so empty slots are never navigable.
	/// </summary>
	private void BuildFilteredRows()
	{
		_filteredRows = new List<List<Transform>>();

		foreach (var row in _rowContainers)
		{
			List<Transform> filteredRow = new List<Transform>();

			foreach (Transform option in row)
			{
				if (option.gameObject.activeSelf)
				{
					LevelEditorLoadButton loadButton = option.gameObject.GetComponent<LevelEditorLoadButton>();
					if (loadButton)
					{
						if (loadButton.buttonState == LevelEditorLoadButton.ButtonState.Featured ||
						    loadButton.buttonState == LevelEditorLoadButton.ButtonState.Published)
						{
							filteredRow.Add(option);
						}
					}
				}
			}

			// Dropping empty rows keeps every stored row non-empty, which SelectOption's clamp and
			// FindOptionInRowClosestToX rely on.
			if (filteredRow.Count >= 1)
			{
				_filteredRows.Add(filteredRow);
			}
		}
	}

	/// <summary>
	/// Returns null when there is no event system; otherwise the live selection, or the remembered
	/// one when nothing is selected.
	/// </summary>
	private GameObject GetCurrentSelectedOption()
	{
		GameObject currentSelectedOption = null;
		if (EventSystem.current != null)
		{
			if (EventSystem.current.currentSelectedGameObject != null)
			{
				currentSelectedOption = EventSystem.current.currentSelectedGameObject;
			}
			else
			{
				currentSelectedOption = _lastSelectedGameObject;
			}
		}
		return currentSelectedOption;
	}

	/// <summary>
	/// Linear search by GameObject; anything not in the current grid, including null, yields
	/// Invalid.
	/// </summary>
	private IndexedLocation FindOptionLocation(GameObject optionGo)
	{
		if (_filteredRows != null)
		{
			for (int rowIndex = 0; rowIndex < _filteredRows.Count; rowIndex++)
			{
				var row = _filteredRows[rowIndex];

				for (int optionIndexInRow = 0; optionIndexInRow < row.Count; optionIndexInRow++)
				{
					var option = row[optionIndexInRow];

					if (option.gameObject == optionGo)
					{
						return new IndexedLocation
						{
							row = rowIndex,
							indexInRow = optionIndexInRow
						};
					}
				}
			}
		}

		return IndexedLocation.Invalid;
	}

	/// <summary>
	/// Ties keep the earlier index because the comparison is strict; an empty row would return -1.
	/// </summary>
	private int FindOptionInRowClosestToX(List<Transform> row, float x)
	{
		int closestOptionIndex = -1;
		float closestDelta = float.MaxValue;

		for (int option = 0; option < row.Count; option++)
		{
			float delta = Mathf.Abs(row[option].position.x - x);
			if (delta < closestDelta)
			{
				closestDelta = delta;
				closestOptionIndex = option;
			}
		}

		return closestOptionIndex;
	}

	/// <summary>
	/// Without a pending keep or page swap this selects row 0, index 0; otherwise it reselects
	/// _lastSelectedGameObject, which selects nothing if that object is no longer in the grid. The
	/// keep request is consumed either way.
	/// </summary>
	private void SelectOptionIfNoneSelected()
	{
		if (!_keepButtonSelected && !swappedPages)
		{
			IndexedLocation locationPerk = new IndexedLocation
			{
				row = 0,
				indexInRow = 0
			};
			SelectOption(locationPerk);
		}
		else
		{
			SelectOption(FindOptionLocation(_lastSelectedGameObject));
		}

		_keepButtonSelected = false;
	}

	/// <summary>
	/// Called from outside to make the next SelectOptionIfNoneSelected restore the current
	/// selection.
	/// </summary>
	public void KeepButtonSelected()
	{
		_keepButtonSelected = true;


		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
		{
			_lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
		}
	}

	/// <summary>
	/// Returns false for an invalid or out-of-range row; an index past the row's end is clamped to
	/// its last button, e.g. index 3 on a row of two selects index 1.
	/// </summary>
	private bool SelectOption(IndexedLocation location)
	{
		bool optionSelected = false;
		if (location.IsValid)
		{
			if (_filteredRows != null && location.row < _filteredRows.Count)
			{
				List<Transform> row = _filteredRows[location.row];

				int optionToSelect = Mathf.Clamp(location.indexInRow, 0, row.Count - 1);

				GameObject optionGo = row[optionToSelect].gameObject;

				EventSystem.current.SetSelectedGameObject(optionGo);

				_lastSelectedGameObject = optionGo;

				optionSelected = true;
			}
		}

		return optionSelected;
	}
}
