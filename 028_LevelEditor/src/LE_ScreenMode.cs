/// <summary>
/// Editor screen modes; the values skip 9, resume at 10, and put __Unknown at 99.
/// </summary>
public enum LE_ScreenMode
{
    None,
    Empty,
    TitleMenu,
    Submenu,
    SubMenuLoad,
    Parameters,
    SubMode,
    Linking,
    Undo,
    RulebookEdit = 10,
    RulebookSelect,
    SubMode_Drawables,
    Editor_Selected,
    RulebookHorizontal,
    RulebookEditStringInSettings,
    __Unknown = 99,
}
