/*
 * Shows either the controller or the keyboard-and-mouse set of emote prompt objects, depending on
 * which device was used last. Refresh resets the pad prompt to its default sprite and swaps the
 * sets. Awake resets only the sprite, so the visible set stays as in the scene until Refresh is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class PlayEmoteHelperButton : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _buttonsToEnableOnController = null;

    [SerializeField]
    private GameObject[] _buttonsToEnableOnMouseKeyboard = null;

    [SerializeField]
    private Image _padPromptImage = null;

    [SerializeField]
    private Sprite _defaultPadSprite = null;

    private static void Show(GameObject[] elementsToShow, GameObject[] elementsToHide)
    {

        // Hides first and shows second, so an object listed in both arrays ends up active.
        foreach (GameObject elem in elementsToHide)
        {
            elem.SetActive(false);
        }

        foreach (GameObject elem in elementsToShow)
        {
            elem.SetActive(true);
        }
    }

    private void Awake()
    {
        RefreshPadImage();
    }

    public void Refresh()
    {
        RefreshPadImage();

        if (ShouldUseKeyboardMouseLayout())
        {
            Show(_buttonsToEnableOnMouseKeyboard, _buttonsToEnableOnController);
        }
        else
        {
            Show(_buttonsToEnableOnController, _buttonsToEnableOnMouseKeyboard);
        }
    }

    private bool ShouldUseKeyboardMouseLayout()
    {
        // If no controller has been used yet, this call returns null and the controller layout is used.
        var lastActiveController = ReInput.controllers.GetLastActiveController()?.type;
        return lastActiveController == ControllerType.Keyboard || lastActiveController == ControllerType.Mouse;
    }

    private void RefreshPadImage()
    {
        // The pad prompt always goes back to the default sprite, and it is only assigned when it
        // differs from the current one.
        var padSprite = _defaultPadSprite;
        if (padSprite != _padPromptImage.sprite)
        {
            _padPromptImage.sprite = padSprite;
        }
    }
}
