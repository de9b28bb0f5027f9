/*
 * Sends a list of player ids, each paired with a distance value from 0 to 1 that is compressed to
 * one byte. Deserialize allocates a fresh array sized by a one-byte count, and CopyFrom makes its
 * own copy of the source array.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerMinesweeperUpdate : GameMessageBase, ICopyable<GameMessageServerMinesweeperUpdate>
    {
        public struct PerPlayerData
        {
            public MIVAREXNetID playerId;
            public float normalizedDistanceValue;
        }
        
        /// <summary>
        /// Null until set; Serialize reads its Length, so it must be assigned before sending (the
        /// public Refurbish sets an empty array).
        /// </summary>
        public PerPlayerData[] perPlayerData = null;
        
        private const EnumGameMessageType _messageType = EnumGameMessageType.GMT_SERVER_MINESWEEPER_UPDATE;

        public GameMessageServerMinesweeperUpdate() : base(_messageType) { } //For serialisation

        public GameMessageServerMinesweeperUpdate(PerPlayerData[] perPlayerData) : base(_messageType)
        {
            this.perPlayerData = perPlayerData;
        }

        public override void Refurbish()
        {
            perPlayerData = System.Array.Empty<GameMessageServerMinesweeperUpdate.PerPlayerData>();
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            var count = reader.ReadByte();
            this.perPlayerData = new PerPlayerData[count];
            for (var i = 0; i < count; ++i)
            {
                this.perPlayerData[i].playerId.Deserialise(reader);
                var normalizedDistanceByte = reader.ReadByte();
                // Reverses the quantisation: byte 127 becomes 127/255, about 0.498.
                this.perPlayerData[i].normalizedDistanceValue = normalizedDistanceByte / 255f;
            }
            
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            var count = (byte)this.perPlayerData.Length;
            writer.Write(count);
            for (var i = 0; i < count; ++i)
            {
                this.perPlayerData[i].playerId.Serialise(writer);
                // Scales to 0 to 255 and truncates toward zero, so 0.5 becomes 127.5 and then 127;
                // values are expected within 0 to 1, and the byte count limits a message to 255
                // players.
                var normalizedDistance = (byte)(this.perPlayerData[i].normalizedDistanceValue * 255);
                writer.Write(normalizedDistance);
            }
            SanityCheckWriter(writer);
        }
        
        private static void Refurbish(GameMessageServerMinesweeperUpdate msg)
        {
            msg.perPlayerData = null;
        }

        public void CopyFrom(GameMessageServerMinesweeperUpdate original)
        {
            // The source array must be non-null; the new array keeps the two messages independent,
            // and the struct elements are copied by value.
            this.perPlayerData = new PerPlayerData[original.perPlayerData.Length];
            System.Array.Copy(original.perPlayerData, this.perPlayerData, original.perPlayerData.Length);
        }
    }
}
