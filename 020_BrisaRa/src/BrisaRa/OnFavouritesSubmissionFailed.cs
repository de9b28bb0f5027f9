/*
 * Event reporting a failed favourites submission with the IDs being added and removed. Both sets
 * are copied, so later edits to the caller's sets don't show here, and a null argument throws.
 */
using System.Collections.Generic;
using Events;

namespace BrisaRa
{
    public readonly struct OnFavouritesSubmissionFailed : IEvent
    {
        public HashSet<string> FavouriteIdsAdded { get; }
        public HashSet<string> FavouriteIdsRemoved { get; }

        public OnFavouritesSubmissionFailed(HashSet<string> favouriteIdsAdded, HashSet<string> favouriteIdsRemoved)
        {
            FavouriteIdsAdded = new HashSet<string>(favouriteIdsAdded);
            FavouriteIdsRemoved = new HashSet<string>(favouriteIdsRemoved);
        }
    }
}
