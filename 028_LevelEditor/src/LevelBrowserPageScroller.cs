/*
 * Sets the scroll view's horizontal position from a normalized value, 0 being the left edge and 1
 * the right edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBrowserPageScroller : MonoBehaviour
{
	[SerializeField] 
	private ScrollRect _scrollRect;

	public void OnScroll(float pageDisplacement)
	{
		_scrollRect.horizontalNormalizedPosition = pageDisplacement;
	}
}
