using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{	
	/// <summary>
	/// Byte-sized so it can be replicated cheaply.
	/// </summary>
	public enum PlayerProgressState : byte
	{
		NotParticipating,
		Playing,
		Succeeded,
		Failed,

		// Still in the round (neither qualified nor eliminated).
		Alive = Playing,
		Unknown = NotParticipating,
		Victorious = Succeeded,
	}

	/// <summary>
	/// Steps run in order, so comparing values shows how far loading has got.
	/// </summary>
	public enum PlayerReadinessState : byte
	{
		NotReady,
		ReceivedLevelDetails,
		LevelLoaded,
		ObjectsSpawned,
		IntroPlaying,
		IntroComplete,
		ReadyToPlay,

		// The names the client's loading state reports its steps under.
		LOADING_GAME = ReceivedLevelDetails,
		ALL_OBJECTS_SPAWNED = ObjectsSpawned,
		WAITING_FOR_LEVEL_TO_END = ReadyToPlay,
		StartingGameLevelLoad = NotReady,
		GameLevelPrefabsLoaded = LevelLoaded,
		GameIntroCamerasPlaying = IntroPlaying,
	}

	/// <summary>
	/// Spawn creates a new object, while Possess takes control of an existing one.
	/// </summary>
	public enum NetObjectCreationMode
	{
		Spawn,
		Possess,
		Real = Spawn,
	}
}
