/*
 * Colour section of the customiser. It lists the owned colour schemes, maps each one to its colour
 * option by content id, and previews or equips options by broadcasting events. Equipping writes
 * the option into the player profile's selections and then broadcasts RefreshPatternColours, so
 * pattern sections are told to update after a colour change.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;

using FG.Common;

using System.Collections.Generic;

namespace BrisaRa.Customiser
{
    public class CustomiserColourSection : CustomiserSectionBase<ColourOption, ColourSchemeDto>
    {
        protected override List<ColourSchemeDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection)
        {
            // Yields null when no collection is given, instead of dereferencing it.
            return cosmeticsCollection?.ColourSchemes;
        }

        protected override ColourOption GetItemFromDto(ColourSchemeDto itemDto)
        {
            return CustomisationManager.Instance.GetColourOptionWithId(itemDto.Item.ContentId);
        }

        public override ColourOption GetEquippedItem(CustomisationSelections customisationSelections)
        {
            return customisationSelections.ColourOption;
        }

        public override ColourOption GetSelectedItem()
        {
            return _selectedOption;
        }

        protected override void PreviewOptionImplementation(ColourOption option)
        {
            Events.Broadcaster.Instance.Broadcast(new OnColourOptionSelected(option));
        }

        protected override void EquipOptionImplementation(ColourOption option)
        {
            _playerProfile.CustomisationSelections.ColourOption = option;
            Events.Broadcaster.Instance.Broadcast(new OnColourOptionSelected(option));
            Events.Broadcaster.Instance.Broadcast(new RefreshPatternColours());
        }

        /// <summary>
        /// Returns the option being previewed if one is selected, and otherwise the option equipped
        /// in the player profile.
        /// </summary>
        public ColourOption GetCurrentColour()
        {
            ColourOption colourOption = null;

            if (IsAnOptionSelected)
            {
                colourOption = GetSelectedItem();
            }
            else
            {
                colourOption = GetEquippedItem(_playerProfile.CustomisationSelections);
            }

            return colourOption;
        }
    }
}
