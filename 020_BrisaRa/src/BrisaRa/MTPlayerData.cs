/*
 * Keeps the client's roster of networked players as one list, lookups by remote player id and by
 * network object id, and a separate metadata map keyed by remote id. Local players are first
 * registered as entries without a network object. When a character spawns, AddPlayer replaces the
 * entry with that remote id and indexes the new one by net id, and OnPlayerSpawned then assigns
 * the local input slot. Unspawning clears a player's controller and net id but keeps the entry in
 * the list and the remote id lookup. On automated clients the input and vibration helpers act on
 * every spawned player; otherwise they act on the local player only.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Client-side additions to the shared player data: the spawned controller, which is null until
    /// spawn and after unspawn, the local and completion flags, the input slot, which
    /// RegisterLocalPlayer sets to -1, and the party id.
    /// </summary>
    public class NetworkPlayerDataClient : NetworkPlayerDataCommon
    {
        public FallGuysCharacterController fgcc = null;
        public bool isLocalPlayer;
        public bool completedLevel;
        public int inputIndex;
        public string partyId;
    }

    public class ClientPlayerManager
    {
        /// <summary>
        /// Metadata keyed by remote player id; it survives unspawns and is emptied only by
        /// ClearAllPlayers. The 200 given here and to the other collections is an initial capacity,
        /// not a limit.
        /// </summary>
        private readonly Dictionary<uint, PlayerMetadata> _playerMetadata = new Dictionary<uint, PlayerMetadata>(200);

        /// <summary>
        /// Until AddPlayer supplies the spawned local player, this may point at a placeholder entry
        /// from RegisterLocalPlayer, and _placeholderNPDCApplied records when it does.
        /// </summary>
        public NetworkPlayerDataClient LocalPlayer_ReadOnly = null;
        int _localPlayerCount = 0;
        bool _placeholderNPDCApplied = false;

        private readonly List<NetworkPlayerDataClient> _players;
        private readonly Dictionary<uint, NetworkPlayerDataClient> _playerIdIndex;
        private readonly Dictionary<MIVAREXNetID, NetworkPlayerDataClient> _playerNetIdIndex;

        public int AllPlayersCount => _players.Count;
        public int ParticipantPlayersCount { get; private set; }
        public IReadOnlyCollection<NetworkPlayerDataClient> AllPlayers => _players;

        public bool IsPlayerEliminatedInEpisode { get; set; }

        public int LocalPlayerCount => _localPlayerCount;
        public IReadOnlyDictionary<uint, PlayerMetadata> AllPlayerMetadatas => _playerMetadata;
        public bool LocalPlayerSucceeded => LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.completedLevel;

        public int PlayersStillPlayingCount
        {
            get
            {
                int count = 0;
                foreach (NetworkPlayerDataClient player in AllPlayers)
                {
                    // Counts participants that have not completed the level; non-participants are
                    // skipped.
                    if (player.completedLevel || !player.isParticipant)
                        continue;

                    count++;
                }

                return count;
            }
        }

        public int PlayersInSceneCount
        {
            get
            {
                int count = 0;
                foreach (NetworkPlayerDataClient player in _players)
                {
                    // A player counts as in the scene only when it has both a controller and a
                    // valid net id, and the unspawn methods clear the two together.
                    if (player.fgcc != null && player.objectNetID != MIVAREXNetID.Invalid)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public int UnspawnedParticipantCount
        {
            get
            {
                int count = 0;
                foreach (NetworkPlayerDataClient player in _players)
                {
                    // Only local participants are counted, not remote players still waiting to
                    // spawn; OnPlayerSpawned uses this count to pick input slots.
                    if (player.isLocalPlayer && player.isParticipant && player.objectNetID == MIVAREXNetID.Invalid)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// A squad id of 0 is treated as not being in a squad.
        /// </summary>
        public bool IsLocalSquadPlaying => LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.isParticipant && LocalPlayer_ReadOnly.SquadID != 0;

        public List<NetworkPlayerDataClient> AllPlayersOnTeam(int teamId)
        {
            // Returns a new list on each call; a team with no players gives an empty list.
            List<NetworkPlayerDataClient> ret = new List<NetworkPlayerDataClient>();
            foreach (var ply in _players)
            {
                if (ply.TeamID == teamId)
                {
                    ret.Add(ply);
                }
            }

            return ret;
        }

        public int GetFirstLocalPlayerId
        {
            get
            {
                if (LocalPlayer_ReadOnly == null)
                {
                    // With no local player this returns uint.MaxValue reinterpreted as an int,
                    // which is -1.
                    return unchecked((int)uint.MaxValue);
                }
                else
                {
                    return (int)LocalPlayer_ReadOnly.remotePlayerID;
                }
            }
        }

        public ClientPlayerManager()
        {
            _players = new List<NetworkPlayerDataClient>(200);
            _playerIdIndex = new Dictionary<uint, NetworkPlayerDataClient>(200);
            _playerNetIdIndex = new Dictionary<MIVAREXNetID, NetworkPlayerDataClient>(200);
        }

        public void ClearAllPlayers()
        {
            _players.Clear();
            _playerIdIndex.Clear();
            _playerNetIdIndex.Clear();
            _playerMetadata.Clear();
            LocalPlayer_ReadOnly = null;
            _placeholderNPDCApplied = false;
            _localPlayerCount = 0;
            ParticipantPlayersCount = 0;
        }

        public PlayerMetadata GetPlayerMetadataFromPlayerId(uint playerId)
        {
            PlayerMetadata metadata;
            if (_playerMetadata.TryGetValue(playerId, out metadata))
            {
                return metadata;
            }

            return null;
        }

        public CustomisationSelections GetPlayerCustomisationSelection(uint playerID)
        {
            PlayerMetadata metadata;
            if (_playerMetadata.TryGetValue(playerID, out metadata))
            {
                return metadata.Selections;
            }
            
            return null;
        }

        public NetworkPlayerDataClient GetClientPlayerDataForPlayerId(uint playerID)
        {
            if (_playerIdIndex.TryGetValue(playerID, out var playerData))
            {
                return playerData;
            }
            else
            {
                return null;
            }
        }

        public NetworkPlayerDataClient GetClientPlayerDataForNetId(MIVAREXNetID netID)
        {
            if (_playerNetIdIndex.TryGetValue(netID, out var playerData))
            {
                return playerData;
            }
            else
            {
                return null;
            }
        }

        public bool PlayerExistsForNetId(MIVAREXNetID netID)
        {
            return _playerNetIdIndex.ContainsKey(netID);
        }

        public FallGuysCharacterController GetFGCCForNetId(MIVAREXNetID netID)
        {
            var playerForNetId = GetClientPlayerDataForNetId(netID);
            return playerForNetId?.fgcc;
        }

        internal bool IsLocallyControlledPlayer(MIVAREXNetID netId)
        {
            // Automated clients can drive several characters, so the first player with a matching
            // net id decides by its controller's own flag; with no match the check falls back to
            // the local player.
            if (Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient)
            {
                for (int i = 0, len = _players.Count; i < len; ++i)
                {
                    NetworkPlayerDataClient player = _players[i];
                    if (player.objectNetID == netId)
                    {
                        return player.fgcc.IsControlledLocally;
                    }
                }
            }

            return LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.objectNetID == netId;
        }

        /// <summary>
        /// Expects the net id to be new; a player with the same remote id is replaced in all
        /// indexes and its metadata is replaced too.
        /// </summary>
        public void AddPlayer(MIVAREXNetObject pNetObject, NetworkPlayerDataClient npdc, CustomisationSelections customisationSelections)
        {
            GDbg.assert(!PlayerExistsForNetId(pNetObject.NetID));

            if (npdc.isLocalPlayer)
            {
                // Only a placeholder or a missing local player gets replaced; the flag is cleared
                // here, so later local spawns keep the current LocalPlayer_ReadOnly.
                pNetObject.FGCharacterController.IsControlledLocally = true;
                if (_placeholderNPDCApplied || LocalPlayer_ReadOnly == null)
                {
                    LocalPlayer_ReadOnly = npdc;
                    _placeholderNPDCApplied = false;
                }
            }

            var existingPlayer = GetClientPlayerDataForPlayerId(npdc.remotePlayerID);
            // Removing the old entry first, such as a placeholder from RegisterLocalPlayer, keeps
            // the Dictionary.Add calls below from throwing on a duplicate remote id.
            if (existingPlayer != null)
            {
                _players.Remove(existingPlayer);
                _playerIdIndex.Remove(existingPlayer.remotePlayerID);
                _playerNetIdIndex.Remove(existingPlayer.objectNetID);
            }

            _players.Add(npdc);
            _playerIdIndex.Add(npdc.remotePlayerID, npdc);
            _playerNetIdIndex.Add(npdc.objectNetID, npdc);

            if (npdc.isParticipant)
            {
                ParticipantPlayersCount++;
            }

            PlayerMetadata newMetadata = new PlayerMetadata(
                customisationSelections,
                npdc.TeamID,
                npdc.playerKey,
                npdc.platformID,
                npdc.isLocalPlayer,
                npdc.partyId,
                npdc.SquadID);
            // The indexer overwrites any earlier metadata stored under this remote id.
            _playerMetadata[npdc.remotePlayerID] = newMetadata;

            GDbg.assert(PlayerExistsForNetId(pNetObject.NetID));
        }

        /// <summary>
        /// Adds a local entry before its character exists. The entry goes into the list and the
        /// remote id lookup but not the net id lookup, since its net id is Invalid. Registering an
        /// id that is already present makes Dictionary.Add throw.
        /// </summary>
        public void RegisterLocalPlayer(uint playerID, string accountID, string nameKey, bool isParticipant)
        {
            NetworkPlayerDataClient localPlayer = new NetworkPlayerDataClient
            {
                remotePlayerID = (uint)playerID,
                platformID = ClientBuildDetails.Platform,
                accountID = accountID,
                isLocalPlayer = true,
                playerKey = nameKey,
                inputIndex = -1,
                isParticipant = isParticipant,
                objectNetID = MIVAREXNetID.Invalid,
                playerNetworkID_ = FG_NetworkID.Invalid,
                TeamID = -1,
                SquadID = 0,
                realPlayer = true,
                completedLevel = false,
                fgcc = null
            };

            _players.Add(localPlayer);
            _playerIdIndex.Add(playerID, localPlayer);

            // Only the first registered local player becomes the placeholder LocalPlayer_ReadOnly,
            // but every call increments the local count.
            if (LocalPlayer_ReadOnly == null)
            {
                LocalPlayer_ReadOnly = localPlayer;
                _placeholderNPDCApplied = true;
            }

            _localPlayerCount++;
        }

        public void DisableCharacterControllers()
        {
            foreach (var player in _players)
            {
                var fgcc = player.fgcc; 
                if (fgcc != null)
                {
                    fgcc.enabled = false;
                }
            }
        }

        /// <summary>
        /// Counts every player carrying the given id, so asking for 0 also counts players that are
        /// in no squad.
        /// </summary>
        public int GetNumOfSquadMembers(uint squadId)
        {
            int count = 0;
            foreach (NetworkPlayerDataClient player in AllPlayers)
            {
                if (player.SquadID == squadId)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// On automated clients every spawned player with an input component starts accepting
        /// input; elsewhere only the local player's component does.
        /// </summary>
        internal void SwitchPlayerControllerInputsOn()
        {
            if (Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient)
            {
                for (int i = 0, len = _players.Count; i < len; ++i)
                {
                    NetworkPlayerDataClient playerData = _players[i];
                    if (playerData.fgcc == null)
                        continue;

                    if (playerData.fgcc.TryGetComponent(typeof(FallGuysCharacterControllerInput), out Component playerIPT))
                    {
                        ((FallGuysCharacterControllerInput)playerIPT).AcceptInput = true;
                    }
                }
            }
            else if (LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.fgcc != null)
            {
                FallGuysCharacterControllerInput comopnent = LocalPlayer_ReadOnly.fgcc.GetComponent<FallGuysCharacterControllerInput>();
                comopnent.AcceptInput = true;
            }
        }

        /// <summary>
        /// Same split as SwitchPlayerControllerInputsOn, but sets AcceptInput to false.
        /// </summary>
        internal void SwitchPlayerControllerInputsOff()
        {
            if (Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient)
            {
                for (int i = 0, len = _players.Count; i < len; ++i)
                {
                    NetworkPlayerDataClient playerData = _players[i];
                    if (playerData.fgcc == null)
                        continue;

                    if (playerData.fgcc.TryGetComponent(typeof(FallGuysCharacterControllerInput), out Component playerIPT))
                    {
                        ((FallGuysCharacterControllerInput)playerIPT).AcceptInput = false;
                    }
                }
            }
            else if (LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.fgcc != null)
            {
                FallGuysCharacterControllerInput comopnent = LocalPlayer_ReadOnly.fgcc.GetComponent<FallGuysCharacterControllerInput>();
                comopnent.AcceptInput = false;
            }
        }

        /// <summary>
        /// Players without a controller are skipped, and each action runs inside its own try block,
        /// so an exception is logged and the remaining players are still called.
        /// </summary>
        public void ForEachPlayer(System.Action<FallGuysCharacterController> action)
        {
            foreach (NetworkPlayerDataClient player in _players)
            {
                if (player.fgcc == null)
                    continue;

                try
                {
                    action(player.fgcc);
                }

                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// Clears the controller and net id of the first matching player, which stays in the list
        /// and the remote id lookup. The net id is removed from the lookup whether or not a player
        /// matched, and the return value tells whether one did.
        /// </summary>
        public bool RegisterPlayerUnspawn(MIVAREXNetID netID)
        {
            bool success = false;
            for (int i = 0; i < _players.Count; i++)
            {
                NetworkPlayerDataClient player = _players[i];
                if (player.objectNetID == netID)
                {
                    player.fgcc = null;
                    player.objectNetID = MIVAREXNetID.Invalid;
                    _players[i] = player;
                    success = true;
                    break;
                }
            }

            _playerNetIdIndex.Remove(netID);
            GDbg.assert(!PlayerExistsForNetId(netID), "RegisterPlayerUnspawn failed to remove player");

            return success;
        }

        /// <summary>
        /// Like RegisterPlayerUnspawn, the matched player's entry leaves the net id index.
        /// </summary>
        public void RegisterPlayerUnspawnByNetObject(MIVAREXNetObject pNetObject)
        {
            // Matches by the controller's net object rather than by id, and does nothing when no
            // player holds that object.
            for (int i = 0; i < _players.Count; i++)
            {
                var player = _players[i];
                if (player.fgcc != null && player.fgcc.NetObject == pNetObject)
                {
                    _playerNetIdIndex.Remove(player.objectNetID);
                    player.fgcc = null;
                    player.objectNetID = MIVAREXNetID.Invalid;
                    _players[i] = player;
                    break;
                }
            }
        }

        /// <summary>
        /// Same automated-versus-local split as the input switches.
        /// </summary>
        public void RequestAllPlayersPadVibration(float intensity)
        {
            if (Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient)
            {
                for (int i = 0, len = _players.Count; i < len; ++i)
                {
                    NetworkPlayerDataClient playerData = _players[i];
                    if (playerData.fgcc == null)
                        continue;

                    FallGuysCharacterControllerInput.RequestVibration(playerData.fgcc, intensity);
                }
            }
            else if (LocalPlayer_ReadOnly != null && LocalPlayer_ReadOnly.fgcc != null)
            {
                FallGuysCharacterControllerInput.RequestVibration(LocalPlayer_ReadOnly.fgcc, intensity);
            }
        }

        /// <summary>
        /// Ids with no player entry are ignored.
        /// </summary>
        public void RecordPlayerSuccess(uint progressMessagePlayerId)
        {
            NetworkPlayerDataClient playerData = GetClientPlayerDataForPlayerId(progressMessagePlayerId);
            if (playerData != null)
            {
                playerData.completedLevel = true;
            }
        }

        public void OnStaticGeometryBeingDestroyed(GameObject dyingObject)
        {
            foreach (NetworkPlayerDataClient player in _players)
            {
                if (player.fgcc == null)
                    continue;

                // Each spawned controller is handed the object so that it can react to its
                // removal.
                player.fgcc.HandleObjectBeingDestroyed(dyingObject);
            }
        }

        public void OnPlayerSpawned(MIVAREXNetObject pNetObject)
        {
            NetworkPlayerDataClient clientData = GetClientPlayerDataForNetId(pNetObject.NetID);
            if (clientData != null && clientData.isLocalPlayer)
            {
                clientData.fgcc.CacheSkinnedMeshRenderers();

                FallGuysCharacterControllerInput playerIPT = pNetObject.GetComponent<FallGuysCharacterControllerInput>();
                if (playerIPT != null)
                {
                    // Slots follow the spawn order of local participants. Example: with two local
                    // participants registered, the first spawn leaves one unspawned and gets 2 - 1
                    // - 1 = 0, and the second gets 2 - 0 - 1 = 1. AddPlayer must already have
                    // indexed the net id, or clientData is null and nothing is done.
                    int inputIndex = LocalPlayerCount - UnspawnedParticipantCount - 1;
                    playerIPT.SetPlayerIndex(inputIndex);
                    clientData.inputIndex = inputIndex;
                    // Input stays off until SwitchPlayerControllerInputsOn turns it on.
                    playerIPT.AcceptInput = false;
                }

                var unspawnedPlayers = UnspawnedParticipantCount;
                if (unspawnedPlayers > 0)
                {
                    Debug.LogFormat("Waiting for {0} more player spawns before we ready up.", unspawnedPlayers - LocalPlayerCount);
                }
            }
        }
    }
}
