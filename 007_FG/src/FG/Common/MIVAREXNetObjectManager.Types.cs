#if !UNITY_SERVER
using UnityEngine;
#endif

namespace FG.Common
{
	public enum SnapshotChange
	{
		None,
		Unimportant,
		Important,
		Urgent
	}

	public enum TriggeredCharacterState
	{
		None,
		LocalEnterVactube,
		LocalExitVactube
	}

	internal struct MessageEnvelope
	{
		public GameMessageBase msg;
		public GameConnection sender;
		public UnityEngine.Networking.NetworkConnection connection;
		public float time;
	}
}
