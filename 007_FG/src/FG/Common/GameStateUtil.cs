/*
 * Three static holders, each giving global access to one implementation of a game state interface:
 * client requests, server actions, and the client's view of updates from the server. Each getter
 * returns null until its slot is assigned.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    /**
     * Client-side interface for game state requests
     */

    public static class ClientGameStateRequests
    {
        private static IGameStateClientRequests _instance;

        public static IGameStateClientRequests Instance
        {
            get
            {
                return ClientGameStateRequests._instance;
            }
            set
            {
                // Any second assignment trips the assert, including assigning null.
                GDbg.assert(ClientGameStateRequests._instance == null);
                ClientGameStateRequests._instance = value;
            }
        }
    }

    /**
     * Server-side interface for game state actions
     */
    public static class ServerGameStateActions
    {
        private static IGameStateServerActions _instance;

        public static IGameStateServerActions Instance
        {
            get
            {
                return ServerGameStateActions._instance;
            }
            set
            {
                // Same single-assignment rule as the client requests holder.
                GDbg.assert(ServerGameStateActions._instance == null);
                ServerGameStateActions._instance = value;
            }
        }
    }

    /**
     * Client-side interface for receiving state updates from server
     */
    public static class GameStateView
    {
        private static IGameStateView _instance;

        public static IGameStateView Instance
        {
            get
            {
                return GameStateView._instance;
            }
            set
            {
                // Same single-assignment rule as the other two holders.
                GDbg.assert(GameStateView._instance == null);
                GameStateView._instance = value;
            }
        }
    }
}
