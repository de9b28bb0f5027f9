using Events;

/// <summary>
/// Raised by the main menu so the EOS manager can check for missing EOS files.
/// </summary>
public class EOSCheckMissingFilesEvent : IEvent
{
}
