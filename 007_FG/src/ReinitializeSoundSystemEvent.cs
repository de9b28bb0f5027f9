/// <summary>
/// Raised when the audio manager restarts the sound system; bank reference counts start again from zero.
/// </summary>
public struct ReinitializeSoundSystemEvent : Events.IEvent
{
}
