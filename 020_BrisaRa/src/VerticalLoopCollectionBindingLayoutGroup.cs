/*
 * Vertical variant that passes each layout step to CoroutineUtils.ExecuteAfterPredicate with
 * IsCollectionReady as the predicate. Horizontal input first rebuilds the child list, then
 * measures axis 0. Each step also forwards the same call to the parent group. A scroll change
 * relays out vertically only when TryUpdateElements reports that elements shifted.
 */
using UnityEngine;
using Rennelor.Tools.Utils;

public class VerticalLoopCollectionBindingLayoutGroup : HorizontalOrVerticalLoopCollectionBindingLayoutGroup
{
    protected VerticalLoopCollectionBindingLayoutGroup() {}

    protected override void OnEnable()
    {
        base.OnEnable();
        // Added here and removed in OnDisable; relies on _scrollRect being resolved in Awake.
        _scrollRect.onValueChanged.AddListener(OnScrollMoved);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _scrollRect.onValueChanged.RemoveListener(OnScrollMoved);
    }

    /// <summary>
    /// Each scroll change starts a new coroutine, always for axis 1.
    /// </summary>
    private void OnScrollMoved(Vector2 delta)
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            if (TryUpdateElements(delta, 1))
            {
                SetLayoutVertical();
            }
        }));
    }

    public override void CalculateLayoutInputHorizontal()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, true);
            _parentHorizontalOrVerticalLayoutGroup?.CalculateLayoutInputHorizontal();
        }));
    }

    public override void CalculateLayoutInputVertical()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            CalcAlongAxis(1, true);
            _parentHorizontalOrVerticalLayoutGroup?.CalculateLayoutInputVertical();
        }));
    }

    public override void SetLayoutHorizontal()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            SetChildrenAlongAxis(0, true);
            _parentHorizontalOrVerticalLayoutGroup?.SetLayoutHorizontal();
        }));
    }

    public override void SetLayoutVertical()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            SetChildrenAlongAxis(1, true);
            _parentHorizontalOrVerticalLayoutGroup?.SetLayoutVertical();
        }));
    }
}
