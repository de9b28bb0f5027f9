/*
 * Subscribes a respawn handler to the broadcaster on Start and keeps the returned handle. End
 * deregisters every stored handle and empties the list, and the handler itself does nothing.
 */
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.Character;
using UnityEngine;

public class InGameEventsAnalyticProcessor : IAnalyticProcessor
{
    private  FallGuysCharacterController  _fgcc;
    private  LinkedList<Events.EventSystem.Handle>  _handleList;

    public InGameEventsAnalyticProcessor()
    {
        _handleList = new LinkedList<Events.EventSystem.Handle>();
    }
    
    public void Start()
    {
        _handleList.AddLast(Broadcaster.Instance.Register<RespawnPlayerEvent>(OnRespawnPlayer));
    }

    public void Update(float dt)
    {
    }

    public void End()
    {
        foreach (Events.EventSystem.Handle handle in _handleList)
        {
            Broadcaster.Instance.Deregister(handle);
        }
        
        // Emptying the list lets a later Start begin with only its own handles.
        _handleList.Clear();
    }
    
    void OnRespawnPlayer(RespawnPlayerEvent evt)
    {
    }
}
