/*
 * Customiser section for skin patterns that tints every pattern thumbnail with the colour
 * currently chosen in a sibling colour section. SetData accepts that CustomiserColourSection as
 * its data object. While the section is enabled, a pooled grid rebuild or a RefreshPatternColours
 * event recolours all registered grid options. A preview broadcasts OnPatternOptionSelected, and
 * an equip also stores the option in CustomisationSelections.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Events;

namespace BrisaRa.Customiser
{
    public class CustomiserPatternsSection : CustomiserSectionBase<SkinPatternOption, PatternDto>
    {
        private CustomiserColourSection _colourSection;
        /// <summary>
        /// Handles obtained in OnEnable and released in OnDisable, so recolouring stops while the
        /// section is disabled.
        /// </summary>
        EventSystem.Handle _gridRebuiltEventHandle;
        EventSystem.Handle _refreshPatternColoursEventHandle;

        public override void SetData(object data)
        {
            base.SetData(data);

            // Any other data type leaves _colourSection unchanged. It must be set before either
            // event arrives, because recolouring reads it.
            if (data is CustomiserColourSection colourSection)
            {
                _colourSection = colourSection;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _gridRebuiltEventHandle = Broadcaster.Instance.Register<OnPooledGridRebuilt>((_) => RefreshPatternsColours());
            _refreshPatternColoursEventHandle = Broadcaster.Instance.Register<RefreshPatternColours>((_) => RefreshPatternsColours());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Broadcaster.Instance.Deregister(_gridRebuiltEventHandle);
            Broadcaster.Instance.Deregister(_refreshPatternColoursEventHandle);
        }

        public override SkinPatternOption GetEquippedItem(CustomisationSelections customisationSelections) =>
            customisationSelections.PatternOption;

        public override SkinPatternOption GetSelectedItem() =>
            _selectedOption;

        protected override void PreviewOptionImplementation(SkinPatternOption option)
        {
            Broadcaster.Instance.Broadcast(new OnPatternOptionSelected(option));
        }

        protected override void EquipOptionImplementation(SkinPatternOption option)
        {
            _playerProfile.CustomisationSelections.PatternOption = option;

            Broadcaster.Instance.Broadcast(new OnPatternOptionSelected(option));
        }

        protected override List<PatternDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Patterns;

        protected override SkinPatternOption GetItemFromDto(PatternDto itemDto) =>
               CustomisationManager.Instance.GetSkinPatternOptionWithId(itemDto.Item.ContentId);

        /// <summary>
        /// The current colour is read once for each grid option and applied to those that carry a
        /// GenericItemViewModel; options without one are skipped.
        /// </summary>
        private void RefreshPatternsColours()
        {
            var gridOptions = _gridOptionSelection.GetGridOptionsRegistered();
            for (var i = 0; i < gridOptions.Count; i++)
            {
                var gridOption = gridOptions[i];
                if (gridOption.TryGetComponent<GenericItemViewModel>(out var genericItemViewModel))
                {
                    genericItemViewModel.SetColourOnPattern(_colourSection.GetCurrentColour());
                }
            }
        }
    }
}
