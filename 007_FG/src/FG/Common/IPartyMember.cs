/*
 * Declares the display-name lookup status and the view of one party member: identities, display
 * state, customisation, game state, emote, and voice and block flags. The settable members are
 * IsLeader, IsMutedSelf, IsMutedLocally, IsSpeaking, HasLeftVoiceChat and IsBlocked.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
	public enum PartyDisplayNameStatus
	{
		NotStarted,
		Retrieving,
		Done,
		Error,
		/// <summary>
		/// The aliases share values with the four real states; for example, Set and Valid both
		/// equal Done. A switch can only branch on the four.
		/// </summary>
		Unset = NotStarted,
		Unknown = NotStarted,
		Waiting = Retrieving,
		Set = Done,
		Valid = Done,
		Failed = Error
	}

	public interface IPartyMember
	{
		CrossPlatformMemberID Id { get; }
		CrossPlatformMemberID PlatformAccountId { get; }
		bool Initialized { get; }
		bool IsLocal { get; }
		int MenuIndex { get; }
		string NameKey { get; }
		PartyDisplayNameStatus NameStatus { get; }
		string PlatformId { get; }
		string NativePartyServiceId { get; }
		CustomisationSelections Customisation { get; }
		PartyService.MemberGameState GameState { get; }
		/// <summary>
		/// Nullable, unlike GameState, so it can hold no value.
		/// </summary>
		PartyService.MemberGameState? PreviousGameState { get; }
		string AccountId { get; }
		int PlayedEmoteId { get; }
		long PlayedEmoteAtUnixTimestamp { get; }
		bool IsLeader { get; set; }
		bool IsMutedSelf { get; set; }
		bool IsMutedLocally { get; set; }
		bool IsSpeaking { get; set; }
		bool HasLeftVoiceChat { get; set; }
		bool IsBlocked { get; set; }
		bool DisplayAsMuted { get; }
		bool CanDisplayInMenu { get; }
		bool CanRetrieveName { get; }
		bool LeaderOnly_HasBeenDesignatedNativePartyLeader { get; }
		string NetworkId { get; }
	}
}
