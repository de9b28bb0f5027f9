/*
 * Carousel input handler for the undo list. It ignores navigation until a short delay has passed.
 * If a move or vertical action is held at that moment, it keeps ignoring navigation until all of
 * them are released, so a held button does not scroll the list as it opens. Start initialises,
 * begins the delay coroutine and scrolls to a nonzero starting index. OnEnable restarts the delay
 * if it never completed, and OnDisable stops it. Navigation is also blocked while the level editor
 * is restoring, and each move animates the scroll rect toward the current option.
 */
using System.Collections;
using DG.Tweening;
using BrisaRa;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;

public class LevelEditor_UndoListInputHandler : SimpleCarrouselInputHandler
{
    /// <summary>
    /// Action ids polled together with the vertical action when checking for held input.
    /// </summary>
    private const int MoveDownActionId = 1;
    private const int MoveUpActionId = 99;

    private bool _isHoldingOnStart = true;
    private bool _readyForInput = false;

    /// <summary>
    /// Kept so OnDisable can stop the pending delay; cleared once it is stopped.
    /// </summary>
    private IEnumerator _checkRoutine;

    //====================================================
    // Unity Event Functions
    //----------------------------------------------------

    private void Start()
    {
        Initialise();
        _checkRoutine = CheckInputOnStart();
        StartCoroutine(_checkRoutine);
        if (_menuOptions != null && _currentIndex > 0)
        {
            Scroll();
        }
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Restarts only when the check never finished, for example when the object was disabled
        // during the delay.
        if (!_readyForInput)
        {
            _checkRoutine = CheckInputOnStart();
            StartCoroutine(_checkRoutine);
        }
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        if (Helpers.IsNotNull(_checkRoutine))
        {
            StopCoroutine(_checkRoutine);
            _checkRoutine = null;
        }
    }
    
    //====================================================
    // Private Methods
    //----------------------------------------------------


    private IEnumerator CheckInputOnStart()
    {
        // Waits 0.25 seconds, then records whether any of the three actions is still down.
        yield return new WaitForSeconds(0.25f);
        _canAcceptNavigationInput = true;
        _isHoldingOnStart = (LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, MoveDownActionId, LevelEditorInputPriorityController.Classification.UndoRedo) ||
                            LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, MoveUpActionId, LevelEditorInputPriorityController.Classification.UndoRedo)) ||
                            LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, VerticalAction, LevelEditorInputPriorityController.Classification.UndoRedo);
        _readyForInput = true;
    }
    
    protected override void UpdateInput()
    {
        if (_readyForInput == false)
        { // not ready for input, yet
            return;
        }
        
        if (_isHoldingOnStart == false)
        {
            base.UpdateInput();
            return;
        }

        // Stays blocked until all three actions read as released; then it clears the flag and
        // handles this frame's input.
        if (_isHoldingOnStart
            && !LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, MoveDownActionId, LevelEditorInputPriorityController.Classification.UndoRedo)
            && !LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, MoveUpActionId, LevelEditorInputPriorityController.Classification.UndoRedo)
            && !LevelEditorInputPriorityController.Instance.GetButton(_rewiredPlayer, VerticalAction, LevelEditorInputPriorityController.Classification.UndoRedo))
        {
            _isHoldingOnStart = false;
            base.UpdateInput();
        }
    }

    private void Scroll()
    {
        if (_scrollRect != null)
        {
            // Maps the index to 0..1 across the list, e.g. index 2 of 5 options gives 2 / 4 = 0.5.
            // A single option stays at the top.
            float normalizedPosition = _menuOptions.Length > 1 ? Mathf.Lerp(0f, 1f, _currentIndex / (_menuOptions.Length - 1f)) : 0f;
            // Scroll rect vertical position 1 is the top, so the value is inverted and index 0
            // scrolls to the top.
            _scrollRect.DOVerticalNormalizedPos(1f - normalizedPosition, _centerItemDuration).SetEase(_centerItemEase);
        }
    }

    //====================================================
    // Public Virtual Methods
    //----------------------------------------------------

    public override void NavigatePrevious()
    {
        // Ignores navigation while a held input from opening is pending or the editor is
        // restoring.
        if (_isHoldingOnStart || FG.Common.LevelEditorManager.Instance.IsRestoring)
        {
            return;
        }
        
        base.NavigatePrevious();
        Scroll();
    }
    
    public override void NavigateNext()
    {
        if (_isHoldingOnStart || FG.Common.LevelEditorManager.Instance.IsRestoring)
        {
            return;
        }
        
        base.NavigateNext();
        Scroll();
    }

    /// <summary>
    /// Only focuses the current option in the EventSystem, without reading allowAnimation, and only
    /// when the index is in range and an EventSystem exists.
    /// </summary>
    public override void SelectOption(bool allowAnimation = true)
    {
        EventSystem eventSystem = EventSystem.current;
        if (_menuOptions != null && _currentIndex < _menuOptions.Length && Helpers.IsNotNull(eventSystem))
        {
            eventSystem.SetSelectedGameObject(_menuOptions[_currentIndex]);
        }
    }
}
