/*
 * Shared base for the top, bottom and full costume sections that routes the preview and equip of a
 * CostumeOption by its CostumeType. A preview only broadcasts OnCostumeOptionSelected, and it
 * chooses between the previewed option and the stored selections so that a full costume and
 * separate pieces are shown correctly. Equipping writes the player's CustomisationSelections and
 * then resets the opposite kind to its none option, so a full costume and top/bottom pieces are
 * never equipped together. SetupCustomiserCostumeSection must be called with the three sibling
 * sections before any equip, because the reset helpers read their Options lists.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Events;

namespace BrisaRa.Customiser
{
    public abstract class CustomiserCostumeSection<TItemDto> : CustomiserSectionBase<CostumeOption, TItemDto>
        where TItemDto : IOwnedCosmeticDto
    {
        /// <summary>
        /// Sibling sections whose Options lists supply the none option when a stored selection is
        /// reset; they are set only through SetupCustomiserCostumeSection.
        /// </summary>
        CustomiserUpperCostumeSection _topCostumeSection;
        CustomiserLowerCostumeSection _bottomCostumeSection;
        CustomiserFullCostumeSection _fullCostumeSection;

        public void SetupCustomiserCostumeSection(CustomiserUpperCostumeSection topCostumeSection,
            CustomiserLowerCostumeSection bottomCostumeSection, CustomiserFullCostumeSection fullCostumeSection)
        {
            _topCostumeSection = topCostumeSection;
            _bottomCostumeSection = bottomCostumeSection;
            _fullCostumeSection = fullCostumeSection;
        }

        /// <summary>
        /// An option whose CostumeType is not Full, Top or Bottom is ignored and nothing is
        /// broadcast.
        /// </summary>
        protected override void PreviewOptionImplementation(CostumeOption option)
        {
            bool isFullCostume = option.CostumeType == CostumeType.Full;
            bool isTopCostume = option.CostumeType == CostumeType.Top;
            bool isBottomCostume = option.CostumeType == CostumeType.Bottom;

            if (isFullCostume)
            {
                HandleFullCostumeOptionSelected(option);
            }
            else if (isTopCostume)
            {
                HandleTopCostumeOptionSelected(option);
            }
            else if (isBottomCostume)
            {
                HandleBottomCostumeOptionSelected(option);
            }
        }

        /// <summary>
        /// Top and bottom pieces exclude a full costume and the reverse: equipping a top or bottom
        /// resets the full selection, and equipping a full costume resets both top and bottom. The
        /// resets happen before the option itself is broadcast.
        /// </summary>
        protected override void EquipOptionImplementation(CostumeOption option)
        {
            bool isTopCostume = option.CostumeType == CostumeType.Top;
            bool isBottomCostume = option.CostumeType == CostumeType.Bottom;
            bool isFullCostume = option.CostumeType == CostumeType.Full;

            if (isTopCostume)
            {
                _playerProfile.CustomisationSelections.CostumeTopOption = option;
                SetDefaultFullCostume();
            }
            else if(isBottomCostume)
            {
                _playerProfile.CustomisationSelections.CostumeBottomOption = option;
                SetDefaultFullCostume();
            }
            else if(isFullCostume)
            {
                _playerProfile.CustomisationSelections.CostumeFullOption = option;
                SetDefaultBottomCostume();
                SetDefaultTopCostume();
            }

            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(option));
        }

        /// <summary>
        /// An option is listed only if the base visibility check passes and its ShowInCustomiser
        /// flag is set.
        /// </summary>
        protected override bool IsOptionVisible(IOwnedCosmeticDto cosmeticDto, CostumeOption itemDef) 
        {
            if(!base.IsOptionVisible(cosmeticDto, itemDef))
            {
                return false;
            }

            return itemDef.ShowInCustomiser;
        }

        void HandleBottomCostumeOptionSelected(CostumeOption costumeOption)
        {
            if (costumeOption == null)
            {
                return;
            }

            // isPreview means a real piece is previewed while a bottom piece is stored, with the
            // stored option tested through its bool conversion; isChangingTab means the none piece
            // is previewed while one is stored.
            bool isPreview = !costumeOption.IsNoneCostume 
                             && _playerProfile.CustomisationSelections.CostumeBottomOption;
            bool isChangingTab = costumeOption.IsNoneCostume 
                                 && _playerProfile.CustomisationSelections.CostumeBottomOption;

            HandleTopBottomCostumeUpdate(costumeOption, isPreview, isChangingTab);
        }

        void HandleTopCostumeOptionSelected(CostumeOption costumeOption)
        {
            if(costumeOption == null)
            {
                return;
            }

            // These are the same two flags as in the bottom handler, tested against the stored top
            // piece.
            bool isPreview = !costumeOption.IsNoneCostume 
                             && _playerProfile.CustomisationSelections.CostumeTopOption;
            bool isChangingTab = costumeOption.IsNoneCostume 
                                 && _playerProfile.CustomisationSelections.CostumeTopOption;

            HandleTopBottomCostumeUpdate(costumeOption, isPreview, isChangingTab);
        }

        /// <summary>
        /// With no full costume equipped (null or the none costume), or when a real piece is
        /// previewed, the previewed piece is shown. Otherwise, previewing the none piece
        /// re-broadcasts the stored full costume. For example, with a full costume equipped,
        /// hovering the none top keeps the full costume on screen. When neither flag is set and a
        /// full costume is stored, nothing is broadcast.
        /// </summary>
        void HandleTopBottomCostumeUpdate(CostumeOption costumeOption, bool isPreview, bool isChangingTab)
        {
            if(costumeOption == null)
            {
                return;
            }

            bool hasNoSelectedFullCostume = _playerProfile.CustomisationSelections.CostumeFullOption == null || _playerProfile.CustomisationSelections.CostumeFullOption.IsNoneCostume;
            if(hasNoSelectedFullCostume|| isPreview)
            {
                Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(costumeOption));
            }
            else if(isChangingTab)
            {
                Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(_playerProfile.CustomisationSelections.CostumeFullOption));
            }
        }

        /// <summary>
        /// Previewing the none full costume shows the stored bottom piece and then the stored top
        /// piece instead. A real full costume is shown only if a full costume is already stored;
        /// otherwise the stored full selection is broadcast. costumeOption must be non-null here.
        /// </summary>
        void HandleFullCostumeOptionSelected(CostumeOption costumeOption)
        {
            bool isNoneCostume = costumeOption.IsNoneCostume;
            bool isPreview = !costumeOption.IsNoneCostume && _playerProfile.CustomisationSelections.CostumeFullOption;

            if(isNoneCostume)
            {
                Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(_playerProfile.CustomisationSelections.CostumeBottomOption));
                Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(_playerProfile.CustomisationSelections.CostumeTopOption));
            }
            else
            {
                if(isPreview)
                {
                    Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(costumeOption));
                }
                else
                {
                    Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(_playerProfile.CustomisationSelections.CostumeFullOption));
                }

            }
        }

        /// <summary>
        /// Returns the first option flagged IsNoneCostume, after marking its index selected in this
        /// section's _gridOptionSelection. It returns null when the list has no none option, and
        /// that null then becomes the stored selection.
        /// </summary>
        CostumeOption SetDefaultCostume(List<CostumeOption> options)
        {
            foreach(var option in options)
            {
                if(option.IsNoneCostume)
                {
                    _gridOptionSelection.SetSelected(options.IndexOf(option), false, true, false);
                    return option;
                }
            }
            return null;
        }
        void SetDefaultBottomCostume()
        {
            // This is true when a bottom piece is stored and it is not already the none piece;
            // only then is the piece replaced.
            bool isBottomCostumeNull = _playerProfile.CustomisationSelections.CostumeBottomOption && !_playerProfile.CustomisationSelections.CostumeBottomOption.IsNoneCostume;
            if (isBottomCostumeNull)
            {
                var defaultBottomOption = SetDefaultCostume(_bottomCostumeSection.Options);
                _playerProfile.CustomisationSelections.CostumeBottomOption = defaultBottomOption;
            }
        }

        void SetDefaultTopCostume()
        {
            // The same rule as the bottom reset, applied to the top piece and the top section's
            // options.
            bool isTopCostumeNull = _playerProfile.CustomisationSelections.CostumeTopOption && !_playerProfile.CustomisationSelections.CostumeTopOption.IsNoneCostume;
            if (isTopCostumeNull)
            {
                var defaultTopOption = SetDefaultCostume(_topCostumeSection.Options);
                _playerProfile.CustomisationSelections.CostumeTopOption = defaultTopOption;
            }
        }
        void SetDefaultFullCostume()
        {
            // The same rule applied to the full costume: a stored full costume that is not the
            // none option is swapped for the full section's none option.
            bool isFullCostumeNull = _playerProfile.CustomisationSelections.CostumeFullOption && !_playerProfile.CustomisationSelections.CostumeFullOption.IsNoneCostume;
            if(isFullCostumeNull)
            {
                var defaultFullCostumeOption = SetDefaultCostume(_fullCostumeSection.Options);
                _playerProfile.CustomisationSelections.CostumeFullOption = defaultFullCostumeOption;
            }
        }
    }
}
