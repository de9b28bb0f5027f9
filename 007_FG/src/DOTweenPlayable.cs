using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// A playable behaviour for animation of DOTween objects on the Timeline Editor.
/// </summary>
[Serializable]
public class DOTweenPlayable : PlayableBehaviour
{
    [Serializable]
    public struct TweenData
    {
        public float Duration;
        public Direction Direction;
        public TransitionType Type;
    }
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
    private enum Edge
    {
        Top,
        Bottom,
        Left,
        Right
    }
    public enum TransitionType
    {
        In,
        Out
    }
    
    public TweenData PlayableTweenData { get; set; }

    private UnityEngine.RectTransform _target;
    private Tweener _tweener;
    private Vector2 _initialPosition;
    private bool _isFirstFrame = true;

    /// <summary>
    /// Called from the first processed frame. An In tween starts off screen and moves to the
    /// original anchored position; an Out tween starts on screen and moves off.
    /// </summary>
    public void Init(RectTransform target)
    {
        _target = target;
        var rectTransform = _target.GetComponent<RectTransform>();
        _initialPosition = rectTransform.anchoredPosition;

        var from = _initialPosition;
        var edgePosition = CalculatePosition(rectTransform);
        
        if (PlayableTweenData.Type == TransitionType.In)
        {
            // The element is placed at the edge now, so the tween below runs from there back to
            // the initial position.
            rectTransform.anchoredPosition = edgePosition;
        }
        else
        {
            // For Out, the tween is later reversed through fullPosition, so its end is set to the
            // edge.
            from = edgePosition;
        }

        // DOAnchorPos tweens to `from`, which for In is the original position, not the start.
        _tweener = rectTransform.DOAnchorPos(from, PlayableTweenData.Duration);

        if (PlayableTweenData.Type == TransitionType.In)
        {
            _target.gameObject.SetActive(true);
        }
        
        Pause();
    }

    /// <summary>
    /// The buffer is shared by every instance, so this is only valid on a single thread.
    /// </summary>
    private static UnityEngine.Vector3[] _tempWorldCorners = new UnityEngine.Vector3[4];

    /// <summary>
    /// Calculates the position of the element off edge screen
    /// </summary>
    /// <param name="rt">Target we're tweening</param>
    /// <returns>New screen position</returns>
    /// <exception cref="Exception"></exception>
    private Vector2 CalculatePosition(RectTransform rt)
    {
        // Throws rather than returning a position, so a timeline bound to an element outside any
        // canvas fails on its first frame.
        var parentCanvas = rt.GetComponentInParent<Canvas>();
        
        if (parentCanvas == null)
        {
            throw new Exception("Trying to tween UI element not attached to a canvas.");
        }

        //  Get the corners of the parent canvas
        var parentTransform = parentCanvas.GetComponent<RectTransform>();
        // The corners are in world space but are written into an anchored position, so the result
        // relies on those spaces lining up.
        parentTransform.GetWorldCorners(_tempWorldCorners);
        var position = _initialPosition;
        // The edge is decided before the switch, and only one axis changes; the other keeps the
        // initial value.
        var edge = GetCalculatedEdge();

        /*  We make sure the target is off screen so it won't crash with the element outside of the scroll rect 
         *   (or anything with a mask near it)
            We aren't taking in account for an object switching to an opposing spot like the one in the right
            as it's not a scase we currently need   */
        
        switch (edge)
        {
            case Edge.Bottom:
                // The element is pushed a full rect height plus the pivot offset past the canvas
                // bottom, so no part of it stays visible.
                position.y = _tempWorldCorners[0].y - (rt.rect.height - rt.rect.yMin);
                break;
            case Edge.Top:
                position.y = _tempWorldCorners[1].y + (rt.rect.height + rt.rect.yMax);
                break;
            case Edge.Right:
                position.x = _tempWorldCorners[2].x + rt.rect.width;
                break;
            case Edge.Left:
                position.x = _tempWorldCorners[0].x - rt.rect.width;
                break;
        }
        
        return position; 
    }
    
    /// <summary>
    /// Calculates edge the target will enter or leave
    /// </summary>
    /// <returns>Off screen spot's name help: Top + TransitionType.In = We start at the top and go to _initialPosition.
    /// Top + TransitionType.Out = _initialPosition and go up.
    /// </returns>
    private Edge GetCalculatedEdge()
    {
        // In names the edge the element enters from, which is opposite the direction of travel;
        // Out names the edge it leaves toward.
        if (PlayableTweenData.Type == TransitionType.In)
        {
            return PlayableTweenData.Direction switch
            {
                Direction.Up => Edge.Bottom,
                Direction.Down => Edge.Top,
                Direction.Left => Edge.Right,
                _ => Edge.Left
            };
        }

        return PlayableTweenData.Direction switch
        {
            Direction.Up => Edge.Top,
            Direction.Down => Edge.Bottom,
            Direction.Left => Edge.Left,
            _ => Edge.Right
        };
    }
    
    private void Pause()
    {
        _tweener?.Pause();
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        _tweener?.Play();
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        base.OnBehaviourPause(playable, info);
        // Pausing the clip puts the target back at its initial position, and hides it for Out.
        Pause();
        ResetTarget();
    }

    public override void OnPlayableDestroy(Playable playable)
    {
        base.OnPlayableDestroy(playable);
        // Only in the editor is the target restored, so scrubbing a timeline leaves no displaced
        // element; in play mode the final pose is kept.
        if (!Application.isPlaying)
        {
            ResetTarget();
        }
    }

    private void ResetTarget()
    {
        if (_target != null)
        {
            _target.anchoredPosition = _initialPosition;
            if (PlayableTweenData.Type == TransitionType.Out)
            {
                _target.gameObject.SetActive(false);
            }
        }
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // Does nothing until a RectTransform is bound to the track.
        if (playerData == null)
            return;
        
        if (_isFirstFrame)
        {
            // Setup waits until the first frame because the binding is only available here.
            Init((RectTransform)playerData);
            _isFirstFrame = false;
        }

        // The tween's position is driven by clip time rather than by DOTween's own clock.
        var normalizedTime = (float)(playable.GetTime() / playable.GetDuration());

        // When transition type is In instead of Tween.ElapsedDirectionalPercentage = 100% we get
        // Tween.ElapsedPercentage = 100% (This makes no difference for In since it will last the reverse amount of time as it Out).
        // Our element will stay at the original pos as it's considered as an In that didn't stat (and didn't reach the same 100% elapsed percentage
        // an Out would to return the element on the original pos).
        // Seemingly the only one working is Tween.elapsedPercentage on 0
        _tweener.fullPosition = normalizedTime * PlayableTweenData.Duration;
    }
}
