/*
 * Per-type tally of message count and bytes sent, with a display name; the constructor starts both
 * counters at zero and the name as empty.
 */
using System;

namespace FG.Common
{
    public struct GameMessageData
    {
        public EnumGameMessageType MessageType;
        public string MessageTypeName;
        public UInt32 MessageCount;
        public  int TotalBytesSent;

        public GameMessageData(EnumGameMessageType messageType)
        {
            MessageType = messageType;
            TotalBytesSent = 0;
            MessageCount = 0;
            MessageTypeName = "";
        }
    }
}
