/*
 * A toggle that turns interactable when enabled and, while enabled, follows level browser
 * scrolling events to block interaction and mouse-hover selection on the submenu component beside
 * it.
 */
using Events;
using UnityEngine;

public class LevelBrowserCustomToggle : UICustomToggle
{
    LevelEditorTweenOnToggleSubMenu _submenu;

    
    protected override void Awake()
    {
        base.Awake();
        _submenu = GetComponent<LevelEditorTweenOnToggleSubMenu>();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        interactable = true;
        Broadcaster.Instance.Register<LevelBrowserScrollingEvent>(OnScrolling);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Broadcaster.Instance.Deregister<LevelBrowserScrollingEvent>(OnScrolling);
    }

    void OnScrolling(LevelBrowserScrollingEvent evt)
    {
        // Stays non-interactable during a scroll, and also whenever the submenu reports it cannot
        // highlight.
        interactable = _submenu.CanHighlight && !evt.IsScrolling;
        _submenu.EnableSelectOnMouseHover(!evt.IsScrolling);
    }
}
