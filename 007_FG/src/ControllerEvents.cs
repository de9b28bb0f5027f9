using Events;
using Rewired;
using UnityEngine;

/// <summary>
/// note that these events are sent once per rewired player instance!
/// Events.Broadcaster.Instance.Broadcast(new ControllerPluggedEvent(player.id, pluggedController));
/// </summary>
public class ControllerPluggedEvent : IEvent
{
    public int PlayerIndex;
    public Controller PluggedController;

    public ControllerPluggedEvent(int playerIndex, Controller pluggedController)
    {
        PlayerIndex = playerIndex;
        PluggedController = pluggedController;
    }
}


/// <summary>
/// note that these events are sent once per rewired player instance!
/// Events.Broadcaster.Instance.Broadcast(new ActiveControllerChangedEvent(player.id, activeController));
/// </summary>
public class ActiveControllerChangedEvent : IEvent
{
    public int PlayerIndex;
    public Controller ActiveController;

    public ActiveControllerChangedEvent(int playerIndex, Controller activeController)
    {
        PlayerIndex = playerIndex;
        ActiveController = activeController;
    }
}
