namespace BrisaRa.UI
{
    /// <summary>
    /// Kind of popup, which sets how it is presented.
    /// </summary>
    public enum PopupInteractionType
    {
        Error,
        Warning,
        Info,
        Query
    }
}
