namespace FG.Common
{
	/// <summary>
	/// Which of these is used decides whether OnPushToTalkPressed has any effect.
	/// </summary>
	public enum VoiceChatTalkMode
	{
		OpenMic,    // The default voice chat mode, just leave mic open when not muted
		PushToTalk, // Use PTT button to talk alongside the mic
		LobbyMuted, // No voice party: nobody in the lobby can be heard
		OpenMicrophone = OpenMic,
	}
}
