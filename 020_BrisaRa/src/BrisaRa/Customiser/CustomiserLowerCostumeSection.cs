/*
 * Bottom-piece variant of the shared costume section: CostumeBottomOption counts as the equipped
 * item, owned lower costume pieces are listed, and each is resolved by content id through
 * CustomisationManager, while the preview and equip rules stay in the base.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;

namespace BrisaRa.Customiser
{
    public class CustomiserLowerCostumeSection : CustomiserCostumeSection<LowerCostumePieceDto>
    {
        public override CostumeOption GetEquippedItem(CustomisationSelections customisationSelections) => customisationSelections.CostumeBottomOption;

        public override CostumeOption GetSelectedItem() => _selectedOption;

        protected override List<LowerCostumePieceDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.LowerCostumePieces;

        protected override CostumeOption GetItemFromDto(LowerCostumePieceDto itemDto) =>
            CustomisationManager.Instance.GetLowerCostumeWithId(itemDto.Item.ContentId);
    }
}
