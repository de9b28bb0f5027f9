/// <summary>
/// The category whose controller maps hold the gameplay bindings the rebinding screen edits.
/// </summary>
public partial class RewiredManager
{
    public const int DefaultCategory = RewiredConsts.Category.Default;
}
