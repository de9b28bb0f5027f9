/*
 * Creates a private lobby as its host. It reads lobby QoS data and the client crossplay setting,
 * clears the saved environment profile id when the matching CMS environment is locked, and picks a
 * debug or private lobby type from the ShowsManager flag. It then asks the lobby service to create
 * the lobby and keeps the subscription, sending errors to HandleHostCreateLobbyFailed.
 */
using Catapult;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace BrisaRa
{
  internal class StatePrivateLobby : StatePrivateLobbyBase
  {
    public StatePrivateLobby(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData, bool isHost, string participantEntryCode) : base(gsm, gameStateData, isHost, participantEntryCode)
    {
    }    

    protected override void HostCreateLobby()
    {
      // Reads the lobby QoS data rather than the matchmaking data that StateMatchmaking uses.
      MatchmakingUtils.GetLobbyQosData(out var qosResults, out var clientMatchmakingOverrideRegionId);
      var currentMatchRegion = string.Empty;


      bool bUseCrossplay = false;
      if (Singleton<GlobalGameStateClient>.Instance.IsCrossplayMatchmakingEnabled())
      {
        bUseCrossplay = true;
      }      

      // lobby profile will be the same profile as the env it came from.
      // IE if you are in the instant event environment, the profiles will use that specific profile
      foreach (var cmsEnv in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
      {        
        // Only the environment matching the player's MatchmakingEnv is checked. If that
        // environment is not locked, the saved profile id is sent unchanged, with no fallback to
        // the first profile.
        if (cmsEnv.ClientEnvironmentName.Equals(Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnv.ToString()))
        {
          if (cmsEnv.Config.IsLocked())
          {
            Debug.Log("Setting the MatchmakingEnvironmentProfile null as the Profile ID is locked to " + cmsEnv.Profiles[0].ProfileName + " on the CMS");
            Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile = null;
          }
          break;
        }
      }

      var MatchmakingEnvironmentProfileID = Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile;

      // Determine the lobby type directly
      var lobbyType = Singleton<ShowsManager>.Instance.DebugLobbyFlag ? LobbyType.Debug : LobbyType.Private;

      // The subscription is kept in _createOrJoinSub so it stays reachable from the base state.
      _createOrJoinSub = _lobbyService
        .HostCreateLobby(lobbyType, currentMatchRegion, qosResults, clientMatchmakingOverrideRegionId, bUseCrossplay, MatchmakingEnvironmentProfileID, false)
        .SubscribeWithOnError(HandleHostCreateLobbyFailed);
    }    
  }
}
