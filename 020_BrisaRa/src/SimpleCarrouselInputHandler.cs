/*
 * Moves the UI selection through a one-dimensional list with either up and down or left and right,
 * depending on _IsVertical. Each move is ignored while a camera-transition modal is displayed.
 * Otherwise it resyncs the index from the EventSystem selection, steps past inactive options with
 * optional wrapping and selects the result. It then scrolls the ScrollRect to a position
 * proportional to the index, animated or set at once. SetOptions swaps in a new list and selects a
 * start index with selection sounds muted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using MIVAREX.Utility;
using FG.Common.UI;
using Rewired;

/// <summary>
/// Handles input for right/left or up/down navigation of a list
/// </summary>
public class SimpleCarrouselInputHandler : MenuInputHandler
{
	public int OptionLength { get{ return _menuOptions == null ? 0 : _menuOptions.Length;} }
	public int CurrentIndex { get{ return _currentIndex;} }

	
	[SerializeField]
	protected GameObject[] _menuOptions = null;

	/// <summary>
	/// Read by both OnEnable and OnDisable, so it must only change while disabled for the matching
	/// handlers to be removed.
	/// </summary>
	[SerializeField]
	protected bool _IsVertical = false;
	
	[SerializeField]
	protected ScrollRect _scrollRect = null;

	[SerializeField]
	protected float _centerItemDuration = 0.5f;
	
	[SerializeField]
	protected Ease _centerItemEase = Ease.OutSine;

	[SerializeField]
	protected bool _canWrap = true;

	[SerializeField]
	private bool _animateSelection = true;

	/// <summary>
	/// When true, enabling with no matching selection reselects the stored index instead of
	/// resetting to 0.
	/// </summary>
	[SerializeField]
	private bool _keepSelectionWhileDisabled = false;

	/// <summary>
	/// Kept so each SelectOption kills the previous scroll tween before starting a new one.
	/// </summary>
	private Tweener _scrollTweener = null;

	protected int _currentIndex = 0;

	protected virtual void OnEnable()
	{
		if (_IsVertical)
		{
			onMoveDown += NavigateNext;
			onMoveUp += NavigatePrevious;
		}
		else
		{
			onMoveRight += NavigateNext;
			onMoveLeft += NavigatePrevious;
		}
		
		SelectOptionIfNoneSelected();
	}

	protected virtual void OnDisable()
	{
		if (_IsVertical)
		{
			onMoveDown -= NavigateNext;
			onMoveUp -= NavigatePrevious;
		}
		else
		{
			onMoveRight -= NavigateNext;
			onMoveLeft -= NavigatePrevious;
		}
	}

	private int GetPreviousIndex(int index)
	{
		// Lists with fewer than two options always give 0.
		if(_menuOptions == null || _menuOptions.Length < 2)
		{
			return 0;
		}

		int previousIndex = index;
		int currentIndex = index;
		do
		{
			// Steps back past inactive options and stops at the starting index if all others are
			// inactive. With wrapping, 4 options, index 1 and option 0 inactive give 3. Without
			// wrapping, the search stops at 0 and returns it whether or not it is active.
			--currentIndex;
			if(currentIndex < 0)//wrap
			{
				if(_canWrap)
				{
					currentIndex = _menuOptions.Length - 1;
				}
				else
				{
					currentIndex = 0;
					break;
				}
			}
		}
		while (!_menuOptions[currentIndex].activeSelf && (currentIndex != previousIndex));

		return currentIndex;
	}

	private int GetNextIndex(int index)
	{
		if(_menuOptions == null || _menuOptions.Length < 2)
		{
			return 0;
		}

		int previousIndex = index;
		int currentIndex = index;
		do
		{
			// Mirror of GetPreviousIndex: without wrapping, the search stops at the last option
			// and returns it whether active or not.
			++currentIndex;
			if(currentIndex >= _menuOptions.Length)//wrap
			{
				if(_canWrap)
				{
					currentIndex = 0;
				}
				else
				{
					currentIndex = _menuOptions.Length - 1;
					break;
				}
			}
		}
		while (!_menuOptions[currentIndex].activeSelf && (currentIndex != previousIndex));

		return currentIndex;
	}

	/// <summary>
	/// Reset navigation to first option.
	/// </summary>
	public void ResetNavigation()
	{
		if(CameraTransitionSwitchableView.isDisplayingModal)
			return;

		if(_currentIndex == 0)//make sure we call OnSelect() even if we're going to the current option
		{
			EventSystem.current?.SetSelectedGameObject(null);
		}

		// When the selection was just cleared, nothing matches and the index is left alone before
		// being forced to 0.
		UpdateSelectedOption();

		if (_menuOptions != null && _menuOptions.Length > 0)
		{
			_currentIndex = 0;
			SelectOption();
		}
	}

	/// <summary>
	/// Navigate to the previous item.
	/// </summary>
	public virtual void NavigatePrevious()
	{
		if(CameraTransitionSwitchableView.isDisplayingModal)
			return;
		
		// Resyncing first makes a mouse or script selection the starting point.
		UpdateSelectedOption();
		if (_menuOptions != null && _menuOptions.Length > 0)
		{
			_currentIndex = GetPreviousIndex(_currentIndex);
			SelectOption();
		}
	}

	/// <summary>
	/// Navigate to the next item.
	/// </summary>
	public virtual void NavigateNext()
	{
		if(CameraTransitionSwitchableView.isDisplayingModal)
			return;

		UpdateSelectedOption();
		if (_menuOptions != null && _menuOptions.Length > 0)
		{
			_currentIndex = GetNextIndex(_currentIndex);
			SelectOption();
		}
	}

	public virtual void SelectOption(bool allowAnimation = true)
	{
		if (_menuOptions != null && _currentIndex < _menuOptions.Length)
		{
			EventSystem.current?.SetSelectedGameObject(_menuOptions[_currentIndex]);
			if(_scrollRect != null)
			{
				_scrollTweener?.Kill();
				
				// Maps the index to 0..1; for example, index 3 of 5 gives 3/4 = 0.75. Vertical
				// scrolling uses 1 - 0.75 = 0.25, since a vertical normalized position of 1 is the
				// top; horizontal scrolling uses 0.75 directly.
				float scrollNormalizedRatio = _menuOptions.Length > 1 ? Mathf.Lerp(0f, 1f, _currentIndex / (float)(_menuOptions.Length - 1)) : 0f;
				if(_IsVertical)
				{
					if(_animateSelection && allowAnimation)
					{
						_scrollTweener = _scrollRect.DOVerticalNormalizedPos(1f - scrollNormalizedRatio, _centerItemDuration).SetEase(_centerItemEase);
					}
					else
					{
						_scrollRect.verticalNormalizedPosition = 1f - scrollNormalizedRatio;
					}
				}
				else
				{
					if(_animateSelection && allowAnimation)
					{
						_scrollTweener = _scrollRect.DOHorizontalNormalizedPos(scrollNormalizedRatio, _centerItemDuration).SetEase(_centerItemEase);
					}
					else
					{
						_scrollRect.horizontalNormalizedPosition = scrollNormalizedRatio;
					}
				}
			}
		}
	}

	public virtual void SetOptions(GameObject[] options, int startIndex = 0, bool allowAnimation = true)
	{
		_menuOptions = options;

		if(EventSystem.current != null)
		{
			// Clearing first makes the following selection register even when the same object is
			// chosen again.
			EventSystem.current.SetSelectedGameObject(null);
		}

		// A negative, out-of-range or null-list start index falls back to 0.
		if (startIndex >= 0 &&
			options != null &&
			startIndex < options.Length)
		{
			_currentIndex = startIndex;
		}
		else
		{
			_currentIndex = 0;
		}

		TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;

		SelectOption(allowAnimation);
		
		TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
	}

	protected virtual void SelectOptionIfNoneSelected()
	{
		if (!UpdateSelectedOption())
		{
			// When no option matches the live selection, the index resets to 0 unless selection is
			// kept while disabled; the sound is muted for this automatic selection.
			if(!_keepSelectionWhileDisabled)
			{
				_currentIndex = 0;
			}
			TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
			SelectOption();
			TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
		}
	}

	protected virtual bool UpdateSelectedOption()
	{
		// Any negative result means no match, and the stored index is kept.
		int newIndex = GetCurrentSelectedOptionIndex();
		if (newIndex >= 0)
		{
			_currentIndex = newIndex;
			return true;
		}

		return false;
	}

	public virtual int GetCurrentSelectedOptionIndex()
	{
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
		{
			// Returns the first matching position, or -1 when nothing is selected or the selection
			// is not in the list.
			for (int currentRow = 0; currentRow < _menuOptions.Length; ++currentRow)
			{
				if (_menuOptions[currentRow] == EventSystem.current.currentSelectedGameObject)
				{
					return currentRow;
				}
			}
		}

		return -1;
	}

	public GameObject GetObject(int index)
	{
		if (index >= 0 && index < _menuOptions.Length)
		{
			return _menuOptions[index];
		}

		return null;
	}

	public GameObject GetSelectedObject()
	{
		// Syncs first, so this returns the live selection when it is in the list, and otherwise
		// the option at the stored index.
		UpdateSelectedOption();
		if (_currentIndex >= 0 && _currentIndex < _menuOptions.Length)
		{
			return _menuOptions[_currentIndex];
		}

		return null;
	}

	public void SelectByIndex(int index)
	{
		if (index < 0 || index >= _menuOptions.Length)
			return;

		// Clearing first makes selecting the already-selected object register again.
		EventSystem.current.SetSelectedGameObject(null);
		_currentIndex = index;
		SelectOption();
	}
	
	public void UpdateCurrentIndexWithLastSelected()
	{
		// Only logs on failure; the stored index is left as it was.
		if (!UpdateSelectedOption())
		{
			MIVAREX.Utility.GDbg.DebugLogWarning("[SimpleCarrouselInputHandler] Failed to update the selected index. There's no Object selected");
		}
	}
}
