/*
 * Binds the costume section to upper pieces. Owned items come from UpperCostumePieces and resolve
 * by content id through CustomisationManager. The equipped item is CostumeTopOption.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;

namespace BrisaRa.Customiser
{
    public class CustomiserUpperCostumeSection : CustomiserCostumeSection<UpperCostumePieceDto>
    {
        public override CostumeOption GetEquippedItem(CustomisationSelections customisationSelections) => customisationSelections.CostumeTopOption;
        public override CostumeOption GetSelectedItem() => _selectedOption;

        protected override List<UpperCostumePieceDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) =>
            cosmeticsCollection?.UpperCostumePieces;
        protected override CostumeOption GetItemFromDto(UpperCostumePieceDto itemDto) =>
                CustomisationManager.Instance.GetUpperCostumeWithId(itemDto.Item.ContentId);
    }
}
