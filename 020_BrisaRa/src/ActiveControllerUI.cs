using Events;
using MIVAREX.Utility;
using Rennelor.Tools.ControllerGlyphs;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the glyph of a Rewired action for the active controller of player 0, and refreshes it
/// whenever it is enabled or the active controller changes.
/// </summary>
public class ActiveControllerUI : MonoBehaviour
{
    [SerializeField, Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int RewiredAction;

    [SerializeField]
    public int RewiredCategory;

    /// <summary>
    /// When false the glyph is the one of the default joystick layout, whatever layout the
    /// player has picked.
    /// </summary>
    [SerializeField]
    public bool Mappeable = true;

    [SerializeField]
    private bool _preferenceAxisGlyph;

    [SerializeField]
    private Image _image;

    private EventSystem.Handle? _activeControllerChangedEventHandler;

    public void SetRewiredAction(int action, int category, bool preferenceAxisGlyph)
    {
        RewiredAction = action;
        RewiredCategory = category;
        _preferenceAxisGlyph = preferenceAxisGlyph;
        Refresh();
    }

    private void OnEnable()
    {
        _activeControllerChangedEventHandler = Broadcaster.Instance.Register<ActiveControllerChangedEvent>(OnActiveControllerChanged);
        Refresh();
    }

    private void OnDisable()
    {
        Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);
        _activeControllerChangedEventHandler = null;
    }

    private void OnActiveControllerChanged(ActiveControllerChangedEvent evt)
    {
        if (evt.PlayerIndex == 0)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        InputAction action = ReInput.mapping.GetAction(RewiredAction);
        if (_image == null || action == null)
        {
            return;
        }

        int joystickLayout = Mappeable ? Singleton<RewiredManager>.Instance.JoystickLayout : 0;
        GlyphEntryBase.GlyphEntryReturnedInfo glyph = Singleton<SpriteManager>.Instance.GetActionControllerSprite(action, joystickLayout, Pole.Positive, _preferenceAxisGlyph);
        _image.sprite = glyph.sprite;
        _image.enabled = glyph.sprite != null;
    }
}
