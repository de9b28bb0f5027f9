/*
 * Event requesting a favourites update with the IDs to add and remove. The constructor copies both
 * sets, so a null argument throws.
 */
using System.Collections.Generic;
using Events;

namespace BrisaRa
{
    public readonly struct OnSendFavouritesRequest : IEvent
    {
        public HashSet<string> FavouriteIdsAdded { get; }
        public HashSet<string> FavouriteIdsRemoved { get; }

        public OnSendFavouritesRequest(HashSet<string> favouriteIdsAdded, HashSet<string> favouriteIdsRemoved)
        {
            FavouriteIdsAdded = new HashSet<string>(favouriteIdsAdded);
            FavouriteIdsRemoved = new HashSet<string>(favouriteIdsRemoved);
        }
    }
}
