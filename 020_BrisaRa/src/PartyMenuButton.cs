/*
 * A party menu button that shows a pressed or released look and can also be selected. Initialize
 * must run before the panel can route hover into selection. Selection is reported to the panel,
 * which may call Select in turn. The pressed flag is set from outside with no notification. The
 * primary action plays the accept sound and passes that flag to the single stored callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BrisaRa; 

public class PartyMenuButton : MonoBehaviour, ISelectableItem
{
    [SerializeField]
    private TweenOnToggleSubMenu _tweenOnToggle = null;

    [SerializeField]
    private Toggle _toggle = null;

    [SerializeField]
    private GameObject _released = null;
    
    [SerializeField]
    private GameObject _pressed = null;

    [Header("Optional")]
    [SerializeField]
    private Image _releasedImage = null;

    [SerializeField]
    private GameObject _releasedTextLabel;

    [SerializeField]
    private Image _pressedImage = null;

    [SerializeField]
    private GameObject _pressedTextLabel;

    private bool _isPressed = false;
    private bool _isSelected = false;
    
    private UnityAction<bool> _clickCallback = null;

    private BrisaRa.IPartyMenuPanel _panel = null;

    public bool IsEnabled => gameObject.activeInHierarchy;
    public bool IsSelected => _isSelected;
    
    /// <summary>
    /// Replaces any earlier callback rather than adding to it, so only one listener is kept.
    /// </summary>
    public void AddOnClickCallback(UnityAction<bool> callback)
    {
        _clickCallback = callback;
    }

    public void RemoveOnClickCallback()
    {
        _clickCallback = null;
    }

    public void Initialize(BrisaRa.IPartyMenuPanel panel)
    {
        // Hover no longer selects through the tween itself. OnMouseHover below asks the panel
        // instead, so the panel decides which item is selected.
        _tweenOnToggle.EnableSelectOnMouseHover(false);
        _tweenOnToggle.OnMouseHover += OnMouseHover;
             
        _panel = panel;
    }

    public void TriggerSecondaryAction()
    {
    }

    public void SetToggleGroup(ToggleGroup group)
    {
        _toggle.group = group;
    }
    
    /// <summary>
    /// Changes only the graphics. It neither changes the toggle nor calls the click callback.
    /// </summary>
    public void SetPressedWithoutNotify(bool pressed)
    {
        _isPressed = pressed;
        UpdateGraphics();
    }

    public void Select(bool value)
    {
        // Returning early keeps the select or deselect tween from replaying when the state is
        // unchanged.
        if (_isSelected == value)
        {
            return;
        }

        if (value)
        {
            _tweenOnToggle.OnSelect(null);
        }
        else if (_isSelected)
        {
            _tweenOnToggle.OnDeselect(null);
        }

        _isSelected = value;
        _toggle.isOn = value;
    }

    public void TriggerPrimaryAction()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
        if (_clickCallback != null)
        {
            // Reports the pressed flag as last set through SetPressedWithoutNotify. Clicking does
            // not change it here.
            _clickCallback(_isPressed);
        }
    }

    private void Awake()
    {
        // Starts every button in the deselected tween state, with graphics matching the default
        // released state.
        _tweenOnToggle.OnDeselect(null);
        UpdateGraphics();
    }

    private void OnDestroy()
    {
        // Removes every listener on the toggle, including any that were added outside this class.
        _toggle.onValueChanged.RemoveAllListeners();
        _tweenOnToggle.OnMouseHover -= OnMouseHover;

        _panel = null;
        RemoveOnClickCallback();
    }

    /// <summary>
    /// The optional images and labels are only updated when assigned.
    /// </summary>
    private void UpdateGraphics()
    {
        _pressed.SetActive(_isPressed);
        _released.SetActive(!_isPressed);

        if (_pressedImage != null)
        {
            _pressedImage.gameObject.SetActive(_isPressed);
        }
        if (_releasedImage != null)
        {
            _releasedImage.gameObject.SetActive(!_isPressed);
        }

        if (_pressedTextLabel != null)
        {
            _pressedTextLabel.SetActive(_isPressed);
        }
        if (_releasedTextLabel != null)
        {
            _releasedTextLabel.SetActive(!_isPressed);
        }
    }

    /// <summary>
    /// Hover is wired up only in Initialize, so _panel has already been set when this runs.
    /// </summary>
    private void OnMouseHover(bool isHovering)
    {
        if (isHovering)
        {
            _panel.SelectItem(this);
        }
        else if (_isSelected)
        {
            // Ensure we have been first selected before deselecting.
            _panel.DeselectItem(this);
        }
    }
}
