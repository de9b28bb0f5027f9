/*
 * Menu view model for the outfit pages (colour, pattern, face, upper, lower, full). Data loading,
 * item-info refresh, analytics and exit handling are routed to each page's section. Awake wires
 * the sections together: every costume section gets all three costume sections, and the pattern
 * section gets the colour section. Randomise picks across several sections at once, and switching
 * to the pattern page broadcasts a pattern colour refresh. The equip animation plays through an
 * animator supplied by SetAnimator.
 */
using System;

using UnityEngine;


namespace BrisaRa.Customiser
{
    public class OutfitMenuViewModel : CustomiserMenuViewModel
    {
        /// <summary>
        /// Order must match the switchable view's page indices (0 Colour through 5 Full), because
        /// indices are cast directly to this enum. Any other index matches no case.
        /// </summary>
        public enum OutfitSections
        {
            Colour,
            Pattern,
            Face,
            Upper,
            Lower,
            Full,
        }

        private const string ChangeConfirmMessageOutfit = "customizer_confirm_message_outfit";

        private Animator _characterAnimator;
        /// <summary>
        /// Hashed once and shared by all instances for the costume trigger.
        /// </summary>
        private static readonly HashedAnimatorString AnimatorTriggerCostume = new HashedAnimatorString("TriggerCostume");

        [Header("Sections")]
        public CustomiserColourSection colourSection;
        public CustomiserPatternsSection patternSection;
        public CustomiserFaceplateSection faceplateSection;
        public CustomiserLowerCostumeSection bottomCostumeSection;
        public CustomiserUpperCostumeSection topCostumeSection;
        public CustomiserFullCostumeSection fullCostumeSection;

        private Events.EventSystem.Handle _customiserRandomiseEventHandler;

        protected override void Awake()
        {
            base.Awake();
            // Every view switch goes through RefreshDataAcrossTabs.
            _switchableView.onSwitchedView += RefreshDataAcrossTabs;

            // All three costume sections receive the same top, bottom and full references, each
            // including itself.
            bottomCostumeSection.SetupCustomiserCostumeSection(topCostumeSection, bottomCostumeSection, fullCostumeSection);
            topCostumeSection.SetupCustomiserCostumeSection(topCostumeSection, bottomCostumeSection, fullCostumeSection);
            fullCostumeSection.SetupCustomiserCostumeSection(topCostumeSection, bottomCostumeSection, fullCostumeSection);

            // Hands the colour section to the pattern section.
            patternSection.SetData(colourSection);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Sets the plinth state to Character, where the interface menu sets None.
            PlinthController.CreatePlinthSetStateEvent(PlinthController.State.Character);
        }

        protected override void HandleRandomiseEvent(CustomiserRandomiseEvent evt)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserRandomise);
            // Each listed section randomises, passing true only for the section whose page is
            // showing; the full costume section is not randomised here. Example: on the Pattern
            // page (index 1), only patternSection gets true.
            OutfitSections page = (OutfitSections)_switchableView.CurrentViewIndex;
            colourSection.SelectRandomItem(page == OutfitSections.Colour);
            patternSection.SelectRandomItem(page == OutfitSections.Pattern);
            bottomCostumeSection.SelectRandomItem(page == OutfitSections.Lower);
            topCostumeSection.SelectRandomItem(page == OutfitSections.Upper);
            faceplateSection.SelectRandomItem(page == OutfitSections.Face);

            // Refreshes item info for the current page after the random picks.
            RefreshItemInfoWithEquipped(_switchableView.CurrentViewIndex);

            CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/randomise-costume");
        }

        protected override void RefreshItemInfoWithEquipped(int pageIndex)
        {
            // Runs the base refresh first, then the refresh for the current page's section.
            base.RefreshItemInfoWithEquipped(pageIndex);

            OutfitSections page = (OutfitSections)pageIndex;
            switch (page)
            {
                case OutfitSections.Colour:
                    colourSection.RefreshItemInfoWithEquipped();
                    break;
                case OutfitSections.Pattern:
                    patternSection.RefreshItemInfoWithEquipped();
                    break;
                case OutfitSections.Face:
                    faceplateSection.RefreshItemInfoWithEquipped();
                    break;
                case OutfitSections.Upper:
                    topCostumeSection.RefreshItemInfoWithEquipped();
                    break;
                case OutfitSections.Lower:
                    bottomCostumeSection.RefreshItemInfoWithEquipped();
                    break;
                case OutfitSections.Full:
                    fullCostumeSection.RefreshItemInfoWithEquipped();
                    break;
            }
        }

        protected override void LoadSectionData(int sectionIndex)
        {
            // Refreshes data for the given page's section only.
            OutfitSections page = (OutfitSections)sectionIndex;
            switch (page)
            {
                case OutfitSections.Colour:
                    colourSection.RefreshSectionData();
                    break;
                case OutfitSections.Pattern:
                    patternSection.RefreshSectionData();
                    break;
                case OutfitSections.Face:
                    faceplateSection.RefreshSectionData();
                    break;
                case OutfitSections.Upper:
                    topCostumeSection.RefreshSectionData();
                    break;
                case OutfitSections.Lower:
                    bottomCostumeSection.RefreshSectionData();
                    break;
                case OutfitSections.Full:
                    fullCostumeSection.RefreshSectionData();
                    break;
            }
        }

        protected override void OnLoadedData()
        {
        }

        protected override void TrackNavigationAnalytics(int pageIndex)
        {
            // Tracks one navigation path per page; an index outside the enum tracks nothing.
            OutfitSections newPage = (OutfitSections)pageIndex;
            switch (newPage)
            {
                case OutfitSections.Colour:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/colour");
                    break;
                case OutfitSections.Pattern:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/pattern");
                    break;
                case OutfitSections.Face:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/faceplate");
                    break;
                case OutfitSections.Upper:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/costumes-top");
                    break;
                case OutfitSections.Lower:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/costumes-bottom");
                    break;
                case OutfitSections.Full:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/outfit/costumes-full");
                    break;
            }
        }

        public override void TriggerEquipAnimation()
        {
            // Requires SetAnimator to have been called first, because the animator field is set
            // only there.
            _characterAnimator.SetTrigger(AnimatorTriggerCostume);
        }

        /// <summary>
        /// Stores the animator used by TriggerEquipAnimation.
        /// </summary>
        public void SetAnimator(Animator characterAnimator)
        {
            _characterAnimator = characterAnimator;
        }

        protected override void UpdateCurrentSectionText(int sectionIndex)
        {
            OutfitSections newPage = (OutfitSections)sectionIndex;
            // For example, index 3 gives "upper".
            CurrentSectionText = newPage.ToString().ToLower();
        }

        private void RefreshDataAcrossTabs(int sectionIndex)
        {
            // Switching to the pattern page broadcasts RefreshPatternColours.
            // CustomiserColourSection sends the same event when a colour is equipped.
            OutfitSections newPage = (OutfitSections)sectionIndex;

            if (newPage == OutfitSections.Pattern)
            {
                Events.Broadcaster.Instance.Broadcast(new RefreshPatternColours());
            }
        }

        public override bool IsAnOptionSelected()
        {
            // True if any of the six sections has a selection. Every section is read, since |=
            // does not short-circuit.
            bool diff = false;

            diff |= colourSection.IsAnOptionSelected;
            diff |= patternSection.IsAnOptionSelected;
            diff |= faceplateSection.IsAnOptionSelected;
            diff |= topCostumeSection.IsAnOptionSelected;
            diff |= bottomCostumeSection.IsAnOptionSelected;
            diff |= fullCostumeSection.IsAnOptionSelected;

            return diff;
        }

        public override void HandleExitScreen(bool keepChanges)
        {
            // Each section keeps changes only if keepChanges is true and it has its own selection.
            // Update requests go out after all six sections have been handled.
            colourSection.HandleExitScreen(keepChanges && colourSection.IsAnOptionSelected);
            patternSection.HandleExitScreen(keepChanges && patternSection.IsAnOptionSelected);
            faceplateSection.HandleExitScreen(keepChanges && faceplateSection.IsAnOptionSelected);
            topCostumeSection.HandleExitScreen(keepChanges && topCostumeSection.IsAnOptionSelected);
            bottomCostumeSection.HandleExitScreen(keepChanges && bottomCostumeSection.IsAnOptionSelected);
            fullCostumeSection.HandleExitScreen(keepChanges && fullCostumeSection.IsAnOptionSelected);
            SendUpdateRequests();
        }

        public override string ChangeConfirmMessage()
        {
            // Returns the outfit message key, in place of the interface menu's key.
            return ChangeConfirmMessageOutfit;
        }
    }
}
