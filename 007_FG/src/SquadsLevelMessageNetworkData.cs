/*
 * Network payload for the squads-level message. PackageData writes the manager id and squad size
 * into IntParam1 and IntParam2, the same slots that the message constructor and
 * SquadsLevelMessageEvent read back.
 */
using System;
using FG.Common.Messages;

public struct SquadsLevelMessageNetworkData : IGenericNetworkMessageData
{
    public int ManagerUniqueId;
    public int SquadSize;

    public void PackageData(GameMessageServerEventGeneric message)
    {
        message.Type = GameMessageServerEventGeneric.EventType.SquadsLevelMessage;
        message.Data.IntParam1 = ManagerUniqueId;
        message.Data.IntParam2 = SquadSize;
    }

    public SquadsLevelMessageNetworkData(GameMessageServerEventGeneric message)
    {
        ManagerUniqueId = message.Data.IntParam1;
        SquadSize = message.Data.IntParam2;
    }

    public SquadsLevelMessageNetworkData(int uniqueId, int squadSize)
    {
        ManagerUniqueId = uniqueId;
        SquadSize = squadSize;
    }
}
