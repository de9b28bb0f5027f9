using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns on the cursor while this screen is on, then turns it off again when the screen closes.
/// If the cursor was already on, it is left on when the screen closes.
/// </summary>
public class CursorVisibility : MonoBehaviour
{
    private bool _wasAlreadyVisible;

    private void OnEnable()
	{
        // Remembered per enable so a cursor shown by someone else stays on after this closes.
        _wasAlreadyVisible = CursorManager.Instance.cursorVisible;
        CursorManager.Instance.cursorVisible = true;
	}

	private void OnDisable()
	{
        if (!_wasAlreadyVisible)
        {
            CursorManager.Instance.cursorVisible = false;
        }
	}
}
