/*
 * Pairs a lobby modification handle with the Unity Time.time at which the wrapper was created, so
 * callers can tell its age.
 */
using Epic.OnlineServices.Lobby;
using UnityEngine;

public class EOSCachedLobbyModifications
{
    public LobbyModification LobbyModification { get; }
    public float TimeStamp { get; }

    public EOSCachedLobbyModifications(LobbyModification lobbyModification)
    {
        LobbyModification = lobbyModification;
        TimeStamp = Time.time;
    }
}
