/*
 * Declares two broadcaster events: one carries the player profile passed to its constructor, and
 * the other is an empty marker with no data.
 */
using FG.Common;
using FG.Common.Utils;
using UnityEngine;
using BrisaRa.UI;
using UniRx;
using StateInfo = UnityEngine.ResourceManagement.ResourceProviders.SceneInstance;
using UnityEngine.ResourceManagement.ResourceProviders;

namespace BrisaRa
{
    public class ConnectEvent : Events.IEvent
    {
        public PlayerProfile playerProfile;

        public ConnectEvent(PlayerProfile playerProf)
        {
            playerProfile = playerProf;
        }
    }

    public class StateMainMenuMessagesEndedEvent : Events.IEvent { }
}
