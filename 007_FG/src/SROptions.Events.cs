public partial class SROptions
{
    /// <summary>
    /// Each is an empty IEvent struct, so raising one passes no values and anything a handler needs
    /// must come from state it already holds.
    /// </summary>
    public struct DebugCatapultAddPlatformIdentityEvent : Events.IEvent { }
    public struct DebugDeleteCatapultAccountEvent : Events.IEvent { }
    public struct DebugSymphonyStoreForceRefreshEvent : Events.IEvent { }
    public struct DebugToggleRoundTimerPause : Events.IEvent { }
    public struct DisplayDebugPartyUIEvent : Events.IEvent { }
    /// <summary>
    /// The lack of an Event suffix here and on several others does not change how these are
    /// declared or raised.
    /// </summary>
    public struct ForceSetGameStateToMatchmaking : Events.IEvent { }
    public struct ForceShowToastNotification : Events.IEvent { }
    public struct PartyCopyCorePlayerIdToClipboardEvent : Events.IEvent { }
    public struct PartyCopyCurrentPartyIdToClipboardEvent : Events.IEvent { }
    public struct PartyDebugLogAttributes : Events.IEvent { }
    public struct PartyDebugMenuLogText : Events.IEvent { }
    public struct ResetVoiceChatDontShowAgainEvent : Events.IEvent { }
    public struct RespawnCollectablesEvent : Events.IEvent { }
    public struct ShowLobbyIDEvent : Events.IEvent { }
    public struct SwitchDeveloperMenu : Events.IEvent { }
    public struct TogglePartyDebugMenu : Events.IEvent { }
}
