/*
 * Lays out the children of a horizontal or vertical group fed by a CollectionBinding inside a
 * ScrollRect, reusing a small set of live item views for a longer, looping collection. Derived
 * classes route the layout callbacks into CalcAlongAxis, which measures totals as if every
 * collection item existed, and SetChildrenAlongAxis, which places the live children shifted past
 * culled slots. On scroll, TryUpdateElements turns the normalized value into a pixel position and
 * a slot count, and asks the binding for next or previous items while adjusting the centering and
 * culled counters. Binding events toggle IsCollectionReady and the parent group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;

[RequireComponent(typeof(CollectionBinding))]
public abstract class HorizontalOrVerticalLoopCollectionBindingLayoutGroup : HorizontalOrVerticalLayoutGroup
{
    /// <summary>
    /// Largest pixel difference IsScrollRectUpdated allows between the content's sizeDelta and the
    /// expected content size.
    /// </summary>
    protected const float ScrollRectTolerance = 0.1f;

    /// <summary>
    /// Rebuilt by CalculateLayoutInputHorizontal and read by every measuring and placing step;
    /// holds only children that take part in layout.
    /// </summary>
    protected List<RectTransform> _rectChildren = new List<RectTransform>();

    /// <summary>
    /// Check if collection is ready to perform calculations based on immediate items.
    /// </summary>
    public bool IsCollectionReady { get; set; }
    
    /// <summary>
    /// Set from this GameObject in Awake when not assigned; OnEnable and OnDisable skip event
    /// wiring while it is null.
    /// </summary>
    protected CollectionBinding _collectionBinding;

    [SerializeField]
    protected ScrollRect _scrollRect;

    [SerializeField]
    protected int _extraElementsToShow;
	
    [SerializeField]
    protected bool _disableElementsOutOfContent;
    
    [SerializeField]
    protected HorizontalOrVerticalLayoutGroup _parentHorizontalOrVerticalLayoutGroup;

    /// <summary>
    /// Get item size in grid.
    /// </summary>
    protected float _itemSize;
    
    /// <summary>
    /// Get item size in grid with padding calculated
    /// </summary>
    protected float _itemSizePlusPadding;
    
    /// <summary>
    /// Amount of elements are culled out of ScrollRect viewport.
    /// Used for fast checking if the element should be added back (sides of scrollrect viewport).
    /// </summary>
    protected int _cachedElementsCulled;
    
    /// <summary>
    /// Amount of elements are out of ScrollRect viewport to properly center the collection.
    /// Used for fast checking so no 'double-negation' on element check should be done due to
    /// having positive outputs on both ChildIndex and CachedElementsCulled.
    /// </summary>
    protected int _currentElementsToCenter;
    
    /// <summary>
    /// The amount of element outside content and counted as the first visible element.
    /// This is used to handle the loop and return the center element position if loop is required to show.
    /// </summary>
    protected virtual int LeftElementsOutsideContent => _currentElementsToCenter + _cachedElementsCulled;

    /// <summary>
    /// Per-axis totals cached by CalcAlongAxis, index 0 horizontal and 1 vertical; _totalPreferred
    /// also feeds the scroll target, content size and IsScrollRectUpdated.
    /// </summary>
    protected Vector2 _totalMin;
    protected Vector2 _totalPreferred;
    protected Vector2 _totalFlexible;
    
    /// <summary>
    /// Check if scrollRect need to be refresh. In axis 0 is for HorizontalScroll and 1 for VerticallScroll.
    /// </summary>
    private Vector2 _shouldRefreshScrollRect;

    /// <summary>
    /// Check that it will refresh once when coming into this collection binding for a parent HorizontalOrVerticalLayoutGroup.
    /// </summary>
    private bool _wasParentRefreshed;
    
    protected List<RectTransform> rectChildren => _rectChildren;

    /// <summary>
    /// Resolves the binding and ScrollRect before OnEnable subscribes to binding events.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (_collectionBinding == null)
        {
            _collectionBinding = GetComponent<CollectionBinding>();
        }

        if (_scrollRect == null)
        {
            _scrollRect = GetComponentInParent<ScrollRect>();
        }
    }

    /// <summary>
    /// Subscribes to the binding's ready and new-value events; OnDisable removes the same handlers,
    /// so repeated enable cycles do not stack subscriptions.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (_collectionBinding != null)
        {
            _collectionBinding.OnCollectionReady += OnCollectionReady;
            _collectionBinding.OnHandlingNewValue += OnHandlingNewValue;
        }
    }

    protected override void OnDisable()
    {
        if (_collectionBinding != null)
        {
            _collectionBinding.OnCollectionReady -= OnCollectionReady;
            _collectionBinding.OnHandlingNewValue -= OnHandlingNewValue;
        }
        base.OnDisable();
    }

    /// <summary>
    /// Builds the child list itself instead of the base one, so an inactive child that carries a
    /// ViewModel still counts as a layout slot. The driven-property tracker is cleared at the end
    /// of the pass.
    /// </summary>
    public override void CalculateLayoutInputHorizontal()
    {
        _rectChildren.Clear();
        List<Component> foundComponents = UnityInternalListPool<Component>.Get();
        
        for (int i = 0; i < rectTransform.childCount; i++)
        {
            Transform child = rectTransform.GetChild(i);
            RectTransform rectTransformChild = child.GetComponent<RectTransform>();
            
            ViewModel viewModel = child.GetComponent<ViewModel>();
            // Children without a RectTransform are always skipped; inactive ones are skipped only
            // when they have no ViewModel.
            if (rectTransformChild == null || (viewModel == null && !rectTransformChild.gameObject.activeInHierarchy))
            {
                continue;
            }

            rectTransformChild.GetComponents(typeof(ILayoutIgnorer), foundComponents);

            // A child with no ILayoutIgnorer is always laid out.
            if (foundComponents.Count == 0)
            {
                _rectChildren.Add(rectTransformChild);
                continue;
            }

            // The child is added once, as soon as any one ignorer does not ignore layout; if every
            // ignorer ignores it, it is left out.
            for (int j = 0; j < foundComponents.Count; j++)
            {
                ILayoutIgnorer ignorer = (ILayoutIgnorer)foundComponents[j];

                if (ignorer.ignoreLayout)
                {
                    continue;
                }

                _rectChildren.Add(rectTransformChild);
                break;
            }
        }

        // Returns the pooled list for the next pass.
        UnityInternalListPool<Component>.Release(foundComponents);
        m_Tracker.Clear();
    }

    /// <summary>
    /// On the stacking axis sums each item's min, preferred and flexible size plus spacing; on the
    /// cross axis keeps the largest child plus padding. Results go to the layout system and to the
    /// cached totals. Example: vertical group, 3 live children 100 high, collection size 10,
    /// spacing 10, padding 20 in total: preferred = 20 + 10 × (100 + 10) − 10 = 1110.
    /// </summary>
    protected void CalcAlongAxis(int axis, bool isVertical)
    {
        float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
        bool controlSize = (axis == 0 ? m_ChildControlWidth : m_ChildControlHeight);
        bool useScale = (axis == 0 ? m_ChildScaleWidth : m_ChildScaleHeight);
        bool childForceExpand = (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight);

        float totalMin = combinedPadding;
        float totalPreferred = combinedPadding;
        float totalFlexible = 0;

        // True for the cross axis: the horizontal axis of a vertical group or the vertical axis of
        // a horizontal group.
        bool alongOtherAxis = (isVertical ^ (axis == 1));

        int rectChildrenCount = rectChildren.Count;

        // Updates which can be done so the total sizes can be calculated when creating new items as needed.
        if (rectChildren.Count > 0 && _collectionBinding.CollectionSize > rectChildren.Count)
        {
            rectChildrenCount = _collectionBinding.CollectionSize;
        }

        for (var i = 0; i < rectChildrenCount; i++)
        {
            // Wraps onto the live children to stand in for items that do not exist yet. The
            // loop does not run when there are no live children.
            int normalizedChildIndex = i % rectChildren.Count;
            RectTransform child = rectChildren[normalizedChildIndex];
            
            GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);

            if (useScale)
            {
                float scaleFactor = child.localScale[axis];
                min *= scaleFactor;
                preferred *= scaleFactor;
                flexible *= scaleFactor;
            }

            if (alongOtherAxis)
            {
                // Cross axis: the group is as large as its largest child plus padding.
                totalMin = Mathf.Max(min + combinedPadding, totalMin);
                totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                totalFlexible = Mathf.Max(flexible, totalFlexible);
            }
            else
            {
                // Stacking axis: each item adds its size and one spacing; the trailing spacing is
                // taken off after the loop.
                totalMin += min + spacing;
                totalPreferred += preferred + spacing;

                // Increment flexible size with element's flexible size.
                totalFlexible += flexible;
            }
        }

        if (!alongOtherAxis)
        {
            totalMin -= spacing;
            totalPreferred -= spacing;
        }

        // Keeps preferred from dropping below min.
        totalPreferred = Mathf.Max(totalMin, totalPreferred);
        SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        
        _totalMin[axis] = totalMin;
        _totalPreferred[axis] = totalPreferred;
        _totalFlexible[axis] = totalFlexible;
    }

    /// <summary>
    /// Places the live children. On the cross axis each child fills the inner size, clamped between
    /// its min and either its preferred or, if flexible, the full size, and is aligned by
    /// GetStartOffset. On the stacking axis children are stacked from the leading padding, first
    /// moved forward by GetPositionOffset so culled slots keep their space.
    /// </summary>
    protected void SetChildrenAlongAxis(int axis, bool isVertical)
    {
        float size = rectTransform.rect.size[axis];
        bool controlSize = (axis == 0 ? m_ChildControlWidth : m_ChildControlHeight);
        bool useScale = (axis == 0 ? m_ChildScaleWidth : m_ChildScaleHeight);
        bool childForceExpand = (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight);
        float alignmentOnAxis = GetAlignmentOnAxis(axis);

        bool alongOtherAxis = (isVertical ^ (axis == 1));
        if (alongOtherAxis)
        {
            float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);

            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);

                float scaleFactor = useScale ? child.localScale[axis] : 1f;

                // Example: inner size 300, min 50, preferred 200 gives 200 when flexible is 0 and
                // 300 when it is positive.
                float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);
                float startOffset = GetStartOffset(axis, requiredSpace * scaleFactor);
                if (controlSize)
                {
                    SetChildAlongAxisWithScale(child, axis, startOffset, requiredSpace, scaleFactor);
                }
                else
                {
                    float offsetInCell = (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis;
                    SetChildAlongAxisWithScale(child, axis, startOffset + offsetInCell, scaleFactor);
                }
            }
        }
        else
        {
            float pos = (axis == 0 ? padding.left : padding.top);
            float itemFlexibleMultiplier = 0;
            // Surplus space either aligns the whole block when no child is flexible, or is shared
            // out by flexible weight.
            float surplusSpace = size - GetTotalPreferredSize(axis);

            if (surplusSpace > 0)
            {
                if (GetTotalFlexibleSize(axis) == 0)
                    pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
                else if (GetTotalFlexibleSize(axis) > 0)
                    itemFlexibleMultiplier = surplusSpace / GetTotalFlexibleSize(axis);
            }

            // 0 when the rect only fits the min sizes and 1 at the preferred sizes; e.g. min total
            // 500, preferred 1000, size 750 gives 0.5, so each child gets halfway between its min
            // and preferred.
            float minMaxLerp = 0;
            if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

            // Moves the first live child past the space of the culled items so it sits at its
            // collection slot.
            pos += GetPositionOffset(axis);
            
            float scaleFactor = 1f;
            float requiredSpace = 0f;
            
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);

                scaleFactor = useScale ? child.localScale[axis] : 1f;

                requiredSpace = Mathf.Lerp(min, preferred, minMaxLerp);
                requiredSpace += flexible * itemFlexibleMultiplier;

                if (controlSize)
                {
                    SetChildAlongAxisWithScale(child, axis, pos, requiredSpace, scaleFactor);
                }
                else
                {
                    float offsetInCell = (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis;
                    SetChildAlongAxisWithScale(child, axis, pos + offsetInCell, scaleFactor);
                }
                // Steps by the child's scaled size plus spacing, so the next child starts right
                // after it.
                pos += requiredSpace * scaleFactor + spacing;
            }
            
            // Stride and item size come from the last placed child and are kept after the first
            // positive value; e.g. child 100 high, scale 1, spacing 10 gives _itemSize 100 and
            // _itemSizePlusPadding 110. Slot positions, counts and offsets all multiply or divide
            // by them.
            if (_itemSizePlusPadding <= 0 && rectChildren.Count > 0)
            {
                _itemSizePlusPadding = requiredSpace * scaleFactor + spacing;
            }

            if (_itemSize <= 0)
            {
                _itemSize = requiredSpace * scaleFactor;
            }

            /*
             * Needed (in this context we have a outer scroll) to set ScrollRect content size
             * Might not be true in most cases since it's rare to come by an hardcoded grid inside a scroll
            */
            if (_shouldRefreshScrollRect[axis] == 1)
            {
                // axis 0 is Horizontal and 1 is Vertical
                if (axis == 0)
                {
                    _parentHorizontalOrVerticalLayoutGroup?.SetLayoutHorizontal();
                }
                else
                {
                    _parentHorizontalOrVerticalLayoutGroup?.SetLayoutVertical();
                }

                // OnCollectionReady sets the flag back to one, so the parent is laid out again
                // once per axis after each ready signal.
                _shouldRefreshScrollRect[axis] = 0;
            }
        }
    }
    
    /// <summary>
    /// Returns culled count times stride once more items lie before the content than the centering
    /// offset, otherwise 0. Example: offset 2, culled 3, centering 2: 5 &gt; 2, so 3 × 110 = 330.
    /// </summary>
    protected virtual float GetPositionOffset(int axis)
    {
        float offset = 0f;
        int collectionLeftOffset = GetCollectionLeftOffset(axis);
        
        if (LeftElementsOutsideContent > collectionLeftOffset)
        {
            offset = _cachedElementsCulled * _itemSizePlusPadding;
        }

        return offset;
    }
    
#region OnScrollRectMoved

    /// <summary>
    /// Without size control, min and preferred both come from sizeDelta and flexible is 0; with it,
    /// LayoutUtility supplies all three. Force expand raises flexible to at least 1.
    /// </summary>
    private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand, out float min, out float preferred, out float flexible)
    {
        if (!controlSize)
        {
            min = child.sizeDelta[axis];
            preferred = min;
            flexible = 0;
        }
        else
        {
            min = LayoutUtility.GetMinSize(child, axis);
            preferred = LayoutUtility.GetPreferredSize(child, axis);
            flexible = LayoutUtility.GetFlexibleSize(child, axis);
        }

        if (childForceExpand)
            flexible = Mathf.Max(flexible, 1);
    }

    protected float GetScrollViewportSize(int axis)
    {
        // This is hardcoded since it is based on vertical and horizontal contexts.
        return axis == 1 
            ? _scrollRect.viewport.rect.height 
            : _scrollRect.viewport.rect.width;
    }
    
    /// <summary>
    /// Vertical value is inverted, so both axes read 0 at the start and 1 at the end.
    /// </summary>
    private float GetScrollRectNormalizedPosition(int axis)
    {
        // This is hardcoded since it is based on vertical and horizontal contexts.
        return Mathf.Clamp01(axis == 1 
            ? 1f - _scrollRect.verticalNormalizedPosition
            : _scrollRect.horizontalNormalizedPosition);
    }

    /// <summary>
    /// Scrollable distance: total preferred length minus viewport length, e.g. 1110 − 500 = 610.
    /// </summary>
    protected virtual float GetTargetPosition(int axis) => _totalPreferred[axis] - GetScrollViewportSize(axis);

    /// <summary>
    /// Lerps from 0 to the target position by the ScrollRect's normalized value on the axis, e.g.
    /// 0.5 of 610 gives 305. Returns true only when the shown items changed, so callers relayout
    /// only then.
    /// </summary>
    protected bool TryUpdateElements(Vector2 delta, int axis)
    {
        float startPos = 0;
        float targetPosition = GetTargetPosition(axis);
        float targetNormalizedPosition = Mathf.Lerp(startPos, targetPosition, delta[axis]);

        if (ShouldUpdateElements(axis, targetNormalizedPosition))
        {
            return TryUpdateElementPositions(targetNormalizedPosition, axis);
        }

        return false;
    }
    
    /// <summary>
    /// The floor of position over stride is the number of slots before the viewport, e.g. 305 / 110
    /// = 2. Equal to the current count means nothing to do. Forward steps first raise the centering
    /// counter up to the left offset, then show next items; backward steps first show previous
    /// items, then lower the centering counter. The culled counter only moves when the binding
    /// reports success.
    /// </summary>
    protected bool TryUpdateElementPositions(float scrollRectPosition, int axis)
    {
        int updatedElementsOulisdeContagem = Mathf.FloorToInt(scrollRectPosition / _itemSizePlusPadding);

        if (updatedElementsOulisdeContagem == LeftElementsOutsideContent)
        {
            return false;
        }

        int elementsToDeal = 0;
        
        // Means that it's going to the next elements
        if (updatedElementsOulisdeContagem > LeftElementsOutsideContent)
        {
            elementsToDeal = updatedElementsOulisdeContagem - LeftElementsOutsideContent;
            
            for (int i = 0; i < elementsToDeal; i++)
            {
                // This is used for the collection to be centered and loopback when going right
                if (_currentElementsToCenter < GetCollectionLeftOffset(axis))
                {
                    _currentElementsToCenter++;
                }
                else if (_collectionBinding.TryShowNextCollectionItem()) // We need the show element to be ordered
                {
                    _cachedElementsCulled++;
                }
            }
        }
        else
        {
            elementsToDeal = LeftElementsOutsideContent - updatedElementsOulisdeContagem;
            
            for (int i = 0; i < elementsToDeal; i++)
            {
                // Means it needs to show previous element
                if (_collectionBinding.TryShowPreviousCollectionItem())
                {
                    _cachedElementsCulled--;
                }
                else if (_currentElementsToCenter > 0)
                {
                    _currentElementsToCenter--;
                }
            }
        }
          
        if (_disableElementsOutOfContent)
        {
            TryDisableNonRequiredElements(axis, scrollRectPosition);
        }

        return true;
    }

    /// <summary>
    /// While the counters are at or below the centering offset, positions up to the start of that
    /// slot are ignored; beyond it every move is processed. Example: offset 2, stride 110, padding
    /// 0 means positions up to 220 return false.
    /// </summary>
    private bool ShouldUpdateElements(int axis, float scrollRectPosition)
    {
        var offsetToIndexZero = GetCollectionLeftOffset(axis);
        if (_cachedElementsCulled + _currentElementsToCenter <= offsetToIndexZero)
        {
            var shouldUpdateElementPosition = GetLoopableCollectionPositionIndex(offsetToIndexZero, axis);
            // Avoid going into next item updates when updating the 0 element starting position
            // since it can go into offset negation.
            if (scrollRectPosition <= shouldUpdateElementPosition)
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Slots left empty before index zero so the collection is centered: loopable size minus items
    /// shown, halved with integer division. Zero when everything fits. Example: loopable 10,
    /// showing 5 gives 2.
    /// </summary>
    protected int GetCollectionLeftOffset(int axis)
    {
        int elementsToShow = GetRequiredElementsToShow(axis);
        int collectionLeftOffset = 0;

        // Collection item should be centered if it can fit on the scroll rect viewport
        if (_collectionBinding.LoopableCollectionSize > elementsToShow)
        {
            collectionLeftOffset = Mathf.FloorToInt((_collectionBinding.LoopableCollectionSize - elementsToShow) / 2);
        }

        return collectionLeftOffset;
    }

    /// <summary>
    /// Whole items that fit in the viewport plus extras, capped at collection size; e.g. viewport
    /// 500, stride 110 gives 4, plus 1 extra gives 5.
    /// </summary>
    private int GetRequiredElementsToShow(int axis)
    {
        float sizeToFillWithElements = GetScrollViewportSize(axis);
        int elementsToShow = Mathf.FloorToInt(sizeToFillWithElements / _itemSizePlusPadding);
        return Mathf.Min(elementsToShow + _extraElementsToShow, _collectionBinding.CollectionSize);
    }
#endregion  
    
    /// <summary>
    /// Clears readiness so the derived class's deferred layout steps wait. The parent group is
    /// disabled only before the first ready signal.
    /// </summary>
    protected void OnHandlingNewValue()
    {
        IsCollectionReady = false;
        if (_parentHorizontalOrVerticalLayoutGroup != null && !_wasParentRefreshed)
        {
            _parentHorizontalOrVerticalLayoutGroup.enabled = false;
        }
    }
    
    /// <summary>
    /// Requests one parent refresh per axis in the next SetChildrenAlongAxis. Only the first call
    /// re-enables the parent group.
    /// </summary>
    protected void OnCollectionReady(bool ready)
    {
        _shouldRefreshScrollRect = Vector2.one;
        if (!_wasParentRefreshed)
        {
            if (_parentHorizontalOrVerticalLayoutGroup != null)
            {
                _parentHorizontalOrVerticalLayoutGroup.enabled = true;
            }

            _wasParentRefreshed = true;
        }
        IsCollectionReady = ready;
    }

    /// <summary>
    /// Chooses the culling flags by zone. Near the start, within the larger of half a viewport or
    /// the end of the centering offset's slot, or with no previous item, it passes false and true.
    /// Near the end or with no next item it passes true and false; otherwise both true. Example:
    /// viewport 500, offset 2, stride 110 gives 330, so positions up to 330 fall in the first zone.
    /// </summary>
    private void TryDisableNonRequiredElements(int axis, float scrollRectPosition)
    {
        int requiredElementsToHave = GetRequiredElementsToShow(axis);
        float elementsDisplayHalfWay = GetScrollViewportSize(axis) / 2;
        float contentSizeDelta = _scrollRect.content.sizeDelta[axis];
        float collectionIndexZeroSizePlusHalfWay = Mathf.Max(elementsDisplayHalfWay, (GetCollectionLeftOffset(axis) + 1) * _itemSizePlusPadding);
        float collectionLastIndexSizeMinusHalfWay = contentSizeDelta - elementsDisplayHalfWay;
        
        // Culled top
        if (collectionIndexZeroSizePlusHalfWay >= scrollRectPosition || !_collectionBinding.ShouldShowPreviousItem)
        {
            _collectionBinding.TryDisableNonRequiredElements(requiredElementsToHave, false, true);
        }
        // Culled bellow
        else if (scrollRectPosition >= collectionLastIndexSizeMinusHalfWay || !_collectionBinding.ShouldShowNextItem)
        {
            _collectionBinding.TryDisableNonRequiredElements(requiredElementsToHave, true, false);
        }
        // Culled both sides
        else
        {
            _collectionBinding.TryDisableNonRequiredElements(requiredElementsToHave, true, true);
        }
    }

    /// <summary>
    /// Own leading padding, plus the parent's when set, plus index strides; e.g. padding 20, parent
    /// 10, index 3, stride 110 gives 360.
    /// </summary>
    public virtual float GetLoopableCollectionPositionIndex(int index, int axis)
    {
        float position = axis == 0 ? padding.left : padding.top;
        if (_parentHorizontalOrVerticalLayoutGroup != null)
        {
            position += axis == 0 ? _parentHorizontalOrVerticalLayoutGroup.padding.left : _parentHorizontalOrVerticalLayoutGroup.padding.top;
        }
        return position + (index * _itemSizePlusPadding);
    }

    /// <summary>
    /// Subtracts stride minus half an item; e.g. 360 − (110 − 50) = 300, the midpoint of the
    /// 100-wide item that starts at 250.
    /// </summary>
    public float GetLoopableCollectionCenterPositionIndex(int index, int axis)
    {
        return GetLoopableCollectionPositionIndex(index, axis) - (_itemSizePlusPadding - (_itemSize / 2));
    }
    
    /// <summary>
    /// False before anything is measured. Otherwise true when the content's sizeDelta is within
    /// tolerance of content size plus parent padding minus viewport; e.g. 1110 + 20 − 500 = 630.
    /// </summary>
    public bool IsScrollRectUpdated(int axis)
    {
        if (_totalPreferred[axis] <= 0)
        {
            return false;
        }
        
        float parentPadding = 0;
        
        // If we have a parent, most likely has a grid/group with padding of sorts
        if (_parentHorizontalOrVerticalLayoutGroup != null)
        {
            RectOffset parentLayoutPadding = _parentHorizontalOrVerticalLayoutGroup.padding;
            parentPadding = axis == 0
                ? parentLayoutPadding.left + parentLayoutPadding.right
                : parentLayoutPadding.top + parentLayoutPadding.bottom;
        }
        
        float viewportSize = GetScrollViewportSize(axis);

        return Mathf.Abs(_scrollRect.content.sizeDelta[axis] - (GetContentSize(axis) + parentPadding - viewportSize)) < ScrollRectTolerance;
    }

    /// <summary>
    /// Subclasses override this to add content that lies outside this group.
    /// </summary>
    protected virtual float GetContentSize(int axis)
    {
        return _totalPreferred[axis];
    }
}
