using UnityEngine.Networking;
using System;
using MIVAREX.Utility;

namespace FG.Common
{
    /// <summary>
    /// Initial connect message carrying the client's network protocol version, a support ID and a
    /// build number. The eight version bytes are not written as one ulong; each travels in the low
    /// byte of an int. These ints sit among random filler in two runs of random length, and each
    /// run's count is offset by a fixed constant. Deserialize rebuilds the version from the first
    /// eight low bytes, and CheckProtocolVersion compares the result with ProtocolVersion.
    /// </summary>
    public class GameMessageClientConnectInitial : GameMessageBase, ICopyable<GameMessageClientConnectInitial>
    {
        public const ulong ProtocolVersion = 96025534611260386UL;

        private const int ProtocolVersionBytesMaxIndex = 7;
        private const int Value1                       = 65465123;
        private const int Value2 = 3;

        public ulong NetworkProtocolVersion => _networkProtocolVersion;
        private ulong _networkProtocolVersion = ProtocolVersion;
        private Random _random                = new Random();
        public string BuildNumber;
        public string SupportId;

        public GameMessageClientConnectInitial()
            : base(EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL)
        {
        }

        public override void Refurbish()
        {
            _networkProtocolVersion = ProtocolVersion;
            BuildNumber = null;
            SupportId = null;
        }

        public void CopyFrom(GameMessageClientConnectInitial original)
        {
            _networkProtocolVersion = original._networkProtocolVersion;
            BuildNumber = original.BuildNumber;
            SupportId = original.SupportId;
        }

        public bool CheckProtocolVersion()
        {
            return (_networkProtocolVersion == ProtocolVersion);
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Cleared so the rebuilt version is ORed together from zero.
            _networkProtocolVersion = 0;

            int protocolPosition = 0;

            // Discards the leading int, which Serialize fills with Value1.
            reader.ReadInt32();
            int size = reader.ReadInt32();
            // The count arrives offset by Value2; for example, a stored 8 means 5 entries.
            size -= Value2; 
            // Rejects a count larger than the data left before the loop starts.
            CheckProtocolDataCount(reader, size);
            int i;
            int msgBits;
            for (i = 0; i < size; i++)
            {
                msgBits = reader.ReadInt32();
                // Entries after the eighth are still read, to keep the reader in step with the
                // strings that follow, but they are ignored.
                if (protocolPosition >= 8)
                {
                    continue;
                }
                ReadProtocolData(msgBits, ref protocolPosition);
            }

            SupportId = reader.ReadString();
            BuildNumber = reader.ReadString();

            size = reader.ReadInt32();
            size -= Value1;
            CheckProtocolDataCount(reader, size);
            for (i = 0; i < size; i++)
            {
                int msgBits2 = reader.ReadInt32();
                if (protocolPosition >= 8)
                {
                    continue;
                }
                ReadProtocolData(msgBits2, ref protocolPosition);
            }

            SanityCheckReader(reader);
        }

        private static void CheckProtocolDataCount(NetworkReader reader, int count)
        {
            // Counts of zero or below pass this check, and the loop then runs zero times. The long
            // arithmetic keeps count times four from overflowing.
            if (count > 0 && (long)count * sizeof(int) > (long)reader.Length - reader.Position)
            {
                throw new IndexOutOfRangeException(string.Format("[GameMessageClientConnectInitial].Deserialize, Count {0} exceeds remaining message data", count));
            }
        }

        private void ReadProtocolData(int rnd, ref int protocolPosition)
        {
            // Each call shifts the bytes already read up by 8 bits and appends the new low byte,
            // so the first byte read ends up most significant; for example, 0x01 then 0x02 build
            // 0x0102.
            if (protocolPosition == 0)
            {
                _networkProtocolVersion |= (byte)(rnd & 255);
            }
            else
            {
                _networkProtocolVersion = (_networkProtocolVersion << 8) | (byte)(rnd & 255);
            }

            ++protocolPosition;
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            GDbg.assert(_networkProtocolVersion == ProtocolVersion);

            // BitConverter uses the machine's byte order. Starting at index 7 sends bytes 7 down
            // to 0, which on a little-endian machine is most significant first and matches the
            // shift order in ReadProtocolData.
            byte[] bytes = BitConverter.GetBytes(ProtocolVersion);
            int protocolPosition = ProtocolVersionBytesMaxIndex;

            writer.Write(Value1);

            // The upper bound of Random.Next is exclusive, so 5 or 6 entries are written, stored
            // as 8 or 9.
            int writeSize = _random.Next(5, ProtocolVersionBytesMaxIndex);
            writeSize = writeSize + Value2;
            writer.Write(writeSize);

            writeSize = writeSize - Value2;

            int i;
            for (i = 0; i < writeSize; ++i)
            {
                WriteProtocolData(_random.Next(), bytes, writer, ref protocolPosition);
            }

            writer.Write(SupportId);
            writer.Write(BuildNumber);

                // Picks 4 to 7 entries. Added to the first run's 5 or 6, that makes at least 9
                // entries, so all eight version bytes are always sent.
                writeSize = _random.Next(4, 8);
            writeSize = writeSize + Value1;
            writer.Write(writeSize);
            writeSize = writeSize - Value1;
            for (i = 0; i < writeSize; ++i)
            {
                WriteProtocolData(_random.Next(), bytes, writer, ref protocolPosition);
            }

            SanityCheckWriter(writer);
        }

        public void WriteProtocolData(int rnd, byte[] protocolBytes, NetworkWriter writer, ref int protocolPosition)
        {
            if (protocolPosition >= 0)
            {
                // The version byte sits in the low 8 bits, which the shift leaves clear, under the
                // random value. Once position drops below 0, plain random ints follow.
                writer.Write((rnd << 8) | protocolBytes[protocolPosition--]);
            }
            else
            {
                writer.Write(rnd);
            }
        }
    }
}
