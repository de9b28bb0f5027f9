using System;
using Rewired;
using UnityEngine;

/// <summary>
/// Base for a menu's controller input. While its view is focused, InFocusUpdate reads the menu
/// player's navigation axes and raises one move event per press, repeating after a longer first
/// delay and then a shorter one while the direction is held; submit and cancel raise onSelect and
/// onCancel. Subclasses subscribe to the events and may extend the navigation or misc input.
/// </summary>
public class MenuInputHandler : MonoBehaviour
{
    /// <summary>
    /// Axis values at or below this count as no input.
    /// </summary>
    private const float NavigationDeadZone = 0.5f;

    public event Action onMoveUp;
    public event Action onMoveDown;
    public event Action onMoveLeft;
    public event Action onMoveRight;
    public event Action onSelect;
    public event Action onCancel;

    [SerializeField]
    private InputHandlersManager.InputHandlerType _inputHandlerType = InputHandlersManager.InputHandlerType.None;

    /// <summary>
    /// Action ids of the navigation axes; -1 turns that axis off.
    /// </summary>
    [SerializeField]
    protected int HorizontalAction = RewiredConsts.Action.Menu_UIHorizontal;
    [SerializeField]
    protected int VerticalAction = RewiredConsts.Action.Menu_UIVertical;

    [SerializeField]
    protected float _navigationInputCooldown = 0.15f;
    [SerializeField]
    protected float _navigationHoldFirstInputCooldown = 0.4f;

    protected Player _rewiredPlayer;
    protected bool _canAcceptNavigationInput = true;
    protected float _cooldownTimeRemaining;

    public InputHandlersManager.InputHandlerType InputHandlerType => _inputHandlerType;

    /// <summary>
    /// True from the first move of a held direction until it is released.
    /// </summary>
    public bool IsHoldingNavigationInput { get; protected set; }

    /// <summary>
    /// Menus are driven by the first player.
    /// </summary>
    public virtual void Initialise()
    {
        if (ReInput.isReady)
        {
            _rewiredPlayer = ReInput.players.GetPlayer(0);
        }
    }

    public virtual void InFocusUpdate()
    {
        if (!enabled)
        {
            return;
        }

        if (_rewiredPlayer == null)
        {
            Initialise();
            if (_rewiredPlayer == null)
            {
                return;
            }
        }

        if (!_canAcceptNavigationInput)
        {
            _cooldownTimeRemaining -= Time.unscaledDeltaTime;
            if (_cooldownTimeRemaining <= 0f)
            {
                _canAcceptNavigationInput = true;
            }
        }

        UpdateInput();
    }

    /// <summary>
    /// One frame of input: navigation, then the misc buttons. Subclasses add their own input after
    /// the base call.
    /// </summary>
    protected virtual void UpdateInput()
    {
        UpdateNavigationInput();
        UpdateMiscInput();
    }

    /// <summary>
    /// Returns whether a navigation direction is held this frame, whether or not it moved.
    /// </summary>
    protected virtual bool UpdateNavigationInput()
    {
        float x = HorizontalAction > -1 ? _rewiredPlayer.GetAxisRaw(HorizontalAction) : 0f;
        float y = VerticalAction > -1 ? _rewiredPlayer.GetAxisRaw(VerticalAction) : 0f;

        if (Mathf.Abs(x) <= NavigationDeadZone && Mathf.Abs(y) <= NavigationDeadZone)
        {
            // Releasing the direction lets the next press move at once.
            IsHoldingNavigationInput = false;
            _canAcceptNavigationInput = true;
            _cooldownTimeRemaining = 0f;
            return false;
        }

        if (!_canAcceptNavigationInput)
        {
            return true;
        }

        // Only the stronger axis moves, so a diagonal gives one step.
        if (Mathf.Abs(y) >= Mathf.Abs(x))
        {
            if (y > 0f) onMoveUp?.Invoke(); else onMoveDown?.Invoke();
        }
        else
        {
            if (x > 0f) onMoveRight?.Invoke(); else onMoveLeft?.Invoke();
        }

        _canAcceptNavigationInput = false;
        _cooldownTimeRemaining = IsHoldingNavigationInput ? _navigationInputCooldown : _navigationHoldFirstInputCooldown;
        IsHoldingNavigationInput = true;
        return true;
    }

    protected virtual void UpdateMiscInput()
    {
        if (_rewiredPlayer.GetButtonDown(RewiredConsts.Action.Menu_UISubmit))
        {
            onSelect?.Invoke();
        }

        if (_rewiredPlayer.GetButtonDown(RewiredConsts.Action.Menu_UICancel))
        {
            OnCancel();
        }
    }

    public void OnCancel()
    {
        onCancel?.Invoke();
    }

    public bool IsCurrentlyUsingMouse()
    {
        Controller controller = ReInput.isReady ? ReInput.controllers.GetLastActiveController() : null;
        return controller != null && controller.type == ControllerType.Mouse;
    }

    protected virtual void OnDestroy()
    {
        onMoveUp = null;
        onMoveDown = null;
        onMoveLeft = null;
        onMoveRight = null;
        onSelect = null;
        onCancel = null;
    }
}
