/*
 * Customiser section for nicknames, built like the nameplate section: a preview broadcasts
 * OnNicknameOptionSelected, an equip stores the option in CustomisationSelections before
 * broadcasting, and the default comes from CustomisationManager's default nickname.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Events;

namespace BrisaRa.Customiser
{
    public class CustomiserNicknameSection : CustomiserSectionBase<NicknameOption, NicknameDto>
    {
        public NameTagViewModel previewNameTag;

        public override NicknameOption GetEquippedItem(CustomisationSelections customisationSelections) =>
            customisationSelections.NicknameOption;

        public override NicknameOption GetSelectedItem() =>
            _selectedOption;

        protected override void PreviewOptionImplementation(NicknameOption option)
        {
            Broadcaster.Instance.Broadcast(new OnNicknameOptionSelected(option));
        }

        protected override void EquipOptionImplementation(NicknameOption option)
        {
            _playerProfile.CustomisationSelections.NicknameOption = option;

            Broadcaster.Instance.Broadcast(new OnNicknameOptionSelected(option));
        }

        protected override List<NicknameDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Nicknames;

        protected override NicknameOption GetItemFromDto(NicknameDto itemDto) =>
            CustomisationManager.Instance.GetNicknameOptionWithId(itemDto.Item.ContentId);

        /// <summary>
        /// The item goes straight to the base update; after that, a nickname sets the preview tag's
        /// text and a nameplate restyles the tag.
        /// </summary>
        protected override void UpdateItemInfo(IItemDefinition item)
        {
            base.UpdateItemInfo(item);

            var nameplate = item as NameplateOption;
            if (nameplate != null)
            {
                previewNameTag.SetNameplateOption(nameplate);
            }
            else if (item is NicknameOption)
            {
                previewNameTag.Nickname = item.DisplayName;
            }
        }
        protected override void ResetDefaultOption()
        {
            _defaultOption = CustomisationManager.Instance.GetDefaultNickname();
        }
    }
}
