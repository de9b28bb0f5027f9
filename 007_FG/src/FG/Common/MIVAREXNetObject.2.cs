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
		Failed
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
		ReadyToPlay
	}

	/// <summary>
	/// Spawn creates a new object, while Possess takes control of an existing one.
	/// </summary>
	public enum NetObjectCreationMode
	{
		Spawn,
		Possess
	}
}
