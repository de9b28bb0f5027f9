/*
 * Whenever an option is highlighted, it restarts a coroutine that waits until a highlighted option
 * exists and the crown ranks view model is not equipping, then reports that option to the view
 * model.
 */
using UnityEngine;

public class FocusableCenteredListCrownRanks : FocusableCenteredLoopableList
{
    [SerializeField]
    private BrisaRa.CrownRanksScreenViewModel _crownRanksScreenViewModel = null;

    private Coroutine _coroutine;

    private bool _highlightPredicate => _highlightedOption != null && !_crownRanksScreenViewModel.IsEquipping;

    public override void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
    {
        base.SetHighlighted(index, forceFocus, skipSFX);

        if (_coroutine != null)
        {
            // Only the latest highlight is reported; a pending wait from an earlier highlight is
            // cancelled.
            StopCoroutine(_coroutine);
        }

        _coroutine = StartCoroutine(Rennelor.Tools.Utils.CoroutineUtils.ExecuteAfterPredicate(() => { return _highlightPredicate; }, OnSetHighlighted));
    }

    private void OnSetHighlighted()
    {
        // Clears the handle before reporting, so the next SetHighlighted does not stop a finished
        // coroutine.
        _coroutine = null;
        _crownRanksScreenViewModel.OnCrownRankRewardSelected(_highlightedOption);
    }
}
