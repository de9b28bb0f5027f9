/*
 * Each nested type here is a small event payload implementing Events.IEvent. It carries only the
 * fields its constructor or object initializer sets, so publishers and listeners share no other
 * state through it.
 */
using UnityEngine;

namespace FG.Common
{
    public static class CommonEvents
    {
        /// <summary>
        /// This is a class and is passed by reference, while most of the other events here are
        /// structs and are copied.
        /// </summary>
        public class StartSubRoundEvent : Events.IEvent
        {
            public int SubRoundIndex;

            public StartSubRoundEvent(int subRoundIndex)
            {
                SubRoundIndex = subRoundIndex;
            }
        }

        public class SetupGameParametersEvent : Events.IEvent
        {
            public int NumPlayers;

            public SetupGameParametersEvent(int numPlayers)
            {
                NumPlayers = numPlayers;
            }
        }

        public struct PlayerClientObjectsSpawnedEvent : Events.IEvent
        {
            public GameConnection Connection;

            public PlayerClientObjectsSpawnedEvent(GameConnection connection)
            {
                Connection = connection;
            }
        }

        /// <summary>
        /// EntityVsGroupManager stores IsSpectatorMode from this event to choose how it resolves
        /// the focused group.
        /// </summary>
        public struct ClientGameManagerSpectatorModeChanged : Events.IEvent
        {
            public bool IsSpectatorMode;

            public ClientGameManagerSpectatorModeChanged(bool isSpectatorMode)
            {
                IsSpectatorMode = isSpectatorMode;
            }
        }

        /// <summary>
        /// There is no constructor, so NewState stays null unless it is set with an object
        /// initializer.
        /// </summary>
        public struct OnGameStateChanged : Events.IEvent
        {
            public GameStateMachine.IGameState NewState;
        }

        /// <summary>
        /// All fields are set by object initializer, and any left out stay null.
        /// </summary>
        public struct TriggerPopup : Events.IEvent
        {
            public string Title;
            public string Message;
            public string[] MessageParameters;
        }
    }
}
