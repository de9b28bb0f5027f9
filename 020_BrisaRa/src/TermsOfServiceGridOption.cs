/*
 * Grid option that finds its parent TermsOfServiceOptions in Awake. While enabled, it sends its
 * enter and click callbacks to the parent's SetHighlightedOption and SelectOption. Its index is
 * its position in the parent's option list.
 */
using UnityEngine;
using UnityEngine.Events;

public class TermsOfServiceGridOption : GridOption
{
    private TermsOfServiceOptions _parentGroup;

    /// <summary>
    /// Invoked by the parent's OnSelect when this option is highlighted and chosen.
    /// </summary>
    public UnityEvent OnClickOption;

    protected override void Awake()
    {
        base.Awake();
        _parentGroup = GetComponentInParent<TermsOfServiceOptions>();
    }

    /// <summary>
    /// Awake has already run, so the parent is known. Subscribing here and unsubscribing in
    /// OnDisable keeps at most one subscription at a time.
    /// </summary>
    private void OnEnable()
    {
        if (_parentGroup != null)
        {
            onEnterOption += _parentGroup.SetHighlightedOption;
            onClickOption += _parentGroup.SelectOption;
        }
    }

    private void OnDisable()
    {
        if (_parentGroup != null)
        {
            onEnterOption -= _parentGroup.SetHighlightedOption;
            onClickOption -= _parentGroup.SelectOption;
        }
    }

    public override int GetOptionIndex()
    {
        // Returns -1 while the parent has not yet gathered its options.
        return _parentGroup.Options?.IndexOf(this) ?? -1;
    }
}
