/*
 * Declares the voice party contract. It has events for setup, room connection, devices, membership
 * and voice state, and counters of mute and enable actions. Its methods set up an RTC room, mute
 * self or others, choose devices, set talk mode, report users and leave the party.
 */
using System;
using System.Collections.Generic;

namespace FG.Common
{
	public interface IVoicePartyManager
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
		/// Six int counters, all get-only. ResetAnalyticsCounters is the only member declared for
		/// clearing them.
		/// </summary>
		public int LocalUserEnabledVoiceChatCount { get; }
		public int LocalUserDisabledVoiceChatCount { get; }
		public int LocalUserMutedCount { get; }
		public int LocalUserUnmutedCount { get; }
		public int RemoteUserMutedCount { get; }
		public int RemoteUserUnmutedCount { get; }

		public bool IsLocalUserMuted { get; }

		public void Initialize();
		/// <summary>
		/// The defaults declared here, OpenMic and 100f, apply to every call made through this
		/// interface. C# takes optional values from the type the call is bound to, not from the
		/// implementing class.
		/// </summary>
		public void SetupRTCRoom(
			string lobbyId,
			CrossPlatformMemberID productUserId,
			string inputDevice,
			VoiceChatTalkMode talkMode = VoiceChatTalkMode.OpenMic,
			float outputVolume = 100f);

		/// <summary>
		/// hasLeftVoiceChat defaults to false. IPartyMember exposes a matching settable
		/// HasLeftVoiceChat flag.
		/// </summary>
		public void MuteSelf(bool shouldMute, bool hasLeftVoiceChat = false);
		public void MuteMemberLocally(IPartyMember participant, bool shouldMute);
		public void DisableVoiceChat();
		public void EnableVoiceChat();
		public void LeaveParty();

		public void OnPushToTalkPressed(bool pressed);

		public void TryEnableVoiceFromGameState(
			bool isInMainMenu);

		public IReadOnlyList<VoiceChatAudioDevice> EnumerateInputDevices();
		public IReadOnlyList<VoiceChatAudioDevice> EnumerateOutputDevices();
		public void UpdateOutputDevice(string deviceId, float volume);
		public void UpdateInputDevice(string deviceId);
		public void SetOutputVolume(float volume);
		public void SetTalkMode(VoiceChatTalkMode talkMode);
		public void Dispose();
		public void ResetAnalyticsCounters();
		
		public VoiceChatTalkMode GetTalkMode();
		public bool IsVoiceChatEnabled();
		public bool IsVoiceChatEnabledByDefault();
		public bool IsVoiceChatIncludedInBuild();
		/// <summary>
		/// Suppresses the "DisableVoice" from the player being in certain situations from going to the CMS - e.g. if voice chat is disabled via a platform rule
		/// </summary>
		public bool IsVoiceChatEnabledInCMS();
		public bool CheckHasVoicePermission();
		public void ReportUser(string accountId);
	}
}
