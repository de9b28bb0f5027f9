/*
 * Horizontal form of a looping collection layout group: axis 0 drives widths and positions, axis 1
 * heights. It listens to its scroll rect so visible elements can be updated as the view moves.
 * Every layout callback is deferred through a coroutine until IsCollectionReady holds. After its
 * own work, each callback forwards the same call to the parent layout group when one is set. Each
 * call starts its own coroutine, so several deferred passes can be pending at once.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;

public class HorizontalLoopCollectionBindingLayoutGroup : HorizontalOrVerticalLoopCollectionBindingLayoutGroup
{
    protected HorizontalLoopCollectionBindingLayoutGroup()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Added on enable and removed on disable, so toggling the component never leaves a second
        // listener on the scroll rect.
        _scrollRect.onValueChanged.AddListener(OnScrollMoved);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        _scrollRect.onValueChanged.RemoveListener(OnScrollMoved);
    }

    private void OnScrollMoved(Vector2 delta)
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            // Horizontal layout is reapplied only when TryUpdateElements reports that elements
            // changed for this scroll delta on axis 0.
            if (TryUpdateElements(delta, 0))
            {
                SetLayoutHorizontal();
            }
        }));
    }

    public override void CalculateLayoutInputHorizontal()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            // The base pass runs before the horizontal sizes are computed, and the parent
            // recalculates afterwards so it sees the new sizes.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, false);
            _parentHorizontalOrVerticalLayoutGroup?.CalculateLayoutInputHorizontal();
        }));
    }

    public override void CalculateLayoutInputVertical()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            CalcAlongAxis(1, false);
            _parentHorizontalOrVerticalLayoutGroup?.CalculateLayoutInputVertical();
        }));
    }

    public override void SetLayoutHorizontal()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            SetChildrenAlongAxis(0, false);
            _parentHorizontalOrVerticalLayoutGroup?.SetLayoutHorizontal();
        }));
    }

    public override void SetLayoutVertical()
    {
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsCollectionReady, () =>
        {
            SetChildrenAlongAxis(1, false);
            _parentHorizontalOrVerticalLayoutGroup?.SetLayoutVertical();
        }));
    }
}
