/*
 * Declares a view of the running game that gameplay code queries. It covers network role flags,
 * round phase and timing, simulation clocks, connection statistics and round settings. It also
 * offers lookups from colliders, net IDs and player IDs to players and objects. Most members are
 * get-only properties. The void methods are ClearGeometryCache, RegisterGeometryHashID and
 * ForceRespawnStuckPlayerOnTheServer, and every other method returns a value.
 */
using UnityEngine;
using System;

namespace FG.Common
{
	public interface IGameStateView
	{
		MIVAREXNetObjectManager GetNetObjectManager { get; }

		bool IsNetworkedGame { get; }
		bool IsGameServer { get; }
		bool HasAuthority { get; }
		bool IsLocalGameClient { get; }
		bool HasGameClient { get; }
		bool IsAutomatedClient { get; }
		bool IsUsingInstancedAutomatedClients { get; }
		bool IsComboServer { get; }
		bool IsStandaloneServer { get; }
		bool IsGameCountingDown { get; }
		bool IsGamePlaying { get; }
		bool IsGameEnded { get; }
		bool IsGameAlive { get; }
		bool IsGameLevelLoaded { get; }
		string GameLevelName { get; }
		float CountdownTimeRemaining { get; }
		float GameplayTimeRemaining { get; }
		bool ShouldDisplayTimeRemainingNow { get; }
		float GameplayTimeElapsed { get; }
		float RoundProportionElapsed { get; }
		float DiscreteRoundProportionElapsed { get; }
		float SimulationTime { get; }
		float SimulationDeltaTime { get; }
		float SimulationFixedTime { get; }
		float SimulationFixedDeltaTime { get; }
		int FixedFrameCount { get; }
		float CurrentEstimatedLatency { get; }
		int CurrentPacketLost { get; }
		int CurrentPacketSent { get; }

		int RoundRandomSeed { get; }
		bool IsSquadShow { get; }
		int SquadSize { get; }
		bool CaptureMode { get; }
		uint InitialRoundPlayerCount { get; }

		bool IsPlayer(GameObject potentialPlayer, out FallGuysCharacterController controller);
		/// <summary>
		/// The collider tests come in pairs: one returns only a bool, and the other also hands back
		/// the FallGuysCharacterController through an out parameter. A caller can test and fetch
		/// the controller in one call.
		/// </summary>
		bool IsPlayerCollider(Collider potentialCollider);
		bool IsPlayerCollider(Collider potentialCollider, out FallGuysCharacterController fgcc);
		/// <summary>
		/// As with every C# out parameter, fgcc is assigned on each normal return, whether the
		/// result is true or false.
		/// </summary>
		bool IsForceReceptivePlayerCollider(Collider potentialCollider, out FallGuysCharacterController fgcc);
		bool IsPlayerOrRagdollCollider(Collider potentialPlayerCollider);
		bool IsPlayerOrRagdollCollider(Collider potentialCollider, out FallGuysCharacterController fgcc);
		bool IsForceReceptivePlayerOrRagdollCollider(Collider potentialCollider, out FallGuysCharacterController fgcc);

		/// <summary>
		/// The second lookup takes a JointTargetDescription and returns a plain GameObject rather
		/// than a MIVAREXNetObject.
		/// </summary>
		MIVAREXNetObject GetNetObjectByID(MIVAREXNetID mivarexNetID);
		GameObject GetNetObjectByJointTargetDescription(JointTargetDescription jtd);

		void ClearGeometryCache();
		/// <summary>
		/// Links a uint hash to a GameObject. ClearGeometryCache is the only member declared here
		/// for clearing these entries.
		/// </summary>
		void RegisterGeometryHashID(uint HashID, GameObject Object);

		bool CanCompleteObjectives(MIVAREXNetObject otherNetObject);

		// Player/Team helpers
		string PlayerKeyForPlayerId(uint playerID);
		/// <summary>
		/// Player lookups exist for a uint player ID and for a MIVAREXNetID, and each returns a key
		/// or platform as a string.
		/// </summary>
		string PlayerPlatformForPlayerId(uint playerID);
		string PlayerKeyForNetId(MIVAREXNetID netID);
		string PlayerPlatformForNetId(MIVAREXNetID netID);

		int CurrentTeamScore(int teamId);
		int TeamSize(int teamId);
		int CurrentTeamSize(int teamId);

		float GetCurrentEstimatedLatencyFor(MIVAREXNetObject netObject);

		void ForceRespawnStuckPlayerOnTheServer(FallGuysCharacterController fgcc);
	}
}
