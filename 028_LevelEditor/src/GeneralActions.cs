/// <summary>
/// The menus' general navigation axes, as the input actions' ids; menu handlers add them to their
/// own context's axes.
/// </summary>
public static class GeneralActions
{
    public const int Horizontal = RewiredConsts.Action.Menu_UIHorizontal;
    public const int Vertical = RewiredConsts.Action.Menu_UIVertical;
}
