/*
 * Keyboard or gamepad navigation over a row or column of carousel options. Move events step to the
 * next or previous active option, make it the EventSystem selection and scroll the ScrollRect to
 * match. The full option array is filtered into a list of valid options, and every navigation
 * index points into that filtered list. Update keeps the index in step when the selection changes
 * some other way, such as by pointer. The index and the keep-selected flag are static, so every
 * instance of this handler shares them.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelEditorCarrouselInputHandler : MenuInputHandler
{
    [SerializeField]
    private GameObject[] _menuOptions = null;
    /// <summary>
    /// Subset of _menuOptions actually used for navigation; rebuilt in OnEnable and SetOptions.
    /// </summary>
    private List<GameObject> _validMenuOptions = new List<GameObject>();
    [SerializeField]
    private bool _IsVertical = false;
    [SerializeField]
    private ScrollRect _scrollRect = null;
    [SerializeField]
    private bool _invertScrollDirection = false;

    public LevelEditorPlaceableObject.Category[] Categories;
    
    private GameObject _previousSelection = null;

    private static int _currentIndex = 0;
    private static bool _keepButtonSelected = false;

    public void ClearOptions()
    {
        // Only the full array is replaced here. The valid list is rebuilt by SetOptions or
        // OnEnable, not by this method or by AddOption.
        _menuOptions = new GameObject[0];
    }

    public void AddOption(GameObject obj)
    {
        // Grows the array by one element per call, copying the existing options first.
        GameObject[] gameObjectsSetupCopy = new GameObject[_menuOptions.Length + 1];
        _menuOptions.CopyTo(gameObjectsSetupCopy, 0);
        gameObjectsSetupCopy[_menuOptions.Length] = obj;
        _menuOptions = gameObjectsSetupCopy;
    }

    public int GetOptionCount()
    {
        return _menuOptions.Length;
    }

    public int GetValidOptionCount()
    {
        return _validMenuOptions.Count;
    }

    public GameObject GetOption(int i)
    {
        // Indexes the full array. This index can differ from the valid-list index used by
        // GetValidOption when some options are inactive.
        return _menuOptions[i];
    }

    public GameObject GetValidOption(int i)
    {
        return _validMenuOptions[i];
    }

    private void OnEnable()
    {
        _previousSelection = null;

        // Sort active vs not active stuff
        SetValidMenuOptions();

        // Vertical carousels listen for up and down moves, horizontal ones for left and right.
        // OnDisable removes the same pair, so the orientation must not change while the component
        // is enabled.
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

    private void OnDisable()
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

    protected void Update()
    {
        if (Albenia.Framework.Helpers.IsNotNull(EventSystem.current))
        {
            // If the selection is not one of the valid options, UpdateSelectedOption leaves the
            // index unchanged.
            if (EventSystem.current.currentSelectedGameObject != GetSelectedOption())
            {
                UpdateSelectedOption();
            }
        }
    }

    int GetPreviousIndex(int index)
    {
        int startIndex = index;
        int retIndex = index;
        do
        {
            retIndex--;
            // Stepping past the start returns to the starting index, which also ends the loop, so
            // navigation does not wrap: from 0, previous stays at 0. Inactive options are skipped;
            // with options 0 to 3 and option 1 inactive, previous from 2 gives 0.
            if (retIndex < 0) { retIndex = index; }
        } while (!_validMenuOptions[retIndex].activeSelf && retIndex != startIndex);

        return retIndex;
    }

    int GetNextIndex(int index)
    {
        int startIndex = index;
        int retIndex = index;
        do
        {
            retIndex++;
            // Mirrors GetPreviousIndex: past the last option it returns to the starting index, so
            // next on the last option stays put.
            if (retIndex >= _validMenuOptions.Count) { retIndex = index; }
        } while (!_validMenuOptions[retIndex].activeSelf && retIndex != startIndex);

        return retIndex;
    }

	public void NavigatePrevious()
	{
		if (CameraTransitionSwitchableView.isDisplayingModal) { return; }

        // Resyncs the index first, so a step starts from a selection made by pointer.
        UpdateSelectedOption();

        // With an empty valid list, 0 < 0 fails, so nothing is stepped or indexed.
        if (_menuOptions != null && _currentIndex < _validMenuOptions.Count)
        {
            _currentIndex = GetPreviousIndex(_currentIndex);
            SelectOption();
        }
    }

    public void NavigateNext()
    {
        if (CameraTransitionSwitchableView.isDisplayingModal) { return; }

        UpdateSelectedOption();

        if (_menuOptions != null && _currentIndex < _validMenuOptions.Count)
        {
            _currentIndex = GetNextIndex(_currentIndex);
            SelectOption();
        }
	}

	private void SelectOption()
	{
        if (_currentIndex < 0) return;

        if (_menuOptions != null && _currentIndex < _validMenuOptions.Count)
        {
            if(Albenia.Framework.Helpers.IsNotNull(EventSystem.current))
            {
                EventSystem.current.SetSelectedGameObject(_validMenuOptions[_currentIndex]);
            }
        }

        if (_menuOptions != null && _currentIndex < _validMenuOptions.Count)
        {
            // The same value drives either the vertical or the horizontal position. Without
            // inversion, the first option ends at normalized 1 and the last at 0.
            if (_scrollRect != null)
            {
                // Maps the index onto 0 to 1, e.g. index 2 of 5 options gives 2/4 = 0.5. A single
                // option stays at the start.
                float scrollPos = _validMenuOptions.Count > 1 ? Mathf.Lerp(0f, 1f, ((float)_currentIndex ) / (_validMenuOptions.Count - 1f)) : 0f;

                if (_invertScrollDirection) scrollPos = 1f - scrollPos; // Scroll pos current goes from Left ot Right (not invered), or 0 - 1
                if (_IsVertical)
                {
                    _scrollRect.verticalNormalizedPosition = 1f - scrollPos; // Can't figure out why it needs to be inverted. 0 is at the bottom of the list.
                }
                else
                {
                    _scrollRect.horizontalNormalizedPosition = 1f - scrollPos; // Can't figure out why it needs to be inverted. 0 is at the bottom of the list.
                }
            }
        }
	}

    public void SetOptions(GameObject[] options)
    {
        _menuOptions = options;
        SetValidMenuOptions();

        SelectOptionIfNoneSelected();
    }

    private void SelectOptionIfNoneSelected()
    {
        // A valid option already selected in the EventSystem is kept. Otherwise the index falls
        // back to 0, or once after KeepButtonSelected to the retained static index, and that
        // option is selected.
        bool isCurrentSelectionValid = UpdateSelectedOption();
        if (!isCurrentSelectionValid)
        {
            if (!_keepButtonSelected)
            {
                _currentIndex = 0;
            }
            // Cleared here, so KeepButtonSelected affects only the next fallback.
            _keepButtonSelected = false;
            SelectOption();
        }
    }

    public void Reset()
    {
        // Unity's editor also calls a method named Reset when the component is reset in the
        // Inspector.
        _currentIndex = 0;
    }

    public void KeepButtonSelected()
    {
        _keepButtonSelected = true;
    }

    // Returns true if the selected option is still valid
    private bool UpdateSelectedOption()
    {
        int currentlySelectedIndex = GetCurrentSelectedOptionIndex();
        if (currentlySelectedIndex != -1)
        {
            _currentIndex = currentlySelectedIndex;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns -1 if no button currently Selected
    /// </summary>
    private int GetCurrentSelectedOptionIndex()
    {
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
        {
            for (int i = 0; i < _validMenuOptions.Count; i++)
            {
                if (_validMenuOptions[i] == EventSystem.current.currentSelectedGameObject)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public GameObject GetSelectedOption()
    {
        // Returns null when the index is outside the valid list, for example after the list
        // shrank.
        if (_currentIndex >= 0 && _currentIndex < _validMenuOptions.Count) return _validMenuOptions[_currentIndex];
        return null;
    }

    private void SetValidMenuOptions()
    {
        _validMenuOptions.Clear();

        // Inactive options are filtered out only while a LevelEditorManager instance exists.
        // Without one, every option counts as valid, active or not.
        var manager = LevelEditorManager.Instance;
        if (manager != null)
        {
            for(int i = 0; i < _menuOptions.Length; ++i)
            {
                if (_menuOptions[i].activeInHierarchy) _validMenuOptions.Add(_menuOptions[i]);
            }
        }
        else
        {
            _validMenuOptions.AddRange(_menuOptions);
        }
    }
}
