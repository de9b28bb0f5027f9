/*
 * Turns a button click into a page scroll broadcast: a right-hand button goes to the next page and
 * any other goes to the previous page.
 */
using UnityEngine;

public class LevelBrowserPageScrollerButton : MonoBehaviour
{
    [SerializeField] 
    private bool _isRightScroller = false;

    public void OnScrollClick()
    {
        LevelBrowserPageEvent.ScrollType scrollType = _isRightScroller ? LevelBrowserPageEvent.ScrollType.NextPage : LevelBrowserPageEvent.ScrollType.PreviousPage;
        ScrollTo(scrollType);
    }

    /// <summary>
    /// Row and column are always sent as 0.
    /// </summary>
    public static void ScrollTo(LevelBrowserPageEvent.ScrollType scrollType)
    {
	    Events.Broadcaster.Instance.Broadcast(new LevelBrowserPageEvent(scrollType, 0, 0));
    }
}
