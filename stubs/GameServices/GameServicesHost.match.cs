// Stand-in for the game services' matchmaker (the WebSocket a matchmaking token points to) and the match status
// query: a signed ticket is taken once, queued, then placed in a session on the game server stand-in at
// GameServerAddress:GameServerPort, which the client polls for; with no game server (port 0) the matchmaker
// answers that no session is available. A test may also act as other players in a lobby (create, join, kick, start):
// their requests are answered and told to the members as a player's own are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.JoinLobby;
using FallGuys.Lobby.Protocol.Client.KickMember;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Match.Protocol.Client.MatchStatus;
using Newtonsoft.Json;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        /// <summary>The matchmaker's error code for "no game server session is available".</summary>
        public const int NoAvailableSessionMatchmakerCode = 4402;

        private readonly Dictionary<string, string> _matchmakingTickets = new Dictionary<string, string>(); // signature -> account id
        private readonly Dictionary<string, string> _matchSessions = new Dictionary<string, string>();      // session id -> account id

        private async Task HandleMatchmaker(HttpListenerContext context)
        {
            // "Epic-Signed mms-player <payload> <signature>": the ticket is the signature the token was handed out with.
            string[] auth = (context.Request.Headers["Authorization"] ?? "").Split(' ');
            string account = null;
            lock (_lock)
            {
                if (auth.Length == 4 && auth[0] == "Epic-Signed" && auth[1] == "mms-player" && _matchmakingTickets.Remove(auth[3], out string owner))
                    account = owner;
            }
            if (account == null || !context.Request.IsWebSocketRequest)
            {
                context.Response.StatusCode = account == null ? 401 : 400;
                context.Response.Close();
                return;
            }

            WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
            try
            {
                // The ticket's queue time: the client listens for messages only once its connect has completed, so
                // nothing is sent in the same instant (as over a real network, where the answer takes a while).
                await Task.Delay(100);
                await SendJson(socket, new { name = "StatusUpdate", payload = new { state = "Queued", ticketId = auth[3], queuedPlayers = 1, estimatedWaitSec = 0 } });
                if (GameServerPort <= 0)
                {
                    await SendJson(socket, new { name = "Error", payload = new { code = NoAvailableSessionMatchmakerCode.ToString(), reason = "no game server session is available" } });
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "matchmaking failed", CancellationToken.None);
                    return;
                }
                string sessionId = Guid.NewGuid().ToString("N");
                lock (_lock) _matchSessions[sessionId] = account;
                await SendJson(socket, new { name = "Play", payload = new { sessionId, matchId = sessionId } });

                // The client leaves once it has the game server from the match status.
                var buffer = new byte[1024];
                while (socket.State == WebSocketState.Open)
                {
                    if ((await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None)).MessageType == WebSocketMessageType.Close)
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                }
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException || e is OperationCanceledException)
            {
            }
        }

        private static Task SendJson(WebSocket socket, object message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            return socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        /// <summary>A session placed for this player is on the game server, entered with a token for the player.</summary>
        private Message MatchStatus(string account, GetMatchStatusQuery query)
        {
            if (query.MatchId == null || !_matchSessions.TryGetValue(query.MatchId, out string owner) || owner != account)
                return Error(404, "MatchNotFound", "no such match for this player", 0);
            return new Result<MatchStatusDto>(new MatchStatusDto
            {
                MatchStatus = FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus.Successful,
                IpAddress = GameServerAddress,
                Port = GameServerPort,
                GameServerToken = NewEntryToken(account),
                PlayerCount = 1, // each ticket is placed in a session of its own
            });
        }

        private readonly Dictionary<(string Lobby, string Account), string> _episodeEntryTokens = new Dictionary<(string, string), string>();

        /// <summary>The lobby's episode as a member sees it: with that member's own game server entry token.</summary>
        private EpisodeDto EpisodeFor(LobbyDto lobby, string account)
        {
            if (lobby.Episode == null) return null;
            if (!_episodeEntryTokens.TryGetValue((lobby.Id, account), out string token)) _episodeEntryTokens[(lobby.Id, account)] = token = NewEntryToken(account);
            return new EpisodeDto { StartedAt = lobby.Episode.StartedAt, ServerIp = lobby.Episode.ServerIp, ServerPort = lobby.Episode.ServerPort, ServerEntryToken = token };
        }

        private LobbyDto LobbyFor(LobbyDto lobby, string account)
        {
            if (lobby.Episode == null) return lobby;
            LobbyDto copy = JsonConvert.DeserializeObject<LobbyDto>(JsonConvert.SerializeObject(lobby));
            copy.Episode = EpisodeFor(lobby, account);
            return copy;
        }

        /// <summary>Another player creates a lobby; returns its entry code.</summary>
        public string CreateLobbyAs(string account, LobbyType type)
        {
            lock (_lock) return ((Result<LobbyDto>)CreateLobby(account, new CreateLobbyCommand { LobbyType = type })).Body.Id;
        }

        public Task JoinLobbyAs(string account, string entryCode) => ActAs(notes => JoinLobby(account, new JoinLobbyCommand { EntryCode = entryCode }, notes));

        public Task StartMatchmakingAs(string host, string lobbyId) => ActAs(notes => StartLobbyMatchmaking(host, new StartMatchmakingCommand { LobbyId = lobbyId }, notes));

        public Task KickAs(string host, string lobbyId, string memberId) => ActAs(notes => KickMember(host, new KickMemberCommand { LobbyId = lobbyId, MemberId = memberId }, notes));

        private Task ActAs(Func<List<(string, Message)>, Message> request)
        {
            var notes = new List<(string AccountId, Message Note)>();
            Message reply;
            lock (_lock) reply = request(notes);
            if (reply is ErrorMessage error) throw new InvalidOperationException(error.Error.Message);
            return Task.WhenAll(notes.Select(n => NotifyAccount(n.AccountId, n.Note)));
        }
    }
}
