/*
 * Defines radial menu buttons as assets and the events raised for them. Each button definition
 * holds localisation keys, a sprite, an action and a button type. For toggle buttons, IsToggleOn
 * reads and SetToggleValue writes the flag that its action maps to, mostly on the level editor
 * manager's advanced config. One event struct carries a chosen action with its button index and
 * definition; the other carries a button's selected state with its index.
 */
using FG.Common;
using UnityEngine;

/// <summary>
/// Bundles the picked action with the button's index and its definition asset.
/// </summary>
public readonly struct LevelEditor_RadialMenuButtonEvent : Events.IEvent
{
    public readonly RadialAction ActionSelected;
    public readonly int ButtonIndex;
    public readonly LevelEditor_RadialMenuButtonDefinition Definition;

    public LevelEditor_RadialMenuButtonEvent(RadialAction action, int index, LevelEditor_RadialMenuButtonDefinition definition)
    {
        ActionSelected = action;
        ButtonIndex = index;
        Definition = definition;
    }
}

/// <summary>
/// Reports a button becoming selected or deselected, by index only, without the definition.
/// </summary>
public readonly struct LevelEditor_RadialMenuButtonSelectEvent : Events.IEvent
{
    public readonly bool IsSelected;
    public readonly int ButtonIndex;

    public LevelEditor_RadialMenuButtonSelectEvent(bool isSelected, int buttonIndex)
    {
        IsSelected = isSelected;
        ButtonIndex = buttonIndex;
    }
}

[CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Radial Menu Button Def")]
public class LevelEditor_RadialMenuButtonDefinition : ScriptableObject
{
    [SerializeField]
    private string _nameLocKey;
    [SerializeField]
    private Sprite _sprite;
    [SerializeField]
    private RadialAction _radialAction;
    [SerializeField]
    private RadialButtonType _buttonType;
    [SerializeField]
    private string _toggleOnSuffixLocKey;
    [SerializeField]
    private string _toggleOffSuffixLocKey;
    [SerializeField]
    private string _descriptionLocKey;

    public string NameKey => _nameLocKey;
    public Sprite Sprite => _sprite;
    public RadialAction RadialAction => _radialAction;
    public RadialButtonType ButtonType => _buttonType;
    public string ToggleOnSuffixKey => _toggleOnSuffixLocKey;
    public string ToggleOffSuffixKey => _toggleOffSuffixLocKey;
    public string DescriptionKey => _descriptionLocKey;

    /// <summary>
    /// Returns false for any non-toggle button and for toggle actions without a case below.
    /// Multiselect is read from the reticle rather than from the config.
    /// </summary>
    public bool IsToggleOn()
    {
        if (ButtonType != RadialButtonType.Toggle)
            return false;

        // The config is fetched on every call, so the result reflects the current setting rather
        // than a stored copy.
        var config = LevelEditorManager.Instance.GetAdvancedConfig();
        switch (RadialAction)
        {
            case RadialAction.ToggleSnap: return config.ObjectSnappingOn;
            case RadialAction.ToggleCenterSelect: return config.CentreSelectOn;
            case RadialAction.ToggleCamAcceleration: return config.CameraAcceleration;
            case RadialAction.ToggleUndoAnim: return config.AnimateUndoRedo;
            case RadialAction.Multiselect: return LevelEditorManager.Instance.GetReticleBase().RadialMultiselectOn;
            case RadialAction.GeometryClipping: return config.GeometryClipping;
        }

        return false;
    }
    
    /// <summary>
    /// Non-toggle buttons change nothing. OnToolUsageChange runs for every toggle action before the
    /// switch, including Multiselect, which has no case here, so this method leaves its state
    /// unwritten.
    /// </summary>
    public void SetToggleValue(bool newVal)
    {
        if (ButtonType != RadialButtonType.Toggle)
            return;

        var levelManager = LevelEditorManager.Instance;
        levelManager.OnToolUsageChange(RadialAction, newVal);
        var config = levelManager.GetAdvancedConfig();
        switch (RadialAction)
        {
            // Audio
            case RadialAction.ToggleSnap: 
                // Each case plays the on or off sound chosen by newVal, then stores the flag that
                // IsToggleOn reads back for the same action.
                AudioManager.PlayOneShot(newVal ? AudioManager.EventMasterData.CreativeModeToolSnapOn : AudioManager.EventMasterData.CreativeModeToolSnapOff);
                config.ObjectSnappingOn = newVal; 
                break;
            case RadialAction.ToggleCenterSelect: 
                AudioManager.PlayOneShot(newVal ? AudioManager.EventMasterData.CreativeModeToolCenterOn : AudioManager.EventMasterData.CreativeModeToolCenterOff);
                config.CentreSelectOn = newVal; 
                break;
            case RadialAction.ToggleCamAcceleration:
                AudioManager.PlayOneShot(newVal ? AudioManager.EventMasterData.CreativeModeToolCamAccelOn : AudioManager.EventMasterData.CreativeModeToolCamAccelOff);
                config.CameraAcceleration = newVal; 
                break;
            case RadialAction.ToggleUndoAnim:
                AudioManager.PlayOneShot(newVal ? AudioManager.EventMasterData.CreativeModeToolSmoothUndoOn : AudioManager.EventMasterData.CreativeModeToolSmoothUndoOff);
                config.AnimateUndoRedo = newVal;
                break;
            case RadialAction.GeometryClipping:
                AudioManager.PlayOneShot(newVal ? AudioManager.EventMasterData.CreativeModeToolGeometryClippingOn : AudioManager.EventMasterData.CreativeModeToolGeometryClippingOff);
                config.GeometryClipping = newVal;
                break;
        }
    }
}
