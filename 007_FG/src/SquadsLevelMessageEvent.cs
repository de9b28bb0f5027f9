/*
 * Event carrying a manager id and a squad size, read from IntParam1 and IntParam2 of a generic
 * server message or given directly.
 */
using FG.Common.Messages;

public struct SquadsLevelMessageEvent : Events.IEvent
{
    public int ManagerUniqueId;
    public int SquadSize;

    public SquadsLevelMessageEvent(GameMessageServerEventGeneric message)
    {
        ManagerUniqueId = message.Data.IntParam1;
        SquadSize = message.Data.IntParam2;
    }

    public SquadsLevelMessageEvent(int uniqueId, int squadSize)
    {
        ManagerUniqueId = uniqueId;
        SquadSize = squadSize;
    }
}
