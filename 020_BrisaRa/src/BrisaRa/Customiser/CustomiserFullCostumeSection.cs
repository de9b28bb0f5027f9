/*
 * Full-costume variant of the shared costume section: it reports CostumeFullOption as the equipped
 * item, lists owned monolithic costumes, and resolves each one by content id through
 * CustomisationManager, leaving the preview and equip rules to the base.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;

namespace BrisaRa.Customiser
{
    public class CustomiserFullCostumeSection : CustomiserCostumeSection<MonolithicCostumeDto>
    {
        public override CostumeOption GetEquippedItem(CustomisationSelections customisationSelections) => customisationSelections.CostumeFullOption;

        public override CostumeOption GetSelectedItem() => _selectedOption;

        protected override List<MonolithicCostumeDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.MonolithicCostumes;

        protected override CostumeOption GetItemFromDto(MonolithicCostumeDto itemDto) =>
            CustomisationManager.Instance.GetFullCostumeWithId(itemDto.Item.ContentId);
    }
}
