/*
 * Event payload with one flag, Favourited, set by its constructor.
 */
using Epic.OnlineServices;
using MIVAREX.Utility;

namespace FG.Common
{
    public struct FavouritedShowPrivateLobbyEvent : Events.IEvent
    {
        public bool Favourited;

        public FavouritedShowPrivateLobbyEvent(bool favourited)
        {
            Favourited = favourited;
        }
    }
}
