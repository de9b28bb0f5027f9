/*
 * Extends the focusable carousel so that highlighting an item also tweens the parent ScrollRect to
 * bring that item toward the viewport centre. Awake caches the scroll rect's transform and
 * content, which every later centring call reads. Highlighting starts at _startChildIndex rather
 * than zero, and moving left without looping stops at that index. CenterOnItem converts the item
 * and viewport centres into the scroll rect's local space, turns their difference into a
 * normalised offset and animates the horizontal normalised position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using BrisaRa.Store;


public class FocusableCenteredList : FocusableCarousel
{
    /// <summary>
    /// This is the first child that counts as an item: SetHighlightFirstItem starts here, and a
    /// non-looping left move will not go below it.
    /// </summary>
    [SerializeField]
    protected int _startChildIndex = 1;
    [SerializeField]
    protected float _centerItemDuration = 0.5f;
    /// <summary>
    /// Duration in seconds and easing of the DOTween scroll started by CenterOnItem.
    /// </summary>
    [SerializeField]
    protected Ease _centerItemEase = Ease.OutSine;

    protected RectTransform _scrollRectTransform;
    protected RectTransform _scrollRectContent;

    protected override void Awake()
    {
        base.Awake();

        _scrollRectTransform = _parentScrollRect.GetComponent<RectTransform>();
        _scrollRectContent = _parentScrollRect.content;
    }

    public override void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
    {
        base.SetHighlighted(index, forceFocus, skipSFX);

        // If the base call leaves no highlighted option, no scrolling happens.
        if(_highlightedOption != null)
        {
            CenterOnItem(_highlightedOption.GetComponent<RectTransform>());
        }
    }

    public override void SetHighlightFirstItem(bool forceFocus = true, bool skipSFX = false)
    {
        SetHighlighted(_startChildIndex, forceFocus, skipSFX);
    }

    protected override bool TryMoveLeft()
    {
        // With _startChildIndex 1 and index 1 highlighted, 0 < 1 marks it as the first item.
        bool isFirstItem = _highlightedOptionIndex - 1 < _startChildIndex;
        if (!loop && isFirstItem)
        {
            //Correctly set the highlighted option index
            bool isIndexVertified = _highlightedOptionIndex == _highlightedOption.transform.GetSiblingIndex();
            // Before refusing the move, the stored index is resynced to the highlighted object's
            // real sibling position in case the two have drifted apart.
            if (!isIndexVertified)
            {
                _highlightedOptionIndex = _highlightedOption.transform.GetSiblingIndex();
            }

            return false;
        }
        else
        {
            return base.TryMoveLeft();
        }
    }

    /// <summary>
    /// Based on https://answers.unity.com/questions/888176/move-scrollrectcontent-so-a-specific-element-is-c.html
    /// </summary>
    public virtual void CenterOnItem(RectTransform target)
    {
        Vector3 itemCenterPositionInCanvas = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(target));
        Vector3 viewportCenterPositionInCanvas = GetWorldPointInWidget(_scrollRectTransform, GetWidgetWorldPoint(_parentScrollRect.viewport));
        // This is how far the content must move so the item centre lands on the viewport centre.
        // Depth is ignored.
        Vector3 centerOffset = viewportCenterPositionInCanvas - itemCenterPositionInCanvas;
        centerOffset.z = 0;

        // Reset offset on non-scrollable axis
        if (!_parentScrollRect.horizontal)
        {
            centerOffset.x = 0;
        }

        if (!_parentScrollRect.vertical)
        {
            centerOffset.y = 0;
        }

        // Apply offset to content
        // But first we need to clamp it! Otherwise we'd be scrolling out of the scroll area and
        // create blank space
        float viewWidth = _scrollRectContent.rect.size.x - _scrollRectTransform.rect.size.x;
        // viewWidth is how far the content overhangs the scroll rect, and dividing by it turns a
        // pixel offset into a normalised one. Content 1000 wide in a 600 wide rect gives 400, so
        // an offset of 100 becomes 0.25. A zero overhang leaves the offset at zero instead of
        // dividing by zero.
        float newNormalizedPosX = 0;
        if (viewWidth != 0)
        {
            newNormalizedPosX = (centerOffset.x) / viewWidth;
            // Compensating for the area outside of the size of the scrollview
            if (newNormalizedPosX < -1f)
            {
                newNormalizedPosX = -1f;
            }
            else if (newNormalizedPosX > 1f)
            {
                newNormalizedPosX = 1f;
            }
        }

        float viewHeight = _scrollRectContent.rect.size.y - _scrollRectTransform.rect.size.y;
        // The vertical offset is clamped to 0..1, while the horizontal one is clamped to -1..1.
        float newNormalizedPosY = 0;
        if (viewHeight != 0)
        {
            newNormalizedPosY = (centerOffset.y) / viewHeight;
            // Compensating for the area outside of the size of the scrollview.
            if (newNormalizedPosY < 0f)
            {
                newNormalizedPosY = 0f;
            }
            else if (newNormalizedPosY > 1f)
            {
                newNormalizedPosY = 1f;
            }
        }

        Vector2 newNormalizedPos = new Vector2(newNormalizedPosX, newNormalizedPosY);
        // With a current x of 0.5 and a normalised offset of 0.25, the target x is 0.25.
        Vector2 clampedNormalizedPos = _parentScrollRect.normalizedPosition - newNormalizedPos;

        // Unrestricted scroll rects may scroll past their ends, so only the other movement types
        // clamp the target to 0..1.
        if (_parentScrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            clampedNormalizedPos.x = Mathf.Clamp01(clampedNormalizedPos.x);
            clampedNormalizedPos.y = Mathf.Clamp01(clampedNormalizedPos.y);
        }

        // Only the x component is animated.
        _parentScrollRect.DOHorizontalNormalizedPos(clampedNormalizedPos.x, _centerItemDuration).SetEase(_centerItemEase);
    }

    /// <summary>
    /// Returns the world position of the rect's geometric centre rather than its pivot. For a rect
    /// 200 wide with pivot x of 0, the centre lies 100 units right of localPosition.
    /// </summary>
    protected Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has to be included
        var pivotOffsetInCanvas = new Vector3((0.5f - target.pivot.x) * target.rect.size.x, (0.5f - target.pivot.y) * target.rect.size.y, 0);
        var centerOfTargetItem = target.localPosition + pivotOffsetInCanvas;
        //map coordinates to parent space
        return target.parent.TransformPoint(centerOfTargetItem);
    }

    //This is used to get the position of the item relative to the viewport
    protected Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }
}
