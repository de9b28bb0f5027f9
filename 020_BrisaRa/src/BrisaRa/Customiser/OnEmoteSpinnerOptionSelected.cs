namespace BrisaRa.Customiser
{
    /// <summary>
    /// Raised when an emote is picked on the customiser's emote wheel.
    /// </summary>
    public struct OnEmoteSpinnerOptionSelected : Events.IEvent
    {
    }
}
