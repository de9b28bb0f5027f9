/*
 * Network message carrying an opaque RPC payload of up to 900 bytes in a fixed, reusable buffer,
 * with DataLength marking how much of it is valid. Serialize writes the base fields, a packed
 * length, then each byte; Deserialize reads them in the same order and rejects lengths over the
 * cap before touching the buffer. Refurbish only resets the length, so stale bytes past DataLength
 * remain and must be ignored.
 */
using System;

using UnityEngine.Networking;

namespace FG.Common.RPC
{
    public class GameMessageServerExecuteRPC : GameMessageBase, ICopyable<GameMessageServerExecuteRPC>
    {
        private const int MaxBytes = 900;

        public GameMessageServerExecuteRPC() : base(EnumGameMessageType.GMT_SERVER_EXECUTE_RPC)
        {
        }

        public int DataLength
        {
            get { return _count; }
            set { _count = value; }
        }

        public byte[] byteBuffer = new byte[MaxBytes];

        private int _count = 0;

        public void CopyFrom(GameMessageServerExecuteRPC other)
        {
            // Reset first so a null source buffer leaves this message empty.
            _count = 0;
            if (other.byteBuffer != null)
            {
                int bytesToCopy = other._count;
                // Only the valid prefix is copied; bytes beyond it keep whatever this buffer held
                // before.
                Array.Copy(other.byteBuffer, byteBuffer, bytesToCopy);

                _count = other._count;
            }
        }

        public override void Refurbish()
        {
            _count = 0;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            _count = 0;
            uint maxCount = reader.ReadPackedUInt32();
            // Checked before the read loop so byteBuffer is never indexed past its 900 bytes.
            if (maxCount > MaxBytes)
            {
                throw new ArgumentOutOfRangeException("Too many bytes in RPC stream");
            }


            _count = (int) maxCount;
            for (int i = 0; i < _count; i++)
            {
                byteBuffer[i] = reader.ReadByte();
            }

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            if (_count > MaxBytes)
            {
                throw new ArgumentOutOfRangeException(nameof(_count));
            }

            writer.WritePackedUInt32((uint) _count);
            for (int i = 0; i < _count; i++)
            {
                writer.Write(byteBuffer[i]);
            }

            SanityCheckWriter(writer);
        }
    }
}
