/*
 * Signals a time attack reset with no payload. The message type written by the base class is the
 * whole content, so copying and refurbishing have nothing to do.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
	// Client is requesting the server to reset its time attack run
	public class GameMessageClientTimeAttackReset : GameMessageBase, ICopyable<GameMessageClientTimeAttackReset>
	{
		public GameMessageClientTimeAttackReset()
			: base(EnumGameMessageType.GMT_CLIENT_TIMEATTACK_RESPAWN)
		{
		}


		public void CopyFrom(GameMessageClientTimeAttackReset original)
		{
		}

		public override void Refurbish()
		{
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);


			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);


			SanityCheckWriter(writer);
		}
	}
}
