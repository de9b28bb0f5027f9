/*
 * Serializable filter settings that decide whether an owned cosmetic is listed. With filtering
 * off, every item passes; with favourites on, only items marked favourite pass. ResetFilter turns
 * both flags off.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;

using System;

namespace BrisaRa.Customiser
{
    [Serializable]
    public class ItemFilterSettingsBase<TItemDefinition, TItemDto> where TItemDefinition : IItemDefinition where TItemDto : IOwnedCosmeticDto
    {
        public bool filterEnabled = false;
        public bool favourites = false;

        public bool AllowedByFilter(TItemDefinition itemDef, IOwnedCosmeticDto itemDto)
        {
            if (filterEnabled == false)
            {
                return true;
            }

            if (favourites && itemDto.IsFavourite == false)
            {
                return false;
            }

            return true;
        }

        public void ResetFilter()
        {
            filterEnabled = false;
            favourites = false;
        }
    }
}
