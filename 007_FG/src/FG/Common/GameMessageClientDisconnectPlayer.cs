/*
 * Message reporting a graceful player disconnect, carrying the client's network ID and the reason
 * as a single byte.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageClientDisconnectPlayer : GameMessageBase, ICopyable<GameMessageClientDisconnectPlayer>
    {
        public FG_NetworkID clientNetworkID;
        public EnumDisconnectReasonGraceful reason;

        public GameMessageClientDisconnectPlayer() : base(EnumGameMessageType.GMT_CLIENT_DISCONNECT_PLAYER)
        { }

        public void CopyFrom(GameMessageClientDisconnectPlayer original)
        {
            clientNetworkID = original.clientNetworkID;
            reason = original.reason;
        }

        public override void Refurbish()
        {
            clientNetworkID.Clear();
            reason = EnumDisconnectReasonGraceful.NoReason;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            clientNetworkID.Deserialise(reader);
            // Any byte value is cast to the reason enum without a range check.
            reason = (EnumDisconnectReasonGraceful)reader.ReadByte();

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            clientNetworkID.Serialise(writer);
            writer.Write((byte)reason);
            SanityCheckWriter(writer);
        }
    }
}
