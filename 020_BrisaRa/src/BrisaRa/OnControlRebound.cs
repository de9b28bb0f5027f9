namespace BrisaRa
{
    /// <summary>
    /// Raised when the player's control bindings change: a rebind, a reset to defaults, or a return to the saved
    /// bindings.
    /// </summary>
    public class OnControlRebound : Events.IEvent {}
}
