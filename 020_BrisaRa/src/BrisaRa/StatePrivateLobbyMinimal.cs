/*
 * Runs a private lobby for one show. The host creates a lobby from the show share code and
 * optional auth code, then starts matchmaking at once when solo, or once every party member has
 * joined. Participants only go through the base join path. Two lobby event subscriptions are added
 * on top of the base state's and removed in Cleanup.
 */
using Catapult;
using Events;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using BrisaRa.CatapultServices;
using FG.Common;
using System.Collections.Generic;

namespace BrisaRa
{
	internal class StatePrivateLobbyMinimal : StatePrivateLobbyBase
	{
		private string _showShareCode;
		private string _authCode;

		private EventSystem.Handle? _onPrivateLobbyJoined;
		private EventSystem.Handle? _onPrivateLobbyUpdated;

		public string ShowShareCode
		{
			get { return _showShareCode; }
		}

		public StatePrivateLobbyMinimal(FG.Common.GameStateMachine gsm,
			ClientGameStateData gameStateData,
			bool isHost,
			string participantEntryCode,
			string showShareCode,
			string authCode = null
			) : base(gsm, gameStateData, isHost, participantEntryCode)
		{
			_showShareCode = showShareCode;
			_authCode = authCode;

			_onPrivateLobbyJoined = Broadcaster.Instance.Register<JoinedPrivateLobbyEvent>(OnPrivateLobbyJoined);
			_onPrivateLobbyUpdated = Broadcaster.Instance.Register<PrivateLobbyUpdatedEvent>(OnPrivateLobbyUpdated);
		}

		/// <summary>
		/// Called by the base only when hosting and not already in a lobby. The subscription goes
		/// into the base's _createOrJoinSub so base Cleanup disposes it. Failures go through the
		/// base error popup path, which returns to the main menu.
		/// </summary>
		protected override void HostCreateLobby()
		{
			// Prepare create lobby event and fail if qos bad
			System.Collections.Generic.List<QosResultDto> qosResults;
			string qosResultsJson;

			MatchmakingUtils.GetLobbyQosData(out qosResults, out qosResultsJson);

			bool crossplayMatchmakingSettingIsEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
			string matchmakingEnvironmentProfile = GlobalGameStateClient.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile;

			LobbyType lobbyType = LobbyType.Private;

			_createOrJoinSub =
				_lobbyService.HostCreateLobby(lobbyType, _showShareCode, qosResults, qosResultsJson, crossplayMatchmakingSettingIsEnabled, matchmakingEnvironmentProfile, true, _authCode)
					.SubscribeWithOnError(error => HandleHostCreateLobbyFailed(error));
		}

		private void OnPrivateLobbyJoined(JoinedPrivateLobbyEvent evt)
		{
			if (_isHost)
			{
				// Publishing the lobby id lets party members join; matchmaking then waits for
				// OnPrivateLobbyUpdated instead of starting here.
				if (PartyStateManager.Instance.IsInPartyWithOthers())
				{
					// Update party with this lobby id, when all party members join this lobby then host will start matchmaking
					PartyStateManager.Instance.SetLobbyEntryCode(_lobbyService.Lobby.Id);
				}
				else
				{
					Broadcaster.Instance.Broadcast(new StartMatchmakingPrivateLobbyEvent());
				}
			}
		}

		/// <summary>
		/// For example, with a three-member party the start fires on the members update that brings
		/// the lobby to three members.
		/// </summary>
		private void OnPrivateLobbyUpdated(PrivateLobbyUpdatedEvent evt)
		{
			// Party has joined and waiting for all members to finish joining lobby before starting
			if (evt.UpdateReason == LobbyUpdatedReason.LobbyMembersUpdated
				&& _isHost
				&& _lobbyService.Lobby.Members.Count == PartyStateManager.Instance.GetNumMembers())
			{
				// Start matchmaking then reset lobby entry code for party
				Broadcaster.Instance.Broadcast(new StartMatchmakingPrivateLobbyEvent());
				PartyStateManager.Instance.ResetLobbyEntryCode();
			}
		}

		protected override void HandleLeaveLobby(LeavePrivateLobbyEvent evt)
		{
			// Deregisters this class's handlers first. The base then leaves and returns to the
			// main menu, whose second Cleanup call skips deregistration because
			// _deregisteredEvents is now set.
			Cleanup();
			base.HandleLeaveLobby(evt);
		}

		protected override void Cleanup()
		{
			// Must run before base.Cleanup, which sets _deregisteredEvents; calling the base first
			// would skip these two deregistrations.
			if (!_deregisteredEvents && Broadcaster.Instance != null)
			{
				Broadcaster.Instance.Deregister(_onPrivateLobbyJoined);
				Broadcaster.Instance.Deregister(_onPrivateLobbyUpdated);
			}

			base.Cleanup();
		}
	}
}
