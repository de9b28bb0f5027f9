/*
 * Covers the victory pose section. Owned punchline DTOs resolve to VictoryOption by content id.
 * Previewing broadcasts a celebration preview request carrying the option. Equipping writes it to
 * the profile's VictoryPoseOption.
 */
using System.Collections.Generic;
using Events;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;
using MIVAREX.Utility;

namespace BrisaRa.Customiser
{
    public class CustomiserVictorySection : CustomiserSectionBase<VictoryOption, PunchlineDto>
    {
        public override VictoryOption GetEquippedItem(CustomisationSelections customisationSelections) => customisationSelections.VictoryPoseOption;
        /// <summary>
        /// The base SelectOptionImplementation leaves _selectedOption at default when the pick
        /// matches the equipped pose, so this then returns default.
        /// </summary>
        public override VictoryOption GetSelectedItem() => _selectedOption;

        protected override void PreviewOptionImplementation(VictoryOption option)
        {
            Broadcaster.Instance.Broadcast(new RequestCelebrationPreview { VictoryOption = option as VictoryOption });
        }

        protected override void EquipOptionImplementation(VictoryOption option)
        {
            // Only the local profile changes here; the base EquipOption then marks customisations
            // as edited.
            _playerProfile.CustomisationSelections.VictoryPoseOption = option as VictoryOption;
        }

        protected override List<PunchlineDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Punchlines;
        protected override VictoryOption GetItemFromDto(PunchlineDto itemDto) =>
            CustomisationManager.Instance.GetVictoryOptionWithId(itemDto.Item.ContentId);
    }
}
