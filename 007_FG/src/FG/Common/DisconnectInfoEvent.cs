/*
 * Event payload recording a disconnected connection, the forced disconnect reason and a timestamp
 * that the caller supplies.
 */
using FG.Common;
using System;

namespace FG.Common
{
    public struct DisconnectInfoEvent : Events.IEvent
    {
        public GameConnection _gameConnection;
        public EnumDisconnectReasonForced _reason;
        public DateTime _dateTime;
        public DisconnectInfoEvent(GameConnection gameConnection, EnumDisconnectReasonForced reason, DateTime dateTime)
        {
            _gameConnection = gameConnection;
            _reason = reason;
            _dateTime = dateTime;
        }
    }
}
