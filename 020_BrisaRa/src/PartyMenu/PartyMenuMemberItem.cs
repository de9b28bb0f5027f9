/*
 * Drives one party-menu slot that shows either a party member or an empty slot, through an
 * expanded and a collapsed view model. InitLocalMember or InitRemoteMember must run first, because
 * Member, SetMember and UpdateGraphics all read the MemberInfoProvider they create. SetMember
 * stores the member in that provider, sets both views' state and calls UpdateGraphics.
 * UpdateGraphics refreshes name, nickname and voice-chat graphics. The primary action toggles the
 * member's mute, or starts the invite flow when the slot is empty and invites are enabled.
 */
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PartyMenu
{
    public class PartyMenuMemberItem : MonoBehaviour, ISelectableItem
    {
        [SerializeField] protected NameplateOption _defaultNameplateOption = default(NameplateOption);
        /// <summary>
        /// The expanded view is wired in the inspector, while the collapsed view is handed in at
        /// init and is destroyed by this item in OnDestroy.
        /// </summary>
        [SerializeField] private ExpandedMemberItemViewModel _expandedModel = default(ExpandedMemberItemViewModel);

        private CollapsedMemberItemViewModel _collapsedModel;
        private IPartyMenuPanel _panel;
        private bool _isSelected = false;
        private bool _isExpanded = false;
        private bool _isInviteEnabled = true;
        private PartyMemberNameRetriever _nameRetriever = new PartyMemberNameRetriever();
        private MemberInfoProvider _memberInfoProvider = null;
        /// <summary>
        /// Reading this before an Init call throws NullReferenceException, since
        /// _memberInfoProvider starts null.
        /// </summary>
        public IPartyMember Member => _memberInfoProvider.Member;
        public string Username { get; private set; }
        public CrossPlatformMemberID UserId => Member?.Id ?? CrossPlatformMemberID.Unknown;
        /// <summary>
        /// An occupied slot is always enabled; an empty one only while invites are enabled.
        /// </summary>
        public bool IsEnabled => _isInviteEnabled || Member != null;
        public bool IsSelected => _isSelected;

        public void InitLocalMember(IPartyMenuPanel panel, CollapsedMemberItemViewModel collapsedModel)
        {
            InitMemberItem<LocalMemberInfoProvider>(panel, collapsedModel);
        }

        public void InitRemoteMember(IPartyMenuPanel panel, CollapsedMemberItemViewModel collapsedModel)
        {
            InitMemberItem<RemoteMemberInfoProvider>(panel, collapsedModel);
        }


        private void InitMemberItem<T>(IPartyMenuPanel panel, CollapsedMemberItemViewModel collapsedModel) where T : MemberInfoProvider
        {
            _panel = panel;
            _memberInfoProvider = MemberInfoProvider.Create<T>(this.gameObject, _defaultNameplateOption);
            _expandedModel.Initialize(this);
            _collapsedModel = collapsedModel;
            // Starting with SetMember(null) leaves the slot empty and, through
            // SetInviteEnabled(false), with invites off.
            SetMember(null);
        }

        public void SetToggleGroup(ToggleGroup group)
        {
            _expandedModel.SetToggleGroup(group);
        }

        public void SetInviteEnabled(bool value)
        {
            _isInviteEnabled = value;
            _expandedModel.SetInviteEnabled(value);
        }

        public void SetMember(IPartyMember member)
        {
            // Ids are compared with null propagation, so null to null keeps a pending lookup,
            // while any change of occupant cancels the name lookup started for the previous one.
            if (member?.Id != Member?.Id)
            {
                _nameRetriever.Cancel();
            }

            _memberInfoProvider.Member = member;
            // Each SetMember resets the invite flag to whether a member is present, so an empty
            // slot can invite only if SetInviteEnabled(true) is called after it.
            SetInviteEnabled(member != null);

            // View state follows the provider's CanProvideMemberGraphics rather than a plain null
            // check on the member.
            bool hasMember = _memberInfoProvider.CanProvideMemberGraphics;
            _expandedModel.SetState(hasMember);
            _collapsedModel.SetState(hasMember);
            
            UpdateGraphics();
        }

        public void Expand(bool value)
        {
            // Repeating the current expand state skips a redundant graphics refresh.
            if (_isExpanded == value)
            {
                return;
            }

            _isExpanded = value;
            UpdateGraphics();
        }

        protected virtual void OnDestroy()
        {
            Destroy(_expandedModel);
            Destroy(_collapsedModel);
            _nameRetriever.Dispose();
        }

        private void UpdateUsername(bool validMember)
        {
            if (!validMember)
            {
                return;
            }

            var globalClient = MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance;
            PlayerProfile playerProfile = globalClient.PlayerProfile;

            CustomisationSelections customSelections;
            // A local member with a loaded profile gets its name and customisation at once. Other
            // members get their name through the retriever, which calls SetUsername, and their
            // customisation from the member itself.
            if (Member.IsLocal && playerProfile != null)
            {
                SetUsername(globalClient.GetLocalPlayerName());
                customSelections = playerProfile.CustomisationSelections;
            }
            else
            {
                _nameRetriever.TryRetrieve(Member, SetUsername);
                customSelections = Member.Customisation;
            }

            // With no nickname option, the placeholder "..." is shown.
            string nickname = (customSelections != null && customSelections.NicknameOption != null) ?
                customSelections.NicknameOption.DisplayName :
                "...";

            SetNickname(nickname);
        }

        private void SetUsername(string username)
        {
            // This guard drops a retrieved name that arrives after the slot was emptied.
            if (Member == null)
            {
                return;
            }

            // The platform sprite may be put in front of the name, depending on the member's
            // platform and whether crossplay matchmaking is on.
            Username = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(
                username,
                Member.PlatformId,
                MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsCrossplayMatchmakingEnabled());

            _expandedModel.SetUsername(Username);
            _collapsedModel.SetUsername(Username);
        }

        private void SetNickname(string nickname)
        {
            _expandedModel.SetNickname(nickname);
        }

        public void UpdateGraphics()
        {
            // With no PartyStateManager or voice manager, chat counts as off and the talk mode
            // falls back to LobbyMuted.
            IVoicePartyManager voicePartyManager = null;
            if (PartyStateManager.Instance != null)
            {
                voicePartyManager = PartyStateManager.Instance.VoicePartyManager;
            }

            bool partyChatEnabled = voicePartyManager != null && voicePartyManager.IsVoiceChatEnabled();
            bool partyChatEnabledInCms = voicePartyManager != null && voicePartyManager.IsVoiceChatEnabledInCMS();
            VoiceChatTalkMode voiceChatMode = (voicePartyManager != null) ? voicePartyManager.GetTalkMode() : VoiceChatTalkMode.LobbyMuted;

            
            bool member = Member != null;
            UpdateUsername(member);

            if (_memberInfoProvider.CanProvideMemberGraphics)
            {
                _expandedModel.UpdateGraphics(_memberInfoProvider, partyChatEnabled, partyChatEnabledInCms, voiceChatMode);
                _collapsedModel.UpdateGraphics(_memberInfoProvider);
            }

            // For remote members the collapsed state is set again from voice-chat presence,
            // overriding the value that SetMember gave it.
            if (member && !Member.IsLocal)
            {
                _collapsedModel.SetState(!Member.HasLeftVoiceChat);
            }
        }

        private void OnSwitchMuteState()
        {
            if (Member == null || Member.HasLeftVoiceChat)
            {
                return;
            }

            // Toggles: a member not muted locally gets muted, and a muted one gets unmuted.
            bool shouldMute = !Member.IsMutedLocally;

            // The local member mutes themself through the panel; a remote member is muted only on
            // this client.
            if (Member.IsLocal)
            {
                _panel.OnMuteSelf(shouldMute);
            }
            else
            {
                _panel.OnMuteMemberLocally(Member, shouldMute);
            }
        }

        public void Invite()
        {
            if (!_isInviteEnabled)
            {
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            PartyStateManager.Instance.TryTriggerCoreInviteFlow();
        }

        public void Select(bool value)
        {
            _isSelected = value;
            _expandedModel.SetSelected(value);
            // Selection also refreshes graphics, so the selected look and the member data update
            // together.
            UpdateGraphics();
        }

        public void PanelSelectItem(ISelectableItem item)
        {
            _panel.SelectItem(item);
        }

        public void PanelDeselectItem(ISelectableItem item)
        {
            _panel.DeselectItem(item);
        }

        public void TriggerPrimaryAction()
        {
            MuteMemberOrInvite(Member);
        }

        public void TriggerSecondaryAction()
        {
            return;
        }

        /// <summary>
        /// A present member is muted or unmuted; an empty slot invites only when enabled. The
        /// expanded view's tween plays in every case.
        /// </summary>
        private void MuteMemberOrInvite(IPartyMember member)
        {
            if(member != null)
            {
                MuteMember();
            }
            else if (_isInviteEnabled)
            {
                Invite();
            }

            _expandedModel.HandleTweenAnimation();
        }

        public void MuteMember()
        {
            // The click sound and the toggle happen only when the expanded view's mute control is
            // interactable.
            if (_expandedModel.IsMuteInteractable)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
                OnSwitchMuteState();
            }
        }
    }
}
