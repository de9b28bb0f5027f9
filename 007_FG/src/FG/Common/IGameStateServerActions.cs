using FG.Common.Loadables;
using FG.Common.Network;
using GameBrands;
using LiveOps.Challenges;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Actions that change game state, called on the server.
    /// </summary>
    public interface IGameStateServerActions
    {
        void MarkPlayerAsSuccessful(MIVAREXNetObject playerNetObject, bool shouldDespawn);

        void MarkTeamAsSuccessful(int teamId, bool shouldDespawn);

        /// <summary>
        /// The isCheater flag marks the elimination as a cheat case, separate from the reason.
        /// </summary>
        void EliminateParticipant(MIVAREXNetObject playerNetObject, bool isCheater, EliminationReason eliminationReason);

        void RequestDestroy(MIVAREXNetObject go);

        /// <summary>
        /// PostSpawnAction runs with the spawned GameObject once it is set up.
        /// </summary>
        void SetupNetworkObject(MIVAREXNetObjectBase netObjectBase, Vector3 spawnPosition, Quaternion spawnRotation,
            Vector3 spawnScale, System.Action<GameObject> PostSpawnAction);

        void SetupNetworkedObject(GameObject gameObject, NetObjectSpawnData spawnData);

        /// <summary>
        /// Parameters are passed as objects, so their count and types must match the named
        /// method's.
        /// </summary>
        void PlayNamedMethodOnObject(RMIIdentifier rmiID, int actionIndex, params object[] parameters);

        void AwardTeamPoints(int teamId, int amount);

        void AwardAllTeamsPoints(int amount);

        /// <summary>
        /// Set methods replace the score, while Award methods add to it.
        /// </summary>
        void SetTeamScore(int teamId, int newScore);

        void AwardPoints(MIVAREXNetObject playerNetObj, int amount);

        void SetScore(MIVAREXNetObject playerNetObj, int newScore);

        void TeleportNetObject(MIVAREXNetObject netObject, Vector3 targetPosition, Quaternion targetRotation, SpawnReason spawnReason = SpawnReason.None);

        void RespawnParticipant(FallGuysCharacterController fgcc);

        /// <summary>
        /// Times are given in seconds.
        /// </summary>
        void IncreasePlayingTime(float amountInSeconds);

        void DecreasePlayingTime(float amountInSeconds);

        void SetPlayingTimeRemaining(float newTimeRemaining);

        void SetJumbotronDisplay(JumbotronDisplayNetworkData displaydata);

    }
}
