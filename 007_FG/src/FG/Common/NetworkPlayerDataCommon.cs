/*
 * Holds per-player identity and team data: network IDs, account and platform IDs, squad, team,
 * group and entity numbers, and role flags. Team, group and entity IDs start at -1, and the
 * network ID starts as Invalid. Account and platform IDs start as empty strings while playerKey
 * starts null.
 */
using System;
using System.Diagnostics;
using FMODUnity;
using FallGuys.Player.Protocol.Client;
using MIVAREX.Utility;
using Rennelor.Strings;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace FG.Common
{
    public class NetworkPlayerDataCommon
    {
        public MIVAREXNetID objectNetID;
        public FG_NetworkID playerNetworkID_ = FG_NetworkID.Invalid;
        public string accountID = "";
        public string platformID = "";
        public string playerKey;
        public uint SquadID = 0;
        public bool isParticipant = true;
        public bool realPlayer = false;
        public bool isBot = false;
        public bool isAutomatedClient = false;
        public int TeamID = -1;
        public int VsGroupID = -1;
        public int EntityID = -1;
        public uint remotePlayerID = 0;

        public override string ToString()
        {
            return $"NetworkPlayerDataCommon -  PlatformID={platformID} NetID={objectNetID}" +
                   $" NetworkID={playerNetworkID_} IsParticipant={isParticipant}, TeamID={TeamID}";
        }

        /// <summary>
        /// Passes playerKey and platformID to LoggingUtils.GetPrintablePlayerName to build the name
        /// used in logs.
        /// </summary>
        public string ToNameLogString() =>
            LoggingUtils.GetPrintablePlayerName(playerKey, platformID);
    }
}
