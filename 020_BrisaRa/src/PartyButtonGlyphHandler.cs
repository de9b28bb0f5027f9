/*
 * Hides the remapping for both glyph displays in Awake. UpdateGlyphs shows the keyboard modifier
 * glyph and the plus sign only while player 0's valid active controller is the keyboard. Both of
 * these objects are optional and are checked for null.
 */
using Events;
using FG.Common;
using Rewired;
using UnityEngine;

public class PartyButtonGlyphHandler : MonoBehaviour
{
    [SerializeField]
    private ActiveControllerUI _primaryControllerUI;

    [SerializeField]
    private ActiveControllerUI _keyboardModifierControllerUI;

    [SerializeField]
    private GameObject _ps4ControllerUI;

    [SerializeField]
    private GameObject _modifierPlusSign;

    private EventSystem.Handle? _activeControllerChangedEventHandler;

    private void Awake()
    {
        this._primaryControllerUI.Mappeable = false;
        if (this._keyboardModifierControllerUI != null)
        {
            this._keyboardModifierControllerUI.Mappeable = false;
        }
    }

    private void UpdateGlyphs()
    {
        Player player = ReInput.players.GetPlayer(0);
        Controller controller = RewiredManager.GetValidActiveController(player);

        // Compares by reference against the single keyboard controller object.
        bool isKeyboard = controller == ReInput.controllers.Keyboard;
        
        if (this._keyboardModifierControllerUI != null)
        {
            this._keyboardModifierControllerUI.gameObject.SetActive(isKeyboard);
        }

        if (this._modifierPlusSign != null)
        {
            this._modifierPlusSign.SetActive(isKeyboard);
        }
    }

    private void OnDestroy()
    {
    }
}
