using System;
using UnityEngine;

/// <summary>
/// Watches the first touch and tells listeners of each finished swipe, with where it started and
/// ended and its main direction. A touch shorter than the threshold is not a swipe.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    public static event Action<SwipeData> OnSwipe;

    [SerializeField] private float _minDistanceForSwipe = 20f;
    private Vector2 _startPosition;

    private void Update()
    {
        if (Input.touchCount == 0) return;
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            _startPosition = touch.position;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            Vector2 delta = touch.position - _startPosition;
            if (Mathf.Abs(delta.x) < _minDistanceForSwipe && Mathf.Abs(delta.y) < _minDistanceForSwipe) return;
            SwipeDirection direction = Mathf.Abs(delta.x) > Mathf.Abs(delta.y)
                ? (delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
                : (delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
            OnSwipe?.Invoke(new SwipeData { StartPosition = _startPosition, EndPosition = touch.position, Direction = direction });
        }
    }
}
