/*
 * Turns private lobby broadcaster events into analytics calls. Start registers four handlers and
 * stores their handles, each handler calls the matching TrackEvent, and End deregisters all stored
 * handles and clears the list. Start must be paired with End: a second Start without End registers
 * every handler again, and each event would then be tracked twice.
 */
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.Character;
using UnityEngine;

public class PrivateLobbiesAnalyticProcessor : IAnalyticProcessor
{
    private  LinkedList<Events.EventSystem.Handle>  _handleList;

    public PrivateLobbiesAnalyticProcessor()
    {
        _handleList = new LinkedList<Events.EventSystem.Handle>();
    }
    
    public void Start()
    {
        _handleList.AddLast(Broadcaster.Instance.Register<TabShownPrivateLobbyV2Event>(OnPrivateLobbyV2TabShown));
        _handleList.AddLast(Broadcaster.Instance.Register<FavouritedShowPrivateLobbyEvent>(OnPrivateLobbyFavouriteShow));  
        _handleList.AddLast(Broadcaster.Instance.Register<JoinedPrivateLobbyEvent>(OnJoinedPrivateLobby)); 
        _handleList.AddLast(Broadcaster.Instance.Register<LobbyEpisodeStartingEvent>(OnPrivateLobbyEpisodeStarting));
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
        
        _handleList.Clear();
    }
    
    void OnPrivateLobbyV2TabShown(TabShownPrivateLobbyV2Event evt)
    {
        CatapultAnalyticsClient.PrivateLobby.PrivateLobbyMenuSeenEvent.TrackEvent();
    }
    
    void OnPrivateLobbyFavouriteShow(FavouritedShowPrivateLobbyEvent evt)
    {
        // Favourited true tracks a favourite and false tracks an unfavourite, so every toggle
        // produces exactly one event.
        if (evt.Favourited)
        {
            CatapultAnalyticsClient.PrivateLobby.PrivateLobbyFavouriteShowEvent.TrackEvent();
        }
        else
        {
            CatapultAnalyticsClient.PrivateLobby.PrivateLobbyUnfavouriteShowEvent.TrackEvent();
        }
    }
    
    void OnJoinedPrivateLobby(JoinedPrivateLobbyEvent evt)
    {
        // Joining as host is tracked as creating the lobby, and any other join is tracked as a
        // join.
        if (evt.IsHost) {
            CatapultAnalyticsClient.PrivateLobby.PrivateLobbyCreateEvent.TrackEvent();
        } else {
            CatapultAnalyticsClient.PrivateLobby.PrivateLobbyJoinEvent.TrackEvent();
        }
    }

    void OnPrivateLobbyEpisodeStarting(LobbyEpisodeStartingEvent evt)
    {
        CatapultAnalyticsClient.PrivateLobby.PrivateLobbyStartEvent.TrackEvent();
    }
}
