namespace BrisaRa.Store
{
    /// <summary>
    /// Raised when a store confirmation screen opens.
    /// </summary>
    public struct ConfirmationScreenOpen : Events.IEvent
    {
    }
}
