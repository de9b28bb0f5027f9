/*
 * Carries a server error string in the generic network message: PackageData writes it into
 * StrParam1 with the ServerErrorMessage type, and the message constructor reads it back from that
 * same slot.
 */
using FG.Common.Messages;

public struct ServerErrorMessageData : IGenericNetworkMessageData, Events.IEvent
{
    public string MessageString;

    public void PackageData(GameMessageServerEventGeneric message)
    {
        message.Type = GameMessageServerEventGeneric.EventType.ServerErrorMessage;
        message.Data.StrParam1 = MessageString;
    }

    public ServerErrorMessageData(GameMessageServerEventGeneric message)
    {
        MessageString = message.Data.StrParam1;
    }

    public ServerErrorMessageData(string messageString)
    {
        // clamp length to 128 max as dictated by the net serialization function
        MessageString = messageString.Length > 128 ? messageString.Substring(0, 128) : messageString;
    }
}
