/*
 * Inert implementation of the voice party manager interface: every action method is empty, every
 * query returns a fixed value, and nothing in this class raises the declared events. Code that
 * uses it sees voice chat as absent, disabled and without permission, with all counters at zero.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;

namespace FG.Common
{
    /// Provides methods for setting up and maintaining members of a party, including setting up a voice chat
    /// connection as well as member details updates.
    public class DefaultVoicePartyManager : IVoicePartyManager
    {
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
        /// These counters have no setter and no assignment, so they always read 0, and
        /// IsLocalUserMuted always reads false.
        /// </summary>
        public int LocalUserEnabledVoiceChatCount { get; }
        public int LocalUserDisabledVoiceChatCount { get; }
        public int LocalUserMutedCount { get; }
        public int LocalUserUnmutedCount { get; }
        public int RemoteUserMutedCount { get; }
        public int RemoteUserUnmutedCount { get; }
        public bool IsLocalUserMuted { get; }

        public void Initialize()   { }

        /// <summary>
        /// Setup, mute and device calls are accepted and ignored, so no room connection or change
        /// event follows from them.
        /// </summary>
        public void SetupRTCRoom(string lobbyId, CrossPlatformMemberID productUserId, string inputDevice, VoiceChatTalkMode talkMode = VoiceChatTalkMode.OpenMic, float outputVolume = 100) { }
        public void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false) { }
        public void MuteMemberLocally(IPartyMember participant, bool shouldMute) { }
        public void DisableVoiceChat() { }
        public void EnableVoiceChat() { }
        public void LeaveParty() { }

        /// Called when push to talk is pressed.
        public void OnPushToTalkPressed(bool pressed) { }

        /// <summary>
        /// Both device enumerations return null rather than an empty list, so callers must check
        /// for null before iterating.
        /// </summary>
        public IReadOnlyList<VoiceChatAudioDevice> EnumerateInputDevices() { return null; }
        public IReadOnlyList<VoiceChatAudioDevice> EnumerateOutputDevices() { return null; }

        public void UpdateOutputDevice(string deviceId, float volume) {}
        public void UpdateInputDevice(string deviceId) {}
        public void SetOutputVolume(float volume) {}
        public void SetTalkMode(VoiceChatTalkMode talkMode) {}

        public void Dispose() {}
        public void ResetAnalyticsCounters() { }
        public void TryEnableVoiceFromGameState(bool isInMainMenu) {}

        /// <summary>
        /// Always reports open mic, regardless of any earlier SetTalkMode call.
        /// </summary>
        public VoiceChatTalkMode GetTalkMode()
        {
            return VoiceChatTalkMode.OpenMic;
        }

        /// <summary>
        /// All capability and permission checks return false, so any check that gates voice on them
        /// fails.
        /// </summary>
        public bool IsVoiceChatEnabled() { return false; }
        public bool IsVoiceChatEnabledByDefault() { return false; }
        public bool IsVoiceChatIncludedInBuild() { return false; }
        public bool IsVoiceChatEnabledInCMS() { return false; }
        public bool CheckHasVoicePermission() { return false; }
        public void ReportUser(string accountId){}
    }
}
