/*
 * Drives directional menu navigation over a list of Selectables that only take part in Unity
 * navigation while the menu has focus. Awake records each selectable's navigation mode and sets it
 * to None. OnGainFocus restores the recorded modes and selects the last or first item; OnLoseFocus
 * turns navigation off again and clears the EventSystem selection. The base handler's move events
 * step to the neighbour Unity finds in that direction, remembering the last selection so focus can
 * return to it. Selectables added at runtime go through the register methods so the cache stays in
 * step with the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa.UI
{
public class NavigableMenuInputHandler : MenuInputHandler
{	
	[SerializeField] private BrisaRa.UI.PrivateLobby.PrivateLobbyScreenViewModel _privateLobbyScreenViewModel;
	[SerializeField] private List<Selectable> _selectables;
	[SerializeField] private Selectable _firstSelectedSelectable;

	private GameObject _lastSelectedGameObject;
	/// <summary>
	/// Maps each selectable to its saved navigation mode(s): plain selectables store a one-element
	/// array, custom toggles whatever array they return.
	/// </summary>
	private Dictionary<Selectable, Navigation.Mode[]> _cachedNavModes =
		new Dictionary<Selectable, Navigation.Mode[]>();

	/// <summary>
	/// Set by OnGainFocus and OnLoseFocus; only RegisterDynamicSelectable reads it.
	/// </summary>
	private bool _inFocus;

	private void Awake()
	{
		// Gather cached navigation and disable selectable gameobjects
		for (int i = 0; i < _selectables.Count; i++)
		{
			var selectable = _selectables[i];

			CacheSelectableNavigation(selectable);
			DisableSelectableNavigation(selectable);
		}
	}

	/// <summary>
	/// Move handlers are subscribed only while the component is enabled and removed in OnDisable,
	/// so a disabled menu does not react to moves.
	/// </summary>
	private void OnEnable()
	{
		onMoveUp += OnMoveUp;
		onMoveDown += OnMoveDown;
		onMoveLeft += OnMoveLeft;
		onMoveRight += OnMoveRight;
	}

	private void OnDisable()
	{
		onMoveUp -= OnMoveUp;
		onMoveDown -= OnMoveDown;
		onMoveLeft -= OnMoveLeft;
		onMoveRight -= OnMoveRight;
	}

	public void OnGainFocus()
	{
		_inFocus = true;
			
		for (int i = 0; i < _selectables.Count; i++)
		{
			ApplyCachedNavigationState(_selectables[i]);
		}

		// The last selection is reused only if it is still active in the hierarchy; otherwise the
		// first selectable is picked, so it must be assigned.
		SelectObject(_lastSelectedGameObject != null && _lastSelectedGameObject.activeInHierarchy
			? _lastSelectedGameObject
			: _firstSelectedSelectable.gameObject);
	}

	public void OnLoseFocus()
	{
		_inFocus = false;

		for (int i = 0; i < _selectables.Count; i++)
		{
			DisableSelectableNavigation(_selectables[i]);
		}

		// This bypasses SelectObject, so _lastSelectedGameObject survives and the next OnGainFocus
		// can return to it.
		EventSystem.current.SetSelectedGameObject(null);
	}

	public void CheckCurrentSelection()
	{
		var currentSelected = GetCurrentSelected();

		// Nothing to do while a live selection exists, including the remembered one when the
		// EventSystem has none.
		if (currentSelected != null && currentSelected.activeInHierarchy) return;

		// Only pick a new entry when in focus
		if (_privateLobbyScreenViewModel != null && _privateLobbyScreenViewModel.IsViewOnTop)
		{
			// Prefer the designated first selectable; otherwise fall back to the first non-null
			// active entry in list order.
			if (_firstSelectedSelectable != null && _firstSelectedSelectable.gameObject.activeInHierarchy)
			{
				SelectObject(_firstSelectedSelectable.gameObject);
			}
			else
			{
				foreach (var selectable in _selectables)
				{
					if (selectable != null && selectable.gameObject.activeInHierarchy)
					{
						SelectObject(selectable.gameObject);
							
						return;
					}
				}
			}
		}
	}

	private void CacheSelectableNavigation(Selectable selectable)
	{
		// Try cast to UICustomToggle for special handling
		if (selectable is UICustomToggle customToggle)
		{
			_cachedNavModes[selectable] = customToggle.GetNavigationModesForCache();
		}
		else
		{
			_cachedNavModes[selectable] = new[] { selectable.navigation.mode };
		}
	}

	/// <summary>
	/// Mode None takes this selectable out of Unity's built-in navigation; Navigation is a struct,
	/// so it is copied, changed and assigned back.
	/// </summary>
	private void DisableSelectableNavigation(Selectable selectable)
	{
		// Try cast to UICustomToggle for special handling
		if (selectable is UICustomToggle customToggle)
		{
			customToggle.DisableNavigation();
		}
		else
		{
			var navigation = selectable.navigation;
			navigation.mode = Navigation.Mode.None;

			selectable.navigation = navigation;
		}
	}

	/// <summary>
	/// Every selectable must have been cached first, by Awake or RegisterDynamicSelectable, because
	/// the dictionary indexer throws for an unknown key.
	/// </summary>
	private void ApplyCachedNavigationState(Selectable selectable)
	{
		// Try cast to UICustomToggle for special handling
		if (selectable is UICustomToggle customToggle)
		{
			customToggle.SetNavigationModesFromCache(_cachedNavModes[selectable]);
		}
		else
		{
			var navigation = selectable.navigation;
			navigation.mode = _cachedNavModes[selectable][0];

			selectable.navigation = navigation;
		}
	}

	private GameObject GetCurrentSelected()
	{
		// Falls back to the remembered object when the EventSystem has no selection, such as after
		// OnLoseFocus cleared it.
		var currentSelected = EventSystem.current?.currentSelectedGameObject;

		return currentSelected != null
			? currentSelected
			: _lastSelectedGameObject;
	}

	private void SelectObject(GameObject gameObject)
	{
		EventSystem.current.SetSelectedGameObject(gameObject);
		// A null argument clears the EventSystem selection but keeps the previously remembered
		// object.
		_lastSelectedGameObject = gameObject != null ? gameObject : _lastSelectedGameObject;
	}

	private void OnMoveUp()
	{
		var currentSelected = GetCurrentSelected();

		// With no usable selection the move jumps to the first selectable instead of stepping.
		if (currentSelected == null || !currentSelected.activeInHierarchy)
		{
			SelectObject(_firstSelectedSelectable.gameObject);

			return;
		}

		var selectableOnUp = currentSelected.GetComponent<Selectable>()?.FindSelectableOnUp()?.gameObject;

		// At an edge with no neighbour, the current object is reselected and recorded as the last
		// selection; the other three directions follow the same pattern.
		SelectObject(selectableOnUp != null ? selectableOnUp : currentSelected);
	}

	private void OnMoveDown()
	{
		var currentSelected = GetCurrentSelected();

		if (currentSelected == null || !currentSelected.activeInHierarchy)
		{
			SelectObject(_firstSelectedSelectable.gameObject);

			return;
		}

		var selectableOnDown = currentSelected.GetComponent<Selectable>()?.FindSelectableOnDown()?.gameObject;

		SelectObject(selectableOnDown != null ? selectableOnDown : currentSelected);
	}

	private void OnMoveLeft()
	{
		var currentSelected = GetCurrentSelected();

		if (currentSelected == null || !currentSelected.activeInHierarchy)
		{
			SelectObject(_firstSelectedSelectable.gameObject);

			return;
		}

		var selectableOnLeft = currentSelected.GetComponent<Selectable>()?.FindSelectableOnLeft()?.gameObject;

		SelectObject(selectableOnLeft != null ? selectableOnLeft : currentSelected);
	}

	private void OnMoveRight()
	{
		var currentSelected = GetCurrentSelected();

		if (currentSelected == null || !currentSelected.activeInHierarchy)
		{
			SelectObject(_firstSelectedSelectable.gameObject);

			return;
		}

		var selectableOnRight = currentSelected.GetComponent<Selectable>()?.FindSelectableOnRight()?.gameObject;

		SelectObject(selectableOnRight != null ? selectableOnRight : currentSelected);
	}
	
	public void RegisterDynamicSelectable(Selectable selectable)
	{
		// The list is not checked for duplicates: registering twice adds a second entry, while the
		// cache entry is simply overwritten.
		_selectables.Add(selectable);				
		// The mode is cached as it is now, before any disabling, so it can be restored later.
		CacheSelectableNavigation(selectable);

		// Prevent enabling navigation when not in focus
		if (!_inFocus)
		{
			DisableSelectableNavigation(selectable);
		}
	}

	public void UnregisterDynamicSelectable(Selectable selectable)
	{
		// Re-enable navigation if previously disabled
		ApplyCachedNavigationState(selectable);

		// Removal comes after the restore because ApplyCachedNavigationState needs the cache
		// entry; the selectable leaves with its saved navigation even when the menu is out of
		// focus.
		_selectables.Remove(selectable);
		_cachedNavModes.Remove(selectable);
	}
}
}
