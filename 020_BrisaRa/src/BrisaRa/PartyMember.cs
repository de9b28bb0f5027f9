/*
 * Holds one party member's state as plain settable properties: IDs, name-resolution status,
 * customisation, game state, matchmaking choices and voice or block flags. Derived properties
 * combine these into display decisions, and nothing here validates assigned values.
 */
using FG.Common;

namespace BrisaRa
{
    public class PartyMember : IPartyMember
    {
        public CrossPlatformMemberID Id { get; set; } = CrossPlatformMemberID.Unknown;
        public CrossPlatformMemberID PlatformAccountId { get; set; } = CrossPlatformMemberID.Unknown;
        public bool Initialized { get; set; } = false;
        public bool IsLocal { get; set; } = false;
        public string NameKey { get; set; }
        public PartyDisplayNameStatus NameStatus { get; set; } = PartyDisplayNameStatus.Unset;
        public string PlatformId { get; set; }
        public string NativePartyServiceId { get; set; }
        public CustomisationSelections Customisation { get; set; } = null;
        public PartyService.MemberGameState GameState { get; set; }
        /// <summary>
        /// Null by default, until some earlier state has been assigned.
        /// </summary>
        public PartyService.MemberGameState? PreviousGameState { get; set; }
        public string AccountId { get; set; }
        public string PreferredMatchmakingRegionId { get; set; }
        public string SelectedShowId { get; set; }
        public int PlayedEmoteId { get; set; }
        public long PlayedEmoteAtUnixTimestamp { get; set; }
        public int MenuIndex { get; set; } = -1;
        public bool IsLeader { get; set; }
        public bool IsMutedSelf { get; set; }
        public bool IsMutedLocally { get; set; }
        public bool IsSpeaking { get; set; }
        public bool HasLeftVoiceChat { get; set; }
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Any one of the three flags is enough; for example, a blocked member shows as muted even
        /// when neither mute flag is set.
        /// </summary>
        public bool DisplayAsMuted => IsMutedLocally || IsMutedSelf || IsBlocked;

        internal CrossPlatformMemberID InternalProvidedPlatformAccountId { get; set; } = CrossPlatformMemberID.Unknown;

        /// <summary>
        /// Both finished outcomes count, so a member whose name lookup Failed is still shown once
        /// customisation is present.
        /// </summary>
        public bool CanDisplayInMenu => (NameStatus == PartyDisplayNameStatus.Set || NameStatus == PartyDisplayNameStatus.Failed) && Customisation != null;
        /// <summary>
        /// This compares the enum's numeric order, so every status declared at or after Waiting
        /// passes; reordering PartyDisplayNameStatus changes the result.
        /// </summary>
        public bool CanRetrieveName => NameStatus >= PartyDisplayNameStatus.Waiting;

        public bool LeaderOnly_HasBeenDesignatedNativePartyLeader { get; set; } = false;
        public string NetworkId { get; set; }
    }
}
