using System.Collections.ObjectModel;
using Events;

/// <summary>
/// Events raised by the EOS party platform service.
/// </summary>
public static class EOSEvents
{
    /// <summary>
    /// Raised whenever the set of pending lobby invites changes; Invites is a read-only view of the
    /// live set, keyed by invite id.
    /// </summary>
    public class InvitationsUpdatedEvent : IEvent
    {
        public ReadOnlyDictionary<string, EOSLobby.LobbyInvite> Invites;

        public InvitationsUpdatedEvent(ReadOnlyDictionary<string, EOSLobby.LobbyInvite> invites)
        {
            Invites = invites;
        }
    }
}
