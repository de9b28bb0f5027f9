/*
 * Routes parameter-menu input to the selected node: left and right become Decrement and Increment
 * events, cancel becomes Close and select becomes ButtonSelect, each raised for the GameObject at
 * _currentIndex. Holding a direction shortens the repeat cooldown along an animation curve, scaled
 * by the node's own modifier. Held on-screen step buttons, reported through IncrementClick,
 * DecrementClick and ReleaseClick events, repeat steps under the same cooldown. From enabling, all
 * input is ignored until the open button is first seen released. Clicks on nodes arrive as
 * NodeSelected events and move _currentIndex to match.
 */
using Events;
using Rewired;
using UnityEngine;
using Albenia.Framework;

public class ParametersMenuInputHandler : SimpleCarrouselInputHandler
{
    /// <summary>
    /// Rewired action IDs read in UpdateInput; the defaults can be overridden in the inspector.
    /// </summary>
    [SerializeField]
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    private int _closeParametersButton = 231;
    [SerializeField]
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    private int _openParametersButton = 205;

    private bool _isOpening = true;

    [SerializeField]
    [Tooltip("Time will be discretized into # times value changes, Y axis is multiplied by _navigationInputCooldown for current cooldown")]
    private AnimationCurve _navigationCooldownDecreaseAcceleration;

    private enum ClickState
    {
        Released,
        ClickRight,
        ClickLeft,
    }
    /// <summary>
    /// Cooldown as configured, cached in Awake so acceleration can scale from it and reset back to
    /// it.
    /// </summary>
    private float _startNavigationInputCooldown = 0f;
    /// <summary>
    /// Steps made during the current hold; it indexes the acceleration curve and returns to 0 when
    /// the hold ends.
    /// </summary>
    private int _timesSequentiallyChanged = 0;
    private ClickState _clickState = ClickState.Released;

    /// <summary>
    /// Both are cached by CheckAcceleration for the node at _currentIndex.
    /// </summary>
    private bool _canAccelerate = false;
    private IParameterAccelerationNode _selectedAccelerationNode;

    private void Awake()
    {
        _startNavigationInputCooldown = _navigationInputCooldown;
    }

    protected override void OnEnable()
    {
        _isOpening = true;
        base.OnEnable();

        onMoveRight += OnRight;
        onMoveLeft += OnLeft;
        onCancel += OnClose;
        onSelect += OnButtonSelect;

        Broadcaster.Instance.Register<ParameterMenuUIEvent>(ParamMenuEvent);
    }

    /// <summary>
    /// Removes what OnEnable added, so repeated enable cycles do not stack handlers.
    /// </summary>
    protected override void OnDisable()
    {
        onMoveRight -= OnRight;
        onMoveLeft -= OnLeft;
        onCancel -= OnClose;
        onSelect -= OnButtonSelect;

        base.OnDisable();

        Broadcaster.Instance.Deregister<ParameterMenuUIEvent>(ParamMenuEvent);
    }

    private void OnLeft()
    {
        SendUIEventForSelectedParam(ParameterMenuUIEvent.UIEventType.Decrement);
        IncrementNavCooldown();
    }

    private void OnRight()
    {
        SendUIEventForSelectedParam(ParameterMenuUIEvent.UIEventType.Increment);
        IncrementNavCooldown();
    }

    /// <summary>
    /// Applies only while a direction is held. After the 4th step, with a base of 0.3, a curve
    /// value of 0.5 and a node modifier of 0.8, the cooldown becomes 0.3 × 0.5 × 0.8 = 0.12. A
    /// missing node counts as modifier 1, and non-accelerating nodes keep the base.
    /// </summary>
    private void IncrementNavCooldown()
    {
        if (IsHoldingNavigationInput)
        {
            _timesSequentiallyChanged++;
            
            if (_canAccelerate)
            {
                float accelerateMod = _navigationCooldownDecreaseAcceleration.Evaluate(_timesSequentiallyChanged);
                float selectedParamCooldownMod = Helpers.IsNull(_selectedAccelerationNode) ? 1 : _selectedAccelerationNode.GetCooldownModifier();
                _navigationInputCooldown = _startNavigationInputCooldown * accelerateMod * selectedParamCooldownMod;
            }
            else
            {
                _navigationInputCooldown = _startNavigationInputCooldown;
            }
        }
    }

    private void OnClose()
    {
        SendUIEventForSelectedParam(ParameterMenuUIEvent.UIEventType.Close);
    }

    private void SendUIEventForSelectedParam(ParameterMenuUIEvent.UIEventType type)
    {
        Broadcaster.Instance.RaiseEvent(new ParameterMenuUIEvent(type, GetSelectedObjectByIndex()));
    }

    /// <summary>
    /// A held step-button click steps whenever navigation input is accepted and reports a change
    /// without running base carousel navigation; otherwise the base decides.
    /// </summary>
    protected override bool UpdateNavigationInput()
    {
        if (_canAcceptNavigationInput)
        {
            bool didChangeSelectedOption = false;
            if (_clickState == ClickState.ClickRight)
            {
                OnRight();
                didChangeSelectedOption = true;
            }
            else if (_clickState == ClickState.ClickLeft)
            {
                OnLeft();
                didChangeSelectedOption = true;
            }

            if (didChangeSelectedOption)
            {
                return true;
            }
        }
        return base.UpdateNavigationInput();
    }

    protected override void UpdateInput()
    {
        // The &= makes this a latch: once the button is seen up, _isOpening stays false until
        // OnEnable sets it again, so a press held from before enabling is ignored until it is
        // released.
        _isOpening &= _rewiredPlayer.GetButton(_openParametersButton);

        if (_isOpening)
        {
            return;
        }

        // State from before base.UpdateInput, used to restore the hold that a step-button click
        // keeps alive after the base update may have overwritten it.
        bool prevHeldNav = IsHoldingNavigationInput;
        bool prevHeldClick = _clickState != ClickState.Released;
        float prevCooldown = _cooldownTimeRemaining;

        if (_rewiredPlayer != null)
        {
            // Close is checked before base input, so pressing it ends this frame's handling at
            // once.
            if (_rewiredPlayer.GetButtonDown(_closeParametersButton))
            {
                OnCancel();
                return;
            }
        }

        base.UpdateInput();

        // If the click was just released, navigation is allowed at once with no cooldown. If it is
        // still held, the hold is kept and the cooldown counts down from the larger of the old and
        // new values, e.g. max(0.2, 0.12) − 0.016 = 0.184, and input is accepted once it reaches
        // 0.
        if (prevHeldClick)
        {
            if (_clickState == ClickState.Released)
            {
                _canAcceptNavigationInput = true;
                IsHoldingNavigationInput = false;
                _cooldownTimeRemaining = 0f;
            }
            else
            {
                _canAcceptNavigationInput = false;
                IsHoldingNavigationInput = true;
                _cooldownTimeRemaining = Mathf.Max(Mathf.Max(prevCooldown, _cooldownTimeRemaining) - Time.deltaTime, 0f);

                if (_cooldownTimeRemaining <= 0f)
                {
                    _canAcceptNavigationInput = true;
                }
            }
        }

        // The end of a hold restores the base cooldown and restarts the acceleration count.
        if (prevHeldNav && !IsHoldingNavigationInput)
        {
            _timesSequentiallyChanged = 0;
            _navigationInputCooldown = _startNavigationInputCooldown;
        }
    }

    /// <summary>
    /// Announces the new index together with its node, then re-evaluates whether that node
    /// accelerates.
    /// </summary>
    public override void SelectOption(bool allowAnimation)
    {
        base.SelectOption(allowAnimation);
        Broadcaster.Instance.RaiseEvent(new ParameterMenuUIEvent(_currentIndex, GetSelectedObjectByIndex()));

        CheckAcceleration();
    }

    /// <summary>
    /// Nodes without an IParameterAccelerationNode component never accelerate; with no selected
    /// object, acceleration is turned off but the cached node is kept.
    /// </summary>
    private void CheckAcceleration()
    {
        var selectedObj = GetSelectedObjectByIndex();
        if (Helpers.IsNotNull(selectedObj))
        {
            _selectedAccelerationNode = selectedObj.GetComponent<IParameterAccelerationNode>();
            _canAccelerate = Helpers.IsNotNull(_selectedAccelerationNode) && _selectedAccelerationNode.CanAccelerate();
        }
        else
        {
            _canAccelerate = false;
        }
    }

    private void ParamMenuEvent(ParameterMenuUIEvent e)
    {
        // used for floating labels
        if (e.EventType == ParameterMenuUIEvent.UIEventType.NodeSelected && _menuOptions[_currentIndex] != e.ParameterNode)
        {
            // Finds the clicked node in _menuOptions and makes it current, cancelling any held
            // click; a node not in the list changes nothing.
            for (int i = 0; i < _menuOptions.Length; i++)
            {
                GameObject t = _menuOptions[i];
                if (t != e.ParameterNode) { continue; }
                _clickState = ClickState.Released;
                _currentIndex = i;
                Broadcaster.Instance.RaiseEvent(new ParameterMenuUIEvent(_currentIndex, t));
                CheckAcceleration();
                break;
            }
        }
        // used for repeat button clicks
        switch (e.EventType)
        {
            case ParameterMenuUIEvent.UIEventType.IncrementClick:
                {
                    _clickState = ClickState.ClickRight;
                    break;
                }
            case ParameterMenuUIEvent.UIEventType.DecrementClick:
                {
                    _clickState = ClickState.ClickLeft;
                    break;
                }
            case ParameterMenuUIEvent.UIEventType.ReleaseClick:
                {
                    _clickState = ClickState.Released;
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Returns null when _currentIndex lies outside _menuOptions, so events are then raised with no
    /// node.
    /// </summary>
    private GameObject GetSelectedObjectByIndex()
    {
        if (_currentIndex < 0 || _currentIndex >= _menuOptions.Length)
        {
            return null;
        }

        return _menuOptions[_currentIndex];
    }
    private void OnButtonSelect()
    {
        SendUIEventForSelectedParam(ParameterMenuUIEvent.UIEventType.ButtonSelect);
    }
}
