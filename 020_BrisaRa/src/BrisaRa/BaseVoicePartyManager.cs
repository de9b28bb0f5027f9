/*
 * Abstract base for a voice chat manager that mirrors party membership from the PartyStateManager
 * singleton into its own events, leaving room setup, muting and audio devices to subclasses. A
 * subclass calls SubscribePartyCallbacks once the singleton exists. From then on, party join,
 * create, leave and remote join/leave callbacks run through the protected handlers, which set each
 * member's IsLeader flag, fold it into _hasLeader and raise the matching public event. Enable and
 * disable calls bump counters that ResetAnalyticsCounters zeroes along with the mute counters
 * subclasses maintain. Dispose clears every event's subscribers and detaches from the party
 * manager.
 */
using System;
using System.Collections.Generic;
using FG.Common;

namespace BrisaRa {
    /// <summary>
    /// Parent class of voicechat, handle Voice Party Initializing and other event
    /// </summary>
    public abstract class BaseVoicePartyManager : IVoicePartyManager {
        /// <summary>
        /// PlayerPrefs key that SetTalkMode reads as a saved self-mute when the new mode is
        /// push-to-talk.
        /// </summary>
        protected const string _VoiceChatIsMutedSelf = "VoiceChatIsMutedSelf";
        /// <summary>
        /// PlayerPrefs key that DisableVoiceChat writes false to and saves immediately.
        /// </summary>
        protected const string _PrefsIdVoiceChatEnabled = "VoiceChatEnabled";

        /// <summary>
        /// Null until SubscribePartyCallbacks finds an instance, and null again after
        /// ReleaseUnmanagedResources; GetLocalPlayer and MuteAllMembersLocally check for null
        /// before using it.
        /// </summary>
        protected PartyStateManager _partyStateManager;
        protected bool _isVoiceChatEnabled;
        /// <summary>
        /// Only SetOutputVolume writes this here; it starts at 100.
        /// </summary>
        protected float _outputVolume = 100f;
        /// <summary>
        /// Turns true when any member found to be leader joins, and is cleared only when a remote
        /// member flagged as leader leaves; the local player leaving does not clear it.
        /// </summary>
        protected bool _hasLeader;
        /// <summary>
        /// Starts at the enum's default value, so a first SetTalkMode call with that same mode
        /// changes nothing and does not call MuteSelf.
        /// </summary>
        protected VoiceChatTalkMode _talkMode;
        protected string _inputDeviceId;

        public abstract void Initialize();
        public abstract void SetupRTCRoom(string lobbyId, CrossPlatformMemberID crossProductUserId, string inputDeviceID, VoiceChatTalkMode talkMode, float outputVolume);
        public abstract void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false);
        public abstract void OnPushToTalkPressed(bool pressed);
        public abstract void MuteMemberLocally(IPartyMember participant, bool shouldMute);
        public abstract void UpdateOutputDevice(string deviceId, float volume);
        public abstract void UpdateInputDevice(string deviceId);
        protected abstract void OnPlayerDetailsUpdated(IPartyMember partyMember);

        public event Action OnInitialize;
        public event Action<bool> OnLocalMemberRTCRoomConnectionChanged;
        public event Action OnAudioDevicesChangesCallback;
        public event Action<IPartyMember> OnMemberJoinedParty;
        public event Action<IPartyMember> OnRemoteMemberLeftParty;
        public event Action OnLocalMemberLeftParty;
        public event Action<IPartyMember, bool> OnMemberDetailsUpdated;
        public event Action<IPartyMember> OnMemberUpdateReceiving;
        public event Action<bool> OnVoiceEnabledChanged;
        public event Action OnPartyCreated;

        /// <summary>
        /// Incremented once per EnableVoiceChat call and once per real enabled-to-disabled
        /// transition; ResetAnalyticsCounters zeroes them.
        /// </summary>
        public int LocalUserEnabledVoiceChatCount { get; protected set; }
        public int LocalUserDisabledVoiceChatCount { get; protected set; }

        public int LocalUserMutedCount { get; protected set; }
        public int LocalUserUnmutedCount { get; protected set; }
        public int RemoteUserMutedCount { get; protected set; }
        public int RemoteUserUnmutedCount { get; protected set; }
        public virtual bool IsLocalUserMuted { get; protected set; }

        /// <summary>
        /// One shared zero-capacity list returned by the default device enumerations, so callers
        /// get an empty list rather than null.
        /// </summary>
        private IReadOnlyList<VoiceChatAudioDevice> _emptyDeviceList = new List<VoiceChatAudioDevice>(0);

        public virtual void TryEnableVoiceFromGameState(bool isInMainMenu) {}

        /// <summary>
        /// Unsubscribing before subscribing keeps repeated calls from registering each handler
        /// twice; without an instance it returns early and leaves the field null.
        /// </summary>
        protected void SubscribePartyCallbacks() {
            _partyStateManager = PartyStateManager.Instance;
            if (_partyStateManager == null) {
                return;
            }

            UnsubscribePartyCallbacks();

            _partyStateManager.OnPartyJoined += OnLocalPlayerJoinParty;
            _partyStateManager.OnPartyLeft += OnLocalPlayerLeftParty;
            _partyStateManager.OnPlayerJoinedOrLeft += OnRemotePlayerJoinOrLeftParty;
            _partyStateManager.OnMemberDetailsUpdated += OnPlayerDetailsUpdated;
            _partyStateManager.OnPartyCreated += OnLocalPlayerCreatedParty;
        }

        /// <summary>
        /// Detaches from whichever instance the field holds at call time.
        /// </summary>
        protected void UnsubscribePartyCallbacks() {
            if (_partyStateManager == null) {
                return;
            }

            _partyStateManager.OnPartyJoined -= OnLocalPlayerJoinParty;
            _partyStateManager.OnPartyLeft -= OnLocalPlayerLeftParty;
            _partyStateManager.OnPlayerJoinedOrLeft -= OnRemotePlayerJoinOrLeftParty;
            _partyStateManager.OnMemberDetailsUpdated -= OnPlayerDetailsUpdated;
            _partyStateManager.OnPartyCreated -= OnLocalPlayerCreatedParty;
        }

        /// <summary>
        /// Disable voice chat permanently
        /// Save disabled voice chat preference
        /// </summary>
        public virtual void DisableVoiceChat() {
            // Read before the overwrite so the disabled counter only counts real transitions;
            // repeated calls still save the preference, mute and raise the event.
            bool wasVoiceChatEnabled = _isVoiceChatEnabled;
            _isVoiceChatEnabled = false;

            PlayerPrefsUtils.SetBool(_PrefsIdVoiceChatEnabled, false);
            PlayerPrefsWrapper.Save();
            // Second argument true marks this mute as leaving voice chat rather than a plain
            // self-mute.
            MuteSelf(true, true);

            if (wasVoiceChatEnabled == true) {
                ++LocalUserDisabledVoiceChatCount;
            }

            OnVoiceEnabledChanged?.Invoke(false);
        }

        /// <summary>
        /// Enable voice chat
        /// </summary>
        public virtual void EnableVoiceChat() {
            // The base neither sets _isVoiceChatEnabled nor writes the preference, and counts
            // every call even when voice chat is already enabled.
            ++LocalUserEnabledVoiceChatCount;
            OnVoiceEnabledChanged?.Invoke(true);
        }

        public virtual void LeaveParty() {
            _partyStateManager.LeaveParty(PartyService.LeaveReason.LeaveManual);
        }

        public virtual void MuteAllMembersLocally(bool shouldMute) {
            if (_partyStateManager != null && _partyStateManager.PartyRemoteMembers != null) {
                // PartyRemoteMembers is enumerated as key/value pairs; only the member values are
                // muted.
                foreach (var remotePartyMember in _partyStateManager.PartyRemoteMembers) {
                    MuteMemberLocally(remotePartyMember.Value, shouldMute);
                }
            }
        }

        public virtual IReadOnlyList<VoiceChatAudioDevice> EnumerateInputDevices() {
            return _emptyDeviceList;
        }

        public virtual IReadOnlyList<VoiceChatAudioDevice> EnumerateOutputDevices() {
            return _emptyDeviceList;
        }

        public void SetOutputVolume(float volume) {
            _outputVolume = volume;
        }
        
        public void SetTalkMode(VoiceChatTalkMode talkMode) {
            // Trace: switching to PushToTalk gives selfMuted true, so MuteSelf(true, ...);
            // switching to any other mode gives false for both flags and unmutes. The second
            // argument is true whenever voice chat is disabled.
            bool selfMuted = (talkMode == VoiceChatTalkMode.PushToTalk);
            if (talkMode != _talkMode) {
                _talkMode = talkMode;
                bool recoverSelfMuted = selfMuted && PlayerPrefsUtils.GetBool(_VoiceChatIsMutedSelf);
                MuteSelf(selfMuted || recoverSelfMuted, _isVoiceChatEnabled == false);
            }
        }

        public virtual void Dispose() {
            ReleaseUnmanagedResources();
            // Nothing is left for a finalizer once the events and party subscriptions are
            // released.
            GC.SuppressFinalize(this);
        }

        public void ResetAnalyticsCounters(){
            LocalUserEnabledVoiceChatCount = 0;
            LocalUserDisabledVoiceChatCount = 0;
            LocalUserMutedCount = 0;
            LocalUserUnmutedCount = 0;
            RemoteUserMutedCount = 0;
            RemoteUserUnmutedCount = 0;
        }

        /// <summary>
        /// Setting the event fields to null drops every outside subscriber at once, then handlers
        /// are removed before the manager reference is cleared so the unsubscribe still has a
        /// target.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources() {
            OnInitialize = null;
            OnLocalMemberRTCRoomConnectionChanged = null;
            OnAudioDevicesChangesCallback = null;
            OnMemberJoinedParty = null;
            OnRemoteMemberLeftParty = null;
            OnLocalMemberLeftParty = null;
            OnMemberDetailsUpdated = null;
            OnMemberUpdateReceiving = null;
            OnVoiceEnabledChanged = null;
            OnPartyCreated = null;

            UnsubscribePartyCallbacks();
            _partyStateManager = null;
        }

        public VoiceChatTalkMode GetTalkMode() {
            return _talkMode;
        }

        /// <summary>
        /// The base reports every capability as false; concrete managers override what they
        /// support.
        /// </summary>
        public virtual bool IsVoiceChatEnabled() {
            return false;
        }

        public virtual bool IsVoiceChatEnabledByDefault() {
            return false;
        }

        public virtual bool IsVoiceChatIncludedInBuild() {
            return false;
        }

        public virtual bool IsVoiceChatEnabledInCMS() {
            return false;
        }

        public virtual bool CheckHasVoicePermission() {
            return false;
        }

        public virtual void ReportUser(string accountId) {
        }

        protected virtual void OnLocalPlayerJoinParty() {
            IPartyMember localMember = GetLocalPlayer();
            if (localMember != null) {
                // Leadership is looked up by member id on each join, and the or-assignment keeps
                // _hasLeader true once any leader has been seen.
                localMember.IsLeader = _partyStateManager.IsMemberPartyLeader(localMember.Id);
                _hasLeader |= localMember.IsLeader;
                // PartyLocalPlayer is the same member GetLocalPlayer returned, now with its leader
                // flag set.
                CallOnMemberJoined(_partyStateManager.PartyLocalPlayer);
            }

            // Re-read after handling so later calls use the current singleton.
            _partyStateManager = PartyStateManager.Instance;
        }

        protected virtual void OnLocalPlayerCreatedParty(PartyService.CreatePartySource source) {
            // Creation goes through the join path first, so listeners get OnMemberJoinedParty for
            // the creator before OnPartyCreated.
            OnLocalPlayerJoinParty();
            CallOnPartyCreated();
        }

        protected virtual void OnLocalPlayerLeftParty(PartyService.LeaveReason reason) {
            IPartyMember localMember = GetLocalPlayer();
            if (localMember != null) {
                // Only the local flag is cleared; _hasLeader is left as it was.
                localMember.IsLeader = false;
            }
            OnLocalMemberLeftParty?.Invoke();
        }

        protected virtual void OnRemotePlayerJoinOrLeftParty(IPartyMember member, PartyService.RemoteMemberLoginState state) {
            // On leave, _hasLeader is cleared only if this member held the flag, and the flag is
            // reset before the event so listeners see a non-leader.
            if(state == PartyService.RemoteMemberLoginState.Left) {
                if (member.IsLeader) {
                    _hasLeader = false;
                }

                member.IsLeader = false;

                OnRemoteMemberLeftParty?.Invoke(member);
            } else {
                // Every state other than Left counts as a join, with leadership queried fresh from
                // the party manager.
                member.IsLeader = _partyStateManager.IsMemberPartyLeader(member.Id);
                _hasLeader |= member.IsLeader;
                OnRemotePlayerJoinedParty(member);
            }
        }
        /// <summary>
        /// Override point for remote joins; the base only raises OnMemberJoinedParty.
        /// </summary>
        protected virtual void OnRemotePlayerJoinedParty(IPartyMember member) {
            CallOnMemberJoined(member);
        }

        protected IPartyMember GetLocalPlayer() {
            return _partyStateManager?.PartyLocalPlayer;
        }

        protected void CallOnInitialize() {
            OnInitialize?.Invoke();
        }

        protected void CallOnMemberJoined(IPartyMember partyMember) {
            OnMemberJoinedParty?.Invoke(partyMember);
        }

        protected void CallOnPartyCreated() {
            OnPartyCreated?.Invoke();
        }

        protected void CallOnMemberDetailsUpdated(IPartyMember partyMember, bool updateFromPartyManager) {
            OnMemberDetailsUpdated?.Invoke(partyMember, updateFromPartyManager);
        }

        protected void CallOnMemberUpdateReceiving(IPartyMember partyMember) {
            OnMemberUpdateReceiving?.Invoke(partyMember);
        }

        protected void CallOnAudioDevicesChanged() {
            OnAudioDevicesChangesCallback?.Invoke();
        }

        protected void CallOnLocalMemberRTCRoomConnectionChanged(bool isConnected) {
            OnLocalMemberRTCRoomConnectionChanged?.Invoke(isConnected);
        }
    }

    /// <summary>
    /// Event payload carrying a party id as a plain string.
    /// </summary>
    public struct PartyIdReceivedFromGameServerEvent : Events.IEvent {
        public string PartyID;

        public PartyIdReceivedFromGameServerEvent(string partyID) {
            this.PartyID = partyID;
        }
    }
}
