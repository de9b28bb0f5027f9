// Stand-in for the game server a match is placed on, not a game server: it listens with the engine's networking
// server at the game-services stand-in's GameServerAddress:GameServerPort (loopback) and answers only a client's
// connect, in the game's own message classes: the first handshake (protocol version checked, a server key handed
// out), then the join request (the key and the entry token checked with the services, who handed the token out),
// admitting the player as a participant. No game runs on it. It chooses the network transport before it listens, as the
// game's own server does. The engine's frames poll it, as they poll the client.
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using UnityEngine.Networking;

namespace GameServer
{
    public sealed class GameServerHost : IDisposable
    {
        private readonly Func<string, string> _entryTokenAccount;
        private readonly Dictionary<int, ulong> _serverKeys = new Dictionary<int, ulong>();
        private readonly List<(string EntryToken, string Account)> _admitted = new List<(string, string)>();
        private readonly System.Random _random = new System.Random();
        private uint _nextPlayerId = 1;

        private GameServerHost(Func<string, string> entryTokenAccount) => _entryTokenAccount = entryTokenAccount;

        /// <summary>The players admitted, with the entry token each came with and the account the services handed it to.</summary>
        public IReadOnlyList<(string EntryToken, string Account)> Admitted => _admitted;

        /// <summary>Listens at the address and port; entryTokenAccount names the account an entry token was handed to (null: none).</summary>
        public static GameServerHost Start(string address, int port, Func<string, string> entryTokenAccount)
        {
            FG_UnityInternetNetworkManager.SetNetworkTransportType();
            GameMessageFactory.Initialize();
            var host = new GameServerHost(entryTokenAccount);
            // The channels in the order the client's connection adds them: reliable, then unreliable.
            var config = new ConnectionConfig();
            config.AddChannel(QosType.ReliableSequenced);
            config.AddChannel(QosType.UnreliableSequenced);
            NetworkServer.Configure(config, 8);
            foreach (EnumGameMessageType type in Enum.GetValues(typeof(EnumGameMessageType)))
                NetworkServer.RegisterHandler(FG_NetworkManager.GetMessageID(type), _ => { }); // the rest of a game is not played here
            NetworkServer.RegisterHandler(FG_NetworkManager.GetMessageID(EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL), host.OnConnectInitial);
            NetworkServer.RegisterHandler(FG_NetworkManager.GetMessageID(EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT), host.OnConnectClient);
            NetworkServer.RegisterHandler((byte)EnumSystemMessageType.Disconnect, msg => host._serverKeys.Remove(msg.conn.connectionId));
            if (!NetworkServer.Listen(address, port))
            {
                NetworkServer.Reset();
                throw new InvalidOperationException($"the game server stand-in cannot listen on {address}:{port}");
            }
            return host;
        }

        private void OnConnectInitial(NetworkMessage msg)
        {
            if (!GameMessageFactory.TryCreateMessageFromReader(EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL, msg.reader, out GameMessageBase read)
                || !((GameMessageClientConnectInitial)read).CheckProtocolVersion())
            {
                msg.conn.Disconnect();
                return;
            }
            GameMessageFactory.Deallocate(read);
            var reply = GameMessageFactory.AllocateMessage<GameMessageServerConnectInitial>();
            reply.ServerKey = _serverKeys[msg.conn.connectionId] = (ulong)_random.NextInt64(1, long.MaxValue);
            Send(msg.conn, reply);
        }

        private void OnConnectClient(NetworkMessage msg)
        {
            if (!GameMessageFactory.TryCreateMessageFromReader(EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT, msg.reader, out GameMessageBase read))
            {
                msg.conn.Disconnect();
                return;
            }
            var join = (GameMessageClientConnectClient)read;
            // The client sends the key it was given in the form its join message writes it.
            bool keyMatches = _serverKeys.TryGetValue(msg.conn.connectionId, out ulong key) && join.serverKey == (key & (key << (int)(key % 30)));
            string account = _entryTokenAccount(join.entryToken);

            var reply = GameMessageFactory.AllocateMessage<GameMessageServerConnectedClient>();
            reply.ResponseCode = !keyMatches ? GameMessageServerConnectedClient.EnumConnectionResponse.ECT_FAILED_CHECK_1
                : account == null ? GameMessageServerConnectedClient.EnumConnectionResponse.ECT_ENTRY_TOKEN_INVALID
                : GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT;
            bool admitted = reply.ResponseCode == GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT;
            reply.PlayerIds = admitted ? Enumerable.Range(0, Math.Max(1, (int)join.numLocalPlayers)).Select(_ => _nextPlayerId++).ToArray() : new uint[0];
            reply.ClientRemoteAddress = msg.conn.address;
            reply.ServerTime = DateTime.UtcNow;
            if (admitted) _admitted.Add((join.entryToken, account));
            GameMessageFactory.Deallocate(join);
            Send(msg.conn, reply);
        }

        private static void Send(NetworkConnection connection, GameMessageBase message)
        {
            connection.SendByChannel(FG_NetworkManager.GetMessageID(message.getGameMessageType()), message, Channels.DefaultReliable);
            GameMessageFactory.Deallocate(message);
        }

        /// <summary>Disconnects every client and stops listening.</summary>
        public void Dispose() => NetworkServer.Reset();
    }
}
