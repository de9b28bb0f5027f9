using System;
using Events;
using MIVAREX.Utility;
using UnityEngine;
using static CatapultAnalytics;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Theatrics menu with two sections, emotes and victory celebrations.
    /// </summary>
    public class TheatricsMenuViewModel : CustomiserMenuViewModel
    {
        private const string ChangeConfirmMessageTheatrics = "customizer_confirm_message_theatrics";

        [Header("Sections")]
        public CustomiserEmotesSection emotesSection;
        public CustomiserVictorySection victorySection;

        public bool ShowCelebrationPreview { get; private set; } // tells the UI to activate the form for Victory Animation and Voice

        private int _lastSectionIndex;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Reopening the menu returns to the last shown section instead of the first.
            RefreshItemInfoWithEquipped(_lastSectionIndex);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Stops any celebration preview so it does not keep playing after the menu closes.
            Broadcaster.Instance.Broadcast(new StopCelebrationPreview());
        }
        
        protected override void HandleRandomiseEvent(CustomiserRandomiseEvent evt)
        {
            // The page index is cast directly to the enum, so the view pages must follow enum
            // order.
            TheatricsSections currentSection = (TheatricsSections) _switchableView.CurrentViewIndex;

            switch(currentSection)
            {
                case TheatricsSections.Emotes:
                    // Emotes are not randomised, but the refresh below still runs.
                    break;

                case TheatricsSections.Victory:
                    victorySection.SelectRandomItem(true);
                    break;
            }

            RefreshItemInfoWithEquipped(_switchableView.CurrentViewIndex);
        }

        protected override void RefreshItemInfoWithEquipped(int pageIndex)
        {
            base.RefreshItemInfoWithEquipped(pageIndex);

            _lastSectionIndex = pageIndex;

            TheatricsSections currentSection = (TheatricsSections)pageIndex;

            switch(currentSection)
            {
                case TheatricsSections.Emotes:
                    ShowCelebrationPreview = false;
                    emotesSection.RefreshSectionData();

                    // Emotes are shown on the character, so the celebration is stopped and the
                    // plinth character state is restored.
                    Broadcaster.Instance.Broadcast(new StopCelebrationPreview());
                    PlinthController.CreatePlinthSetStateEvent(PlinthController.State.Character);
                    break;

                case TheatricsSections.Victory:
                    ShowCelebrationPreview = true;
                    victorySection.RefreshSectionData();

                    // An empty request presumably resets the celebration view; the selected item
                    // preview is applied when the section refreshes.
                    Broadcaster.Instance.Broadcast(new RequestCelebrationPreview { });
                    // Hides the plinth while the celebration preview is active.
                    PlinthController.CreatePlinthSetStateEvent(PlinthController.State.None);
                    break;
            }

            RaisePropertyChanged(nameof(ShowCelebrationPreview));
        }

        protected override void LoadSectionData(int sectionIndex)
        {
            TheatricsSections theatricsSection = (TheatricsSections)sectionIndex;

            switch (theatricsSection)
            {
                case TheatricsSections.Emotes:
                    emotesSection.RefreshSectionData();
                    break;
                
                case TheatricsSections.Victory:
                    victorySection.RefreshSectionData();
                    break;
            }
        }

        protected override void TrackNavigationAnalytics(int pageIndex)
        {
            TheatricsSections customiserSection = (TheatricsSections)pageIndex;
            switch (customiserSection)
            {
                case TheatricsSections.Emotes:
                    NavigationEvent.TrackEvent("customiser/theatrics/emote", FG.Common.CatapultAnalyticsService.EventPriority.Low);
                    break;
                case TheatricsSections.Victory:
                    NavigationEvent.TrackEvent("customiser/theatrics/victory", FG.Common.CatapultAnalyticsService.EventPriority.Low);
                    break;
            }
        }

        protected override void UpdateCurrentSectionText(int sectionIndex)
        {
            TheatricsSections theatricsSection = (TheatricsSections)sectionIndex;
            // Text is the lowercase enum name, such as "victory".
            CurrentSectionText = theatricsSection.ToString().ToLower();
        }

        /// <summary>
        /// Determine if there are any items currently selected in any section.
        /// </summary>
        public override bool IsAnOptionSelected()
        {
            bool isAnOptionSelected = false;

            // True if either section has a pending selection; pages Intro and Plinth contribute
            // nothing.
            isAnOptionSelected |= emotesSection.IsAnOptionSelected;
            isAnOptionSelected |= victorySection.IsAnOptionSelected;

            return isAnOptionSelected;
        }

        /// <summary>
        /// Called once when the player exits out of the Customizer sub-screen (we may be in any section but keepChanges applies to all sections).
        ///
        /// keepChanges - will be true if the user clicked A where to keep with any changes they made
        /// keepChanges - will be false if the user did NOT click A where and we will need to restore any changes that they had tracked
        /// </summary>
        public override void HandleExitScreen(bool keepChanges)
        {
            // Each SectionBase subclass has it's own idea of how to handle each of the other unique sections, but the head section will handle global operations that can apply to any/all sections
            emotesSection.HandleExitScreen(keepChanges && emotesSection.IsAnOptionSelected);
            // Each section keeps changes only if it has its own pending selection; otherwise it
            // restores the equipped item.
            victorySection.HandleExitScreen(keepChanges && victorySection.IsAnOptionSelected);

            // Sent after every section has applied or discarded its changes, so one update covers
            // all of them.
            SendUpdateRequests();
        }

        public override string ChangeConfirmMessage()
        {
            return ChangeConfirmMessageTheatrics;
        }

        /// <summary>
        /// Order must match the switchable view pages. Intro and Plinth have no case in any switch
        /// here, so those pages do nothing.
        /// </summary>
        public enum TheatricsSections
        {
            Emotes,
            Victory,
            Intro,
            Plinth,
        }
    }
}
