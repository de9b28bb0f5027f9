/*
 * A season-pass reward list built on the centred loopable list that tells
 * SeasonScreenRewardsScrollViewModel which reward is selected whenever the highlight changes. Fame
 * indices are shifted up by _startChildIndex to get list indices. Highlighted indices are shifted
 * back down before being reported, with negatives clamped to zero. When focus arrives from the buy
 * or tier-skip buttons, the previous highlight is restored and then moved one step in the
 * direction of travel.
 */
using BrisaRa;
using BrisaRa.Store;
using UnityEngine;

public class FocusableCenteredListSeasonPass : FocusableCenteredLoopableList
{
    [SerializeField]
    private SeasonScreenRewardsScrollViewModel _seasonScreenRewardsScrollViewModel = null;
    [SerializeField]
    private bool _isInstantRewards;
    [SerializeField]
    private SeasonPassFameLayoutGroup _seasonPassFameLayoutGroup;

    /// <summary>
    /// When a fame layout group is assigned, it replaces the base class's layout group.
    /// </summary>
    protected override HorizontalOrVerticalLoopCollectionBindingLayoutGroup HorizontalOrVerticalLoopCollectionBindingLayoutGroup
    {
        get { return _seasonPassFameLayoutGroup != null ? _seasonPassFameLayoutGroup : base.HorizontalOrVerticalLoopCollectionBindingLayoutGroup; }
    }

    public void HighlightIndexForFameIndex(int index, bool forceFocus = true, bool skipSFX = false)
    {
        // A value of -1 selects the last item, so 10 grid items give index 9. Fame index 3 with
        // _startChildIndex 1 gives index 4.
        if (index == -1)
        {
            index = GridItemCount - 1;
        }
        else
        {
            index += _startChildIndex;
        }

        SetHighlightedByGlobalIndex(index, forceFocus, skipSFX);
    }

    public override void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
    {
        base.SetHighlighted(index, forceFocus, skipSFX);

        // Instant rewards report the index passed in, and other lists report the base class's
        // _collectionIndex; both are offset by _startChildIndex.
        if (_isInstantRewards)
        {
            index -= _startChildIndex;
        }
        else
        {
            index = _collectionIndex - _startChildIndex;
        }

        if (index < 0)
        {
            index = 0;
        }
        _seasonScreenRewardsScrollViewModel.SeasonRewardSelected(index, _isInstantRewards);
    }

    protected override void SetFocusToLeftFocusableImplementation(FocusableGroup previousFocusable)
    {
        bool cameFromBuySeasonPassButton = previousFocusable.FocusableId == "BuySeasonPassFocusableButton";
        bool cameFromTierSkipFocusableButton = previousFocusable.FocusableId == "TierSkipFocusableButton";
        if (cameFromBuySeasonPassButton || cameFromTierSkipFocusableButton)
        {
            HighlightLastOptionHighlighted(previousFocusable, false);
            TryMoveLeft();
        }
        else
        {
            base.SetFocusToLeftFocusableImplementation(previousFocusable);
        }
    }

    protected override void SetFocusToRightFocusableImplementation(FocusableGroup previousFocusable)
    {
        bool cameFromBuySeasonPassButton = previousFocusable.FocusableId == "BuySeasonPassFocusableButton";
        bool cameFromTierSkipFocusableButton = previousFocusable.FocusableId == "TierSkipFocusableButton";
        if (cameFromBuySeasonPassButton || cameFromTierSkipFocusableButton)
        {
            HighlightLastOptionHighlighted(previousFocusable, false);
            TryMoveRight();
        }
        else
        {
            base.SetFocusToRightFocusableImplementation(previousFocusable);
        }
    }
}
