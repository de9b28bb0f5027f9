/*
 * Customiser section for faceplates: previewing only broadcasts OnFaceplateOptionSelected, while
 * equipping also stores the option in the player's CustomisationSelections. Owned faceplates come
 * from the collection's Faceplates list and are resolved to options by content id through
 * CustomisationManager.
 */
using System.Collections.Generic;
using Events;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;

namespace BrisaRa.Customiser
{
    public class CustomiserFaceplateSection : CustomiserSectionBase<FaceplateOption, FaceplateDto>
    {
        public override FaceplateOption GetEquippedItem(CustomisationSelections customisationSelections) =>
            customisationSelections.FaceplateOption;

        public override FaceplateOption GetSelectedItem() =>
            _selectedOption;

        protected override void PreviewOptionImplementation(FaceplateOption option)
        {
            Broadcaster.Instance.Broadcast(new OnFaceplateOptionSelected(option));
        }

        protected override void EquipOptionImplementation(FaceplateOption option)
        {
            _playerProfile.CustomisationSelections.FaceplateOption = option;

            Broadcaster.Instance.Broadcast(new OnFaceplateOptionSelected(option));
        }

        /// <summary>
        /// A null collection yields a null list through the null-conditional access.
        /// </summary>
        protected override List<FaceplateDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Faceplates;

        protected override FaceplateOption GetItemFromDto(FaceplateDto itemDto) =>
            CustomisationManager.Instance.GetFaceplateOptionWithId(itemDto.Item.ContentId);
    }
}
