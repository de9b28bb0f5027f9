/*
 * Base for network game messages. It tags each message with its type, starts the message on
 * serialize and keeps per-type size statistics in a static table. Subclasses call base.Deserialize
 * first, so the start position is recorded, and SanityCheckReader last, so the bytes read are
 * tallied. On the write side, base.Serialize starts the message and SanityCheckWriter checks and
 * records the final writer position. DumpGameMessageSizeData logs the gathered totals.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public abstract class GameMessageBase : MessageBase, IRefurbishable
    {
        public bool IsInMessagePool = false;

        /// <summary>
        /// Running count, minimum, maximum and sum of the message sizes seen for one message type.
        /// </summary>
        private struct GameMessageSizeData
        {
            public UInt32 _totalMessages;
            public UInt32 _minSize;
            public UInt32 _maxSize;
            public UInt32 _totalSize;

            public void AddMessageData(UInt32 size)
            {
                // The first sample resets the minimum to UInt32.MaxValue so Math.Min takes the
                // sample. For example, sizes 40 then 25 give min 25, max 40 and total 65.
                if (_totalMessages == 0)
                {
                    _minSize = UInt32.MaxValue;
                    _maxSize = 0;
                    _totalSize = 0;
                }

                _totalMessages++;
                _minSize = Math.Min(_minSize, size);
                _maxSize = Math.Max(_maxSize, size);
                _totalSize += size;
            }
        }

        /// <summary>
        /// Indexed by (int)EnumGameMessageType, so every message type value must be below 47; the
        /// table is shared by all instances.
        /// </summary>
        private static GameMessageSizeData[] _gameMessageSizeData = new GameMessageSizeData[47];

        internal EnumGameMessageType _gmt;

        public abstract void Refurbish();

        private UInt32 _messageStartPos = 0;
        private UInt32 _messageSize = 0;

        public static bool AssertOnPacketSizeExceeded = true;

        public static void DumpGameMessageSizeData()
        {
            string msgSizeMsg = "[GameMessageBase] Game message stats:\n" +
                                "\t                                    Type, total messages, size, min, max\n";

            UInt32 totalMessagesSize = 0;
            // Types with no recorded messages are skipped; the last line sums _totalSize over the
            // types that were listed.
            for (int i = 0; i < 47; ++i)
            {
                GameMessageSizeData data = _gameMessageSizeData[i];
                if (data._totalMessages == 0)
                    continue;

                msgSizeMsg += string.Format("    {0,40}, {1,10}, {2,11}, {3,4}, {4,4}\n",
                                            (EnumGameMessageType)i, data._totalMessages, data._totalSize, data._minSize, data._maxSize);

                totalMessagesSize += data._totalSize;
            }

            msgSizeMsg += string.Format("    Messages total size = {0}", totalMessagesSize);

            Debug.Log(msgSizeMsg);
        }

        public static bool IsAllocatingThroughPool = false;
        public static bool WarnOfNonPoolAllocations = true;

        protected GameMessageBase(EnumGameMessageType gmt) : base()
        {
            // Warns unless the caller set IsAllocatingThroughPool around this construction.
            if (!IsAllocatingThroughPool && WarnOfNonPoolAllocations)
            {
                Debug.LogWarning("Not allocating " + this.ToString() + " through pool!");
            }

            GDbg.assert(true);

            _gmt = gmt;
        }

        public static void Init()
        {
        }

        public EnumGameMessageType getGameMessageType()
        {
            return _gmt;
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Records where this message's payload starts so SanityCheckReader can work out how
            // many bytes were read.
            _messageStartPos = reader.Position;
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.StartMessage(FG_NetworkManager.GetMessageID(_gmt));
        }

        protected void SanityCheckReader(NetworkReader reader)
        {
            // The size is the distance the reader moved since base.Deserialize, so anything read
            // before that call is excluded.
            _messageSize = reader.Position - _messageStartPos;
            _gameMessageSizeData[(int)_gmt].AddMessageData(_messageSize);
        }

        protected void SanityCheckWriter(NetworkWriter writer)
        {
            if (AssertOnPacketSizeExceeded)
            {
                // The check runs only while AssertOnPacketSizeExceeded is set; the size is
                // recorded either way.
                if (writer.Position > 924)
                {
                    GDbg.assert(writer.Position <= 924,
                    string.Format("Max Packet Size exceeded! Message will want to fragment. NOTE: If fragmentation is disabled in HL-API the message will not be sent at all! MsgType = {0}, Size = {1}",
                    _gmt, writer.Position));
                }
            }

            // The recorded write size is the full writer position, so everything written since
            // StartMessage is included.
            _gameMessageSizeData[(int)_gmt].AddMessageData((uint)writer.Position);
        }
    }
}
