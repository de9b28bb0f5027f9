/// <summary>
/// Enums and delegates for editor UI: panel sizes, parameter node kinds and wrap modes, radial menu
/// actions and button kinds, reticle kinds and rulebook node kinds. The delegates carry parameter
/// index changes and selection callbacks.
/// </summary>
public enum PanelType
{
    Full = 0,
    Min = 1,
    Collapsed = 2,
    NONE = 3
}

public delegate void ParameterChangedIndex(int newIndex);

public delegate void ParameterDeselected();

public delegate void ParameterSelected();

public enum ParameterNodeType
{
    String = 0,
    Bool = 1,
    Bitmap = 2,
    Color = 3,
    Button = 4
}

public enum ParameterWrapMode
{
    NoWrap = 0,
    Wrap = 1
}

public enum RadialAction
{
    None = 0,
    UndoMenu = 1,
    Multiselect = 2,
    ToggleSnap = 3,
    ToggleCamAcceleration = 4,
    ToggleCenterSelect = 5,
    Options = 6,
    ToggleUndoAnim = 7,
    GeometryClipping = 8
}

public enum RadialButtonType
{
    Button = 0,
    Toggle = 1
}

public enum ReticleType
{
    Empty = 0,
    Hover = 1,
    Undo = 2,
    MultiSelect = 3,
    Linking = 4,
    NONE = 5
}

public enum RulebookNodeType
{
    /// <summary>
    /// Invalid is int.MaxValue rather than 0, so default(RulebookNodeType) is Header. An unset
    /// field of this type therefore reads as Header, not Invalid.
    /// </summary>
    Invalid = int.MaxValue,
    Header = 0,
    EditString = 1,
    HorizontalList = 2,
    Slider = 3,
    TickBox = 4,
    SliderWithEvents = 5,
    Skybox = 6,
    SubheadingScreen = 7,
    BasicNavigationButton = 8,
    PublishPopup = 9
}
