using System;
using Catapult.Modules.Items.Protocol.Dtos;

namespace FallGuys.Player.Protocol.Client.Cosmetics
{
    /// <summary>
    /// An owned cosmetic of any kind in the player's collection: the item, when it was earned and
    /// whether the player marked it as a favourite.
    /// </summary>
    public interface IOwnedCosmeticDto
    {
        ItemDto Item { get; set; }

        DateTime EarnedAt { get; set; }

        bool IsFavourite { get; set; }
    }
}
