/*
 * Extends the sub-menu toggle so hover highlighting waits until the mouse actually moves. This
 * stops a menu that opens or scrolls under a resting cursor from highlighting the item that lands
 * beneath it. A shared static event lets any code re-arm that wait on every live instance, and a
 * separate flag turns hover and click handling off entirely.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelEditorTweenOnToggleSubMenu : TweenOnToggleSubMenu
{
    [SerializeField] private bool  _onStartWaitMouseMove = false;
    [SerializeField] private float _mouseMoveThreshold   = 0.1f;
    
    private bool  _waitMouseMovement                     = true;
    private bool  _canHighlight                          = true;
    public  bool  CanHighlight                           => _canHighlight;
    private Vector2 _cachedMousePos                      = Vector2.zero;
    private bool MouseMoved                              => Vector2.Distance(Input.mousePosition, _cachedMousePos) > _mouseMoveThreshold;
    
    private delegate void OnMouseScrollEvent();

    /// <summary>
    /// Static, so DisableMouseScrollUntilMovement re-arms every instance that subscribed in Awake.
    /// OnDestroy unsubscribes so destroyed menus are not invoked.
    /// </summary>
    private static event OnMouseScrollEvent DisableMouseScrollEvent;
    public static void DisableMouseScrollUntilMovement() => DisableMouseScrollEvent?.Invoke();
    
    protected override void Awake()
    {
        base.Awake();
        DisableMouseScrollEvent += DisableMouseScroll;

        if (_onStartWaitMouseMove)
        {
            DisableMouseScroll();
        }
        else
        {
            EnableMouseScroll();
        }
        
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Runs after Awake and on each re-enable, so the wait is re-armed every time the menu
        // becomes active.
        DisableMouseScroll();
    }

    protected override void OnDestroy()
    {
        DisableMouseScrollEvent -= DisableMouseScroll;
        base.OnDestroy();
    }

    private void DisableMouseScroll()
    {
        _waitMouseMovement = true;
        _cachedMousePos = Input.mousePosition;
    }

    private void EnableMouseScroll()
    {
        _waitMouseMovement = false;
        _cachedMousePos = Input.mousePosition;
    }

    public void ToggleHighlight(bool isEnabled)
    {
        _canHighlight = isEnabled;
    }

    public override void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (!_canHighlight)
            return;
        
        
        // Once the cursor has moved past the threshold, the wait is cleared and the position
        // re-cached, so later entries highlight immediately.
        if (!_waitMouseMovement || MouseMoved)
        {
            
            base.OnPointerEnter(pointerEventData);
            EnableMouseScroll();
        }
    }

    public override void OnPointerClick(PointerEventData pointerEventData)
    {
        if (!_canHighlight)
            return;
        
        // Clicks bypass the movement wait. Entering first makes the clicked item highlighted
        // before the click is handled.
        base.OnPointerEnter(pointerEventData);
        base.OnPointerClick(pointerEventData);
        
    }

    public override void OnPointerMove(PointerEventData pointerEventData)
    {
        
        if (!_canHighlight)
            return;
        
        base.OnPointerMove(pointerEventData);
    }
}
