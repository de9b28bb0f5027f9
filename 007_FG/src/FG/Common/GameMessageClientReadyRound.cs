/*
 * Carries only the id of the player who is ready. The id is asserted valid on send but not checked
 * on receive, and Refurbish resets it to its default value.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
	// Client tells server it wants to start the round
	public class GameMessageClientReadyRound : GameMessageBase, ICopyable<GameMessageClientReadyRound>
	{
		// what player is ready?
		public FG_NetworkID playerNetworkID;

		public GameMessageClientReadyRound()
			: base(EnumGameMessageType.GMT_CLIENT_READY_ROUND)
		{
		}

		public override void Refurbish()
		{
			this.playerNetworkID = default(FG_NetworkID);
		}

		public void CopyFrom(GameMessageClientReadyRound original)
		{
			this.playerNetworkID = original.playerNetworkID;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			this.playerNetworkID.Deserialise(reader);

			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);

			// Only the writer side checks validity, so an id read from the network goes into the
			// field unchecked.
			GDbg.assert(this.playerNetworkID.IsValid());
			this.playerNetworkID.Serialise(writer);

			SanityCheckWriter(writer);
		}
	}
}
