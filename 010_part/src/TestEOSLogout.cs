using Events;

/// <summary>
/// Debug option event that logs the local user out of EOS.
/// </summary>
public struct TestEOSLogout : IEvent
{
}
