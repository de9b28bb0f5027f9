using System.Collections.Generic;
using BrisaRa.UI.Core;
using FG.Common;
using UnityEngine;

namespace BrisaRa.Challenges
{
    /// <summary>
    /// Screen for the player's challenges: one tab per challenge group (ordered by completion) and
    /// the selected group's challenges (incomplete first). A deeplink naming a group opens on
    /// its tab; otherwise the first tab is shown.
    /// </summary>
    public class ChallengesScreenViewModel : ScreenViewModel
    {
        [Header("References")]
        [SerializeField] private RewardPreviewViewModel _rewardPreviewViewModel = default;

        [Header("Audio")]
        [AudioEvent, SerializeField] private string _audioOnTabSelected = default;

        private ChallengesData _challengesData;

        public List<ChallengeGroupData> ChallengeGroups { get; private set; } = new List<ChallengeGroupData>();

        public int SelectedTabIndex { get; private set; } = -1;

        public ChallengeGroupData SelectedChallengeGroup =>
            SelectedTabIndex >= 0 && SelectedTabIndex < ChallengeGroups.Count ? ChallengeGroups[SelectedTabIndex] : null;

        public List<ChallengeData> ChallengesEntries { get; private set; } = new List<ChallengeData>();

        private MainMenuManager _mainMenuManager;

        protected override void Awake()
        {
            base.Awake();
            _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
        }

        /// <summary>
        /// Back leaves the screen for the main menu.
        /// </summary>
        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>
            {
                { NavPrompt.Back, _mainMenuManager.HideChallenges },
                { NavPrompt.TouchBack, _mainMenuManager.HideChallenges }
            }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is ChallengesScreenData screenData && screenData.ChallengesData != null)
            {
                _challengesData = screenData.ChallengesData;
                ChallengeGroups = _challengesData.GetAllChallengeListsOrderedByCompletion();
                RaisePropertyChanged(nameof(ChallengeGroups));

                int tabIndex = string.IsNullOrEmpty(screenData.DeeplinkData)
                    ? -1
                    : ChallengeGroups.FindIndex(group => group.Id == screenData.DeeplinkData);

                SelectedTabIndex = -1;
                SelectTab(tabIndex >= 0 ? tabIndex : 0, false);
            }
        }

        public void SetPlinthController(PlinthController plinthController)
        {
            _rewardPreviewViewModel?.SetPlinthController(plinthController);
        }

        /// <summary>
        /// An index outside the tabs, or the tab already shown, changes nothing.
        /// </summary>
        public void SelectTab(int tabIndex, bool playAudioEvent)
        {
            if (_challengesData == null || tabIndex < 0 || tabIndex >= ChallengeGroups.Count || tabIndex == SelectedTabIndex)
            {
                return;
            }

            SelectedTabIndex = tabIndex;
            ChallengeGroupData group = ChallengeGroups[tabIndex];
            ChallengesEntries = _challengesData.GetChallengesByChallengeList(group, true);
            // The group's challenges are on screen now, so they no longer count as unseen.
            group.MarkChallengesAsSeen();

            if (playAudioEvent && !string.IsNullOrEmpty(_audioOnTabSelected))
            {
                AudioManager.PlayOneShot(_audioOnTabSelected);
            }

            RaisePropertiesChanged(nameof(SelectedTabIndex), nameof(SelectedChallengeGroup), nameof(ChallengesEntries));
        }
    }
}
