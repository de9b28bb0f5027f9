/*
 * Customiser section for nameplates that follows the faceplate pattern: a preview broadcasts
 * OnNameplateOptionSelected, and an equip also stores the option in CustomisationSelections. It
 * also updates a preview name tag from the item info update and takes its default option from
 * CustomisationManager's default nameplate.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Events;
using TMPro;

namespace BrisaRa.Customiser
{
    public class CustomiserNameplateSection : CustomiserSectionBase<NameplateOption, NameplateDto>
    {
        public NameTagViewModel previewNameTag;

        public override NameplateOption GetEquippedItem(CustomisationSelections customisationSelections) =>
            customisationSelections.NameplateOption;

        public override NameplateOption GetSelectedItem() =>
            _selectedOption;

        protected override void PreviewOptionImplementation(NameplateOption option)
        {
            Broadcaster.Instance.Broadcast(new OnNameplateOptionSelected(option));
        }

        protected override void EquipOptionImplementation(NameplateOption option)
        {
            _playerProfile.CustomisationSelections.NameplateOption = option;

            Broadcaster.Instance.Broadcast(new OnNameplateOptionSelected(option));
        }

        protected override List<NameplateDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Nameplates;

        protected override NameplateOption GetItemFromDto(NameplateDto itemDto) =>
              CustomisationManager.Instance.GetNameplateOptionWithId(itemDto.Item.ContentId);

        protected override void UpdateItemInfo(IItemDefinition item)
        {
            // Items without CMS data are rejected before the base update; a message is logged and
            // the name tag is left unchanged.
            if(item == null || item.CMSData == null) 
            {
                Debug.Log("Null Item or null cmsdata passed to UpdateItemInfo");
                return;
            }

            base.UpdateItemInfo(item);

            // A nameplate restyles the preview tag and a nickname item only changes its text; any
            // other item type leaves the tag as it is.
            var nameplate = item as NameplateOption;
            if(nameplate != null)
            {
                previewNameTag.SetNameplateOption(nameplate);
            }
            else if(item is NicknameOption) 
            {
                previewNameTag.Nickname = item.DisplayName;
            }
        }
        protected override void ResetDefaultOption()
        {
            _defaultOption = CustomisationManager.Instance.GetDefaultNameplate();
        }
    }
}
