/*
 * Server message carrying one byte-sized counter, so its value ranges from 0 to 255; Refurbish
 * resets it to zero.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerUpdateSpectateCounter : GameMessageBase, ICopyable<GameMessageServerUpdateSpectateCounter>
    {
        public byte Counter;

        public GameMessageServerUpdateSpectateCounter() : base(EnumGameMessageType.GMT_SERVER_UPDATE_SPECTATE_COUNTER) { }

        public override void Refurbish()
        {
            Counter = 0;
        }

        public void CopyFrom(GameMessageServerUpdateSpectateCounter other)
        {
            Counter = other.Counter;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Read as one byte to match the byte written in Serialize.
            Counter = reader.ReadByte();
            SanityCheckReader(reader); // must be last operation
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(Counter);
            SanityCheckWriter(writer); // must be last operation
        }
    }
}
