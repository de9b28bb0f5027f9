/*
 * Turns touches into swipe events for each finger id. Touches come from Input, or, when UI touches
 * are enabled, from pointer events stored as Touch structs that Update replays each frame. A touch
 * begins a SwipeState; once its offset passes the start threshold on either axis it raises
 * OnSwipeStart, then OnSwipeMoved. When it ends it raises OnSwipeFinished with a direction. The
 * shared _touch field is the touch being processed, so it must be set before HandleTouch runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BetterSwipeDetector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    /// <summary>
    /// Compared per axis, not by distance: with 20, an offset of (15, -21) starts a swipe because
    /// |y| &gt;= 20.
    /// </summary>
    [SerializeField] private float _touchStartThresholdDistance = 20;
    /// <summary>
    /// Applied only to the dominant axis when a finished swipe is classified.
    /// </summary>
    [SerializeField] private float _successfulSwipeThresholdDistance = 150;
    /// <summary>
    /// When true, Update ignores Input touches; when false, the pointer handlers return at once.
    /// </summary>
    [SerializeField] private bool _useUiToches = true;
    /// <summary>
    /// Read by HandleTouch and every handler it calls; they also use its fingerId as the state key.
    /// </summary>
    private Touch _touch;
    /// <summary>
    /// Holds at most one entry per pointer id, because OnPointerDown cancels and removes any
    /// existing entry first.
    /// </summary>
    private List<Touch> _uiTouches = new List<Touch>();
    /// <summary>
    /// Keyed by fingerId; an entry lives from Began until Ended or Canceled.
    /// </summary>
    private Dictionary<int, SwipeState> _states = new Dictionary<int, SwipeState>();
    
    
    public event PositionDelegate OnSwipeStart;
    public event PositionDelegate OnSwipeMoved;
    public event SwipeFinishedDelegate OnSwipeFinished;
    
    public enum SwipeDirection { None, Up, Down, Left, Right }

    private void OnEnable() {
        _uiTouches.Clear();
        _states.Clear();
    }

    /// <summary>
    /// Each started swipe gets a finish with direction None; states are left for OnEnable to clear.
    /// </summary>
    private void OnDisable() {
        foreach (var kv in _states) {
            if (kv.Value.IsStarted) OnSwipeFinished?.Invoke(kv.Key, kv.Value.Offset, SwipeDirection.None);
        }
    }

    private void Update() {
        if (_useUiToches) {
            HandleUITouches();
            return; 
        }
        
        for (int i = 0; i < Input.touchCount; i++) {
            _touch = Input.GetTouch(i);
            HandleTouch();
        }
    }

    private void HandleUITouches() {
        // Walks backwards so RemoveAt does not shift entries not yet visited.
        for (var i = _uiTouches.Count - 1; i >= 0; --i) {
            _touch = _uiTouches[i];
            HandleTouch();
            // Began is processed once and then becomes Stationary, which HandleTouch ignores until
            // a drag changes the phase.
            if (_touch.phase == TouchPhase.Began) {
                _touch.phase = TouchPhase.Stationary;
                _uiTouches[i] = _touch;
            } else if (_touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled) {
                _uiTouches.RemoveAt(i);
            }
        }
    }

    private void OnGUI() {
        foreach (var kv in _states) {
            GUILayout.Label($"{kv.Key}: {kv.Value.IsStarted} ({kv.Value.Offset})");
        }
        
        for (var i = 0; i < _uiTouches.Count; ++i) {
            GUILayout.Label($"Touch {_uiTouches[i].fingerId}: {_uiTouches[i].phase} ({_uiTouches[i].position})");
        }
    }

    private void HandleTouch() {
        // Stationary and any other phase fall through with no effect.
        switch (_touch.phase) {
            case TouchPhase.Began:
                HandleTouchBegan();
                break;
            case TouchPhase.Moved:
                HandleTouchMoved();
                break;
            case TouchPhase.Ended:
                HandleTouchEnded(false);
                break;
            case TouchPhase.Canceled:
                HandleTouchEnded(true);
                break;
        }
    }

    /// <summary>
    /// Replaces any state already held for this finger without raising a finish event.
    /// </summary>
    private void HandleTouchBegan() {
        SwipeState state = new SwipeState {
            StartTime = 0f,
            StartPos = _touch.position,
            CurrentPos = _touch.position,
            IsStarted = false
        };

        // Offset is zero here, so a swipe starts at press only if the start threshold is 0 or
        // less.
        CheckForSwipeStart(ref state);
            
        _states[_touch.fingerId] = state;
    }

    private void HandleTouchMoved() {
        // Moves for a finger with no Began state are ignored.
        if (!_states.TryGetValue(_touch.fingerId, out var state)) return;

        state.CurrentPos = _touch.position;

        // Offsets are measured from the press position, not from where the threshold was crossed.
        if (state.IsStarted) OnSwipeMoved?.Invoke(_touch.fingerId, state.Offset);
        else CheckForSwipeStart(ref state);
            
        _states[_touch.fingerId] = state;
    }

    /// <summary>
    /// A touch that never passed the start threshold is dropped without any event.
    /// </summary>
    private void HandleTouchEnded(bool cancelled) {
        if (!_states.TryGetValue(_touch.fingerId, out var state)) return;

        if (state.IsStarted) {
            state.CurrentPos = _touch.position;
            var offset = state.Offset;

            var direction = cancelled ? SwipeDirection.None : GetSwipeDirection(offset);
            OnSwipeFinished?.Invoke(_touch.fingerId, offset, direction);
        }
            
        _states.Remove(_touch.fingerId);
    }

    private void CheckForSwipeStart(ref SwipeState state) {
        var offset = state.Offset;
        if (Mathf.Abs(offset.x) >= _touchStartThresholdDistance || Mathf.Abs(offset.y) >= _touchStartThresholdDistance) {
            state.IsStarted = true;
            state.StartTime = Time.unscaledTime;
            OnSwipeStart?.Invoke(_touch.fingerId, offset);
        }
    }

    /// <summary>
    /// Example with 150: (-160, 90) gives Left; (100, 40) gives None; equal axes take the vertical
    /// branch.
    /// </summary>
    private SwipeDirection GetSwipeDirection(in Vector2 offset) {
        var absX = Mathf.Abs(offset.x);
        var absY = Mathf.Abs(offset.y);
        if (absX > absY) 
            return absX >= _successfulSwipeThresholdDistance
                ? (offset.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
                : SwipeDirection.None;
        return absY >= _successfulSwipeThresholdDistance
            ? (offset.y > 0 ? SwipeDirection.Up : SwipeDirection.Down)
            : SwipeDirection.None;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        if (!_useUiToches) return;

        // A repeated press with the same pointer id first finishes the old touch as cancelled.
        var index = _uiTouches.FindIndex(t => t.fingerId == eventData.pointerId);
        if (index >= 0) {
            _touch = _uiTouches[index];
            UpdateTouch(eventData, TouchPhase.Canceled);
            HandleTouch();
            _uiTouches.RemoveAt(index);
        }
        
        _touch = new Touch {
            fingerId = eventData.pointerId,
            rawPosition = eventData.position,
            position = eventData.position,
            deltaPosition = Vector2.zero,
            phase = TouchPhase.Began,
            deltaTime = Time.unscaledDeltaTime,
            type = TouchType.Direct
        };

        _uiTouches.Add(_touch);
    }

    void IDragHandler.OnDrag(PointerEventData eventData) {
        if (!_useUiToches) return;
        
        // A zero-delta drag is marked Stationary, so it is not handled as a move.
        UpdateTouch(eventData, eventData.delta.sqrMagnitude >= Mathf.Epsilon ? TouchPhase.Moved : TouchPhase.Stationary);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        if (!_useUiToches) return;
        
        UpdateTouch(eventData, TouchPhase.Ended);
    }

    /// <summary>
    /// Unknown pointer ids are ignored; the edited struct is written back and also left in _touch.
    /// </summary>
    private void UpdateTouch(PointerEventData eventData, TouchPhase phase) {
        var index = _uiTouches.FindIndex(t => t.fingerId == eventData.pointerId);
        if (index < 0) return;

        _touch = _uiTouches[index];
        _touch.position = eventData.position;
        _touch.deltaPosition = eventData.delta;
        _touch.deltaTime = Time.unscaledDeltaTime;
        _touch.phase = phase;
        _uiTouches[index] = _touch;
    }

    /// <summary>
    /// A struct, so the handlers change a copy and must store it back into _states.
    /// </summary>
    private struct SwipeState {
        public float StartTime;
        public Vector2 StartPos;
        public Vector2 CurrentPos;
        public bool IsStarted;
        /// <summary>
        /// Screen space with y upward, so positive y classifies as Up.
        /// </summary>
        public Vector2 Offset => CurrentPos - StartPos;
    }

    public delegate void PositionDelegate(int touchId, Vector2 offset);
    public delegate void SwipeFinishedDelegate(int touchId, Vector2 offset, SwipeDirection direction);
}
