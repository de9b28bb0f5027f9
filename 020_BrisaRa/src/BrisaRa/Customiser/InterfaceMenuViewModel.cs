/*
 * Menu view model for the interface pages: nickname at view index 0 and banner at index 1, the
 * latter backed by the nameplate section. Randomise, data loading, item-info refresh and analytics
 * are routed to the section for the current page. Two events are watched while the object exists.
 * A CMS data parse and a name or visibility change only set flags, and the resulting work runs the
 * next time the menu is enabled.
 */
using System;

using FG.Common;
using FG.Common.CMS;

using UnityEngine;


namespace BrisaRa.Customiser
{
    public class InterfaceMenuViewModel : CustomiserMenuViewModel
    {
        /// <summary>
        /// Order must match the switchable view's page indices, because indices are cast straight
        /// to this enum. An index outside it matches no case, so nothing happens.
        /// </summary>
        public enum InterfaceSections
        {
            Nickname,
            Banner,
        }

        /// <summary>
        /// Message key returned by ChangeConfirmMessage.
        /// </summary>
        private const string ChangeConfirmMessageInterface = "customizer_confirm_message_interface";

        [SerializeField] private NameTagViewModel _previewNameTag = null;
        [Header("Sections")]
        public CustomiserNameplateSection nameplateSection;
        public CustomiserNicknameSection nicknameSection;

        /// <summary>
        /// Handles are kept so OnDestroy can deregister the listeners registered in Awake.
        /// </summary>
        private Events.EventSystem.Handle? _cmsDataParsedHandle;
        /// <summary>
        /// Set by OnCMSDataParsed and consumed in OnEnable.
        /// </summary>
        private bool _cmsDataChanged;
        private Events.EventSystem.Handle? _generateNamedHandle;
        /// <summary>
        /// Set whenever PlayerNameOrVisibilityChanged arrives, and consumed in OnEnable to redraw
        /// the preview name tag.
        /// </summary>
        private bool _isNameChanged;

        protected override void Awake()
        {
            base.Awake();

            _cmsDataParsedHandle = Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
            _generateNamedHandle = Events.Broadcaster.Instance.Register<PlayerNameOrVisibilityChanged>(_ => _isNameChanged = true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Events.Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
            Events.Broadcaster.Instance.Deregister(_generateNamedHandle);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Re-broadcasts the equipped nickname once after a CMS parse. The flag is cleared
            // first, so later enables skip this step until another parse.
            if (_cmsDataChanged)
            {
                _cmsDataChanged = false;
                Events.Broadcaster.Instance.Broadcast(new OnNicknameOptionSelected(_playerProfile.CustomisationSelections.NicknameOption));
            }

            PlinthController.CreatePlinthSetStateEvent(PlinthController.State.None);

            if (_isNameChanged)
            {
                _isNameChanged = false;
                _previewNameTag.UpdateDisplayWithLocalPlayer();
            }
        }

        protected override void HandleRandomiseEvent(CustomiserRandomiseEvent evt)
        {
            // Only the current page's section is randomised.
            InterfaceSections page = (InterfaceSections)_switchableView.CurrentViewIndex;
            switch (page)
            {
                case InterfaceSections.Nickname:
                    nicknameSection.SelectRandomItem(true);
                    break;
                case InterfaceSections.Banner:
                    nameplateSection.SelectRandomItem(true);
                    break;
            }

            // Refreshes the current page's item info after the random pick.
            RefreshItemInfoWithEquipped(_switchableView.CurrentViewIndex);
        }

        protected override void LoadSectionData(int sectionIndex)
        {
            InterfaceSections newPage = (InterfaceSections)sectionIndex;

            switch (newPage)
            {
                case InterfaceSections.Nickname:
                    nicknameSection.RefreshSectionData();
                    break;
                case InterfaceSections.Banner:
                    nameplateSection.RefreshSectionData();
                    break;
            }
        }

        /// <summary>
        /// Redraws the preview name tag from the local player.
        /// </summary>
        protected override void OnLoadedData()
        {
            _previewNameTag.UpdateDisplayWithLocalPlayer();
        }

        protected override void RefreshItemInfoWithEquipped(int pageIndex)
        {
            base.RefreshItemInfoWithEquipped(pageIndex);

            InterfaceSections page = (InterfaceSections)pageIndex;
            switch (page)
            {
                case InterfaceSections.Nickname:
                    nicknameSection.RefreshItemInfoWithEquipped();
                    break;
                case InterfaceSections.Banner:
                    nameplateSection.RefreshItemInfoWithEquipped();
                    break;
            }
        }

        protected override void TrackNavigationAnalytics(int pageIndex)
        {
            InterfaceSections newPage = (InterfaceSections)pageIndex;
            switch (newPage)
            {
                case InterfaceSections.Nickname:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/interface/nicknames");
                    break;
                case InterfaceSections.Banner:
                    CatapultAnalytics.NavigationEvent.TrackEvent("customiser/interface/nameplates");
                    break;
            }
        }

        private void OnCMSDataParsed(CMSDataParsedEvent evt)
        {
            _cmsDataChanged = true;
        }

        protected override void UpdateCurrentSectionText(int sectionIndex)
        {
            InterfaceSections newPage = (InterfaceSections)sectionIndex;
            // Uses the enum name lowercased; for example, index 1 gives "banner".
            CurrentSectionText = newPage.ToString().ToLower();
        }

        /// <summary>
        /// True if either section has a selection. Both are always read, since |= does not
        /// short-circuit.
        /// </summary>
        public override bool IsAnOptionSelected()
        {
            bool diff = false;

            diff |= nameplateSection.IsAnOptionSelected;
            diff |= nicknameSection.IsAnOptionSelected;

            return diff;
        }

        /// <summary>
        /// Each section keeps changes only when keepChanges is true and that section has a
        /// selection of its own. Update requests are sent after both sections have been handled.
        /// </summary>
        public override void HandleExitScreen(bool keepChanges)
        {
            nameplateSection.HandleExitScreen(keepChanges && nameplateSection.IsAnOptionSelected);
            nicknameSection.HandleExitScreen(keepChanges && nicknameSection.IsAnOptionSelected);

            SendUpdateRequests();
        }

        public override string ChangeConfirmMessage()
        {
            return ChangeConfirmMessageInterface;
        }
    }
}
