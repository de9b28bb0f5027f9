using DG.Tweening;
using Events;
using UnityEngine;
using UnityEngine.EventSystems;

using Helpers = Albenia.Framework.Helpers;
/// <summary>
/// The carrousel handler for the Rulebook Menu used in the Level Editor HUD.
/// Unlike SimpleCarrouselInputHandler, this menu stretches beyond one screen, so
/// it needs to always roll around, might scroll, and has no backwards compatibility with the old OptionHandler.
/// </summary>
public class LevelEditor_RulebookListInputHandler : SimpleCarrouselInputHandler
{
    /// <summary>
    /// True while a directional input that was held when the menu opened is still held. This stops
    /// that held input from moving the list.
    /// </summary>
    private bool _isHoldingOnStart = false;
    
    private Events.EventSystem.Handle _inputScreenOpenedHandle;
    
    private bool HasCurrentVerticalInput
    {
        get
        {
            // if the controller has the stick pulled down, only move if player is pressing a directional input
            return _rewiredPlayer.GetButton(1) ||
                   _rewiredPlayer.GetButton(99) ||
                   _rewiredPlayer.GetButton(VerticalAction);
        }
    }
    
    private void Start()
    {
        // override parent's base method, as we don't want to roll
        Initialise();
        // Must run after Initialise, which sets up _rewiredPlayer, the menu options and the
        // current index.
        _isHoldingOnStart = HasCurrentVerticalInput;

        // Scrolls to a saved position further down the list. Index 0 is already at the top.
        if (Helpers.IsNotNull(_menuOptions) && _currentIndex > 0)
        {
            Scroll();
        }
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        SetMenuInputHandlerEventsRegistered(true);
    }
    
    private void SetMenuInputHandlerEventsRegistered(bool enable)
    {
        // subscribe to abstract menuinputhandler events
        if (enable)
        {
            onCancel += OnClose;
            onMoveLeft += PreviousOption;
            onMoveRight += NextOption;
            onSelect += DoSelect;

            // The handle is kept so OnDisable can deregister this exact registration.
            _inputScreenOpenedHandle = Broadcaster.Instance.Register<LevelEditorRulebookOpenInputScreen>(Refocus);
        }
        else
        {
            onCancel -= OnClose;
            onMoveLeft -= PreviousOption;
            onMoveRight -= NextOption;
            onSelect -= DoSelect;
            
            Broadcaster.Instance.Deregister(_inputScreenOpenedHandle);
        }
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        SetMenuInputHandlerEventsRegistered(false);
    }
    
    private void OnClose()
    {
        SendUIEvent(RulebookMenuUIEvent.UIEventType.Close);
    }

    private void Refocus(LevelEditorRulebookOpenInputScreen evt)
    {
        // Takes focus back once the input screen closes.
        if (!evt.open)
        {
            SelectOption();
        }
    }

    /// <summary>
    /// Left and right do not move the selection. They send increment and decrement events, which
    /// change the value of the selected rule.
    /// </summary>
    private void PreviousOption()
    {
        SendUIEvent(RulebookMenuUIEvent.UIEventType.Decrement);
    }

    private void NextOption()
    {
        SendUIEvent(RulebookMenuUIEvent.UIEventType.Increment);
    }

    private void DoSelect()
    {
        SendUIEvent(RulebookMenuUIEvent.UIEventType.ChangeValue);
    }
    
    private void SendUIEvent(RulebookMenuUIEvent.UIEventType type)
    {
        if (type == RulebookMenuUIEvent.UIEventType.Close)
        {
            // send open/close event
            Broadcaster.Instance.RaiseEvent(new LevelEditorOpenRulebookEvent());
            return;
        }
        
        Broadcaster.Instance.RaiseEvent(new RulebookMenuUIEvent(type, 0));
    }

    // we want to override this because unlike simple carrousel handler, the controller should ignore all vertical input
    protected override void UpdateInput()
    {
        base.UpdateInput();

        if (_isHoldingOnStart)
        {
            // Stays true until the held input is released, then never re-arms.
            _isHoldingOnStart = HasCurrentVerticalInput;
        }
    }
    
    /*
     * Select Previous option down the list, and stop scroll view if this is the first option
     */
    public override void NavigatePrevious()
    {
        if (_isHoldingOnStart)
        {
            return;
        }

        base.NavigatePrevious();
        Scroll();        
    }
    
    /*
	 * Select The next option down the list, and stop scroll view if this is the last option
     */
    public override void NavigateNext()
    {
        if (_isHoldingOnStart)
        {
            return;
        }
        
        base.NavigateNext();
        Scroll();
    }
    
    /*
     * SelectOption override - selects the option at _currentIndex directly, without the carrousel's base behaviour.
     */
    public override void SelectOption(bool allowAnimation = true)
    {
        UnityEngine.EventSystems.EventSystem system;
        
        //select the new option
        if(_menuOptions != null && _currentIndex < _menuOptions.Length)
        {
            system = UnityEngine.EventSystems.EventSystem.current;
            if(Helpers.IsNotNull(system))
                system.SetSelectedGameObject(_menuOptions[_currentIndex]);
        }    
        
    }
    
    private void Scroll()
    {
        if (_scrollRect != null)
        {
            // Maps the index to a normalised scroll position from 0 to 1, inverted because the top
            // of the list is 1. For example, index 2 of 5 gives 0.5. A single-option list divides
            // by zero.
            float pos = Mathf.Lerp(0, 1, _currentIndex / ((float)_menuOptions.Length-1));
            _scrollRect.DOVerticalNormalizedPos(1f-pos, _centerItemDuration).SetEase(_centerItemEase);
        }
    }
}
