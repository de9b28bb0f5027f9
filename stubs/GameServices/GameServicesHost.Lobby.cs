// Stand-in for the game services' lobby and matchmaking requests: lobbies are kept in memory (create, join, leave,
// kick, get, start matchmaking), members are told of changes by the lobby protocol's notifications, and matchmaking
// hands out tokens for the game server stand-in at GameServerAddress:GameServerPort (loopback).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.GetLobby;
using FallGuys.Lobby.Protocol.Client.JoinLobby;
using FallGuys.Lobby.Protocol.Client.KickMember;
using FallGuys.Lobby.Protocol.Client.LeaveLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.Notifications;
using FallGuys.Lobby.Protocol.Common;
using ReadDebugConfig = FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto;
using ReadPrivateConfig = FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        // Server codes the client's lobby service acts on.
        public const int LobbyNotFoundServerCode = 906000000;
        public const int NotLobbyMemberServerCode = 906000003;

        public const int DefaultLobbyMaxSize = 40;

        private readonly Dictionary<string, LobbyDto> _lobbies = new Dictionary<string, LobbyDto>();
        private readonly Dictionary<string, string> _entryTokens = new Dictionary<string, string>(); // entry token -> account id
        private readonly List<ReportMatchmakingExperienceCommand> _matchmakingReports = new List<ReportMatchmakingExperienceCommand>();
        private readonly Random _random = new Random();

        /// <summary>Where the game server stand-in listens; episodes and game entry tokens point there.</summary>
        public string GameServerAddress { get; set; } = "127.0.0.1";
        public int GameServerPort { get; set; } = 7777;

        public LobbyDto GetLobbyState(string lobbyId)
        {
            lock (_lock) return _lobbies.TryGetValue(lobbyId, out LobbyDto lobby) ? lobby : null;
        }

        public IReadOnlyList<ReportMatchmakingExperienceCommand> MatchmakingReports
        {
            get { lock (_lock) return _matchmakingReports.ToArray(); }
        }

        /// <summary>The account a game entry token was handed to, or null for a token never handed out.</summary>
        public string EntryTokenAccount(string token)
        {
            lock (_lock) return token != null && _entryTokens.TryGetValue(token, out string account) ? account : null;
        }

        private bool TryAnswerGame(Client client, Message message, out Message reply, out Func<Task> notify)
        {
            var notes = new List<(string AccountId, Message Note)>();
            notify = () => Task.WhenAll(notes.Select(n => NotifyAccount(n.AccountId, n.Note)));
            string account = client.Session.AccountId;
            lock (_lock)
            {
                switch (message)
                {
                    case Message<CreateLobbyCommand> create:
                        reply = CreateLobby(account, create.Body);
                        return true;
                    case Message<JoinLobbyCommand> join:
                        reply = JoinLobby(account, join.Body, notes);
                        return true;
                    case Message<LeaveLobbyCommand> leave:
                        reply = LeaveLobby(account, leave.Body.LobbyId, notes);
                        return true;
                    case Message<KickMemberCommand> kick:
                        reply = KickMember(account, kick.Body, notes);
                        return true;
                    case Message<GetLobbyQuery> get:
                        reply = FindMembership(account, get.Body.LobbyId, out LobbyDto lobby) ?? new Result<LobbyDto>(LobbyFor(lobby, account));
                        return true;
                    case Message<StartMatchmakingCommand> start:
                        reply = StartLobbyMatchmaking(account, start.Body, notes);
                        return true;
                    case Message<GetPlayerMatchmakingTokenQuery> token:
                        reply = MatchmakingToken(account, token.Body);
                        return true;
                    case Message<CreateGameEntryTokenCommand> entry:
                        reply = GameEntryToken(account, entry.Body);
                        return true;
                    case Message<FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery> status:
                        reply = MatchStatus(account, status.Body);
                        return true;
                    case Message<ReportMatchmakingExperienceCommand> report:
                        _matchmakingReports.Add(report.Body);
                        reply = new Result();
                        return true;
                }
            }
            reply = null;
            return false;
        }

        private Message CreateLobby(string account, CreateLobbyCommand command)
        {
            if (command.LobbyType == LobbyType.Unknown) return Error(400, "BadRequest", "a lobby needs a type", 0);
            foreach (LobbyDto other in _lobbies.Values.Where(l => l.TryGetMember(account) != null).ToList()) RemoveMember(other, account, null);

            string id;
            do id = command.UseGuid ? Guid.NewGuid().ToString() : EntryCode(); while (_lobbies.ContainsKey(id));
            string showId = command.DebugLobbyConfig?.ShowContentId ?? command.PrivateLobbyConfig?.CmsShowConfig?.ShowContentId ?? command.ShowId;
            var lobby = new LobbyDto
            {
                Id = id,
                State = LobbyState.Populating,
                LobbyType = command.LobbyType,
                MinSizeToStart = command.DebugLobbyConfig?.MinPlayerCount ?? 1,
                MaxSize = command.DebugLobbyConfig?.MaxPlayerCount ?? DefaultLobbyMaxSize,
                RegionId = !string.IsNullOrEmpty(command.RegionIdOverride)
                    ? command.RegionIdOverride
                    : command.QosResults?.OrderBy(q => q.PacketLoss).ThenBy(q => q.MillisecondLatency).FirstOrDefault()?.RegionId,
                CrossPlayEnabled = command.CrossPlayEnabled,
                ProfileId = command.ProfileId,
                DebugLobbyConfig = command.LobbyType == LobbyType.Debug
                    ? new ReadDebugConfig { ShowContentId = showId, MinPlayerCount = command.DebugLobbyConfig?.MinPlayerCount, MaxPlayerCount = command.DebugLobbyConfig?.MaxPlayerCount, BotCount = command.DebugLobbyConfig?.BotCount ?? 0 }
                    : null,
                PrivateLobbyConfig = command.LobbyType == LobbyType.Private
                    ? new ReadPrivateConfig { ShowType = command.PrivateLobbyConfig?.ShowType ?? LobbyShowType.Cms, CmsShowConfig = new FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto { ShowContentId = showId } }
                    : null,
            };
            lobby.Members.Add(NewMember(account, LobbyMemberRole.Host));
            lobby.HostPlatformId = lobby.Members[0].PlatformId;
            _lobbies[id] = lobby;
            return new Result<LobbyDto>(lobby);
        }

        private Message JoinLobby(string account, JoinLobbyCommand command, List<(string, Message)> notes)
        {
#pragma warning disable CS0618 // older clients send the lobby id instead of the entry code
            string code = command.EntryCode ?? command.LobbyId;
#pragma warning restore CS0618
            if (code == null || !_lobbies.TryGetValue(code, out LobbyDto lobby))
                return Error(404, "LobbyNotFound", "no lobby has this entry code", LobbyNotFoundServerCode);
            if (lobby.TryGetMember(account) != null) return new Result<LobbyDto>(lobby);
            if (lobby.State != LobbyState.Populating) return Error(409, "LobbyNotPopulating", "the lobby is not taking members", 0);
            if (lobby.Members.Count >= lobby.MaxSize) return Error(409, "LobbyFull", "the lobby is full", 0);
            if (lobby.CrossPlayEnabled != command.CrossPlayEnabled) return Error(409, "CrossPlayMismatch", "the lobby's cross-play setting differs", 0);

            LobbyMemberDto member = NewMember(account, LobbyMemberRole.Participant);
            Notify(lobby, notes, id => new MemberJoinedNotificationDto { LobbyId = lobby.Id, Member = member, NotificationId = id }, except: account);
            lobby.Members.Add(member);
            return new Result<LobbyDto>(lobby);
        }

        private Message LeaveLobby(string account, string lobbyId, List<(string, Message)> notes)
        {
            Message error = FindMembership(account, lobbyId, out LobbyDto lobby);
            if (error != null) return error;
            RemoveMember(lobby, account, notes);
            return new Result();
        }

        /// <summary>A member leaving is told to the others; the host leaving closes the lobby.</summary>
        private void RemoveMember(LobbyDto lobby, string account, List<(string, Message)> notes)
        {
            bool wasHost = lobby.TryGetMember(account).Role == LobbyMemberRole.Host;
            lobby.Members.RemoveAll(m => m.Id == account);
            notes = notes ?? new List<(string, Message)>();
            if (wasHost)
            {
                lobby.State = LobbyState.Closed;
                _lobbies.Remove(lobby.Id);
                Notify(lobby, notes, id => new LobbyClosedNotificationDto { LobbyId = lobby.Id, NotificationId = id });
            }
            else
            {
                Notify(lobby, notes, id => new MemberLeftNotificationDto { LobbyId = lobby.Id, MemberId = account, NotificationId = id, HostId = lobby.Members.FirstOrDefault(m => m.Role == LobbyMemberRole.Host)?.Id });
            }
        }

        private Message KickMember(string account, KickMemberCommand command, List<(string, Message)> notes)
        {
            Message error = FindMembership(account, command.LobbyId, out LobbyDto lobby);
            if (error != null) return error;
            if (lobby.TryGetMember(account).Role != LobbyMemberRole.Host) return Error(403, "NotLobbyHost", "only the host kicks members", 0);
            if (command.MemberId == account) return Error(400, "BadRequest", "the host cannot kick itself", 0);
            if (lobby.TryGetMember(command.MemberId) == null) return Error(404, "MemberNotFound", "no such member in the lobby", NotLobbyMemberServerCode);

            // The kicked member hears of it too, then is gone.
            Notify(lobby, notes, id => new MemberKickedNotificationDto { LobbyId = lobby.Id, MemberId = command.MemberId, NotificationId = id }, except: account);
            lobby.Members.RemoveAll(m => m.Id == command.MemberId);
            return new Result<LobbyDto>(lobby);
        }

        /// <summary>The match is made at once on the game server stand-in; every member is told the episode starts, with its own entry.</summary>
        private Message StartLobbyMatchmaking(string account, StartMatchmakingCommand command, List<(string, Message)> notes)
        {
            Message error = FindMembership(account, command.LobbyId, out LobbyDto lobby);
            if (error != null) return error;
            if (lobby.TryGetMember(account).Role != LobbyMemberRole.Host) return Error(403, "NotLobbyHost", "only the host starts matchmaking", 0);
            if (lobby.State != LobbyState.Populating) return Error(409, "LobbyNotPopulating", "matchmaking has already started", 0);
            if (lobby.Members.Count < lobby.MinSizeToStart) return Error(409, "LobbyTooSmall", "not enough members to start", 0);

            lobby.State = LobbyState.Matchmaking;
            var snapshot = new Result<LobbyDto>(new LobbyDto
            {
                Id = lobby.Id, State = lobby.State, Members = lobby.Members.ToList(), LobbyType = lobby.LobbyType, MinSizeToStart = lobby.MinSizeToStart,
                MaxSize = lobby.MaxSize, RegionId = lobby.RegionId, HostPlatformId = lobby.HostPlatformId, CrossPlayEnabled = lobby.CrossPlayEnabled,
                LatestNotificationId = lobby.LatestNotificationId, ProfileId = lobby.ProfileId, PrivateLobbyConfig = lobby.PrivateLobbyConfig, DebugLobbyConfig = lobby.DebugLobbyConfig,
            });
            lobby.Episode = new EpisodeDto { StartedAt = DateTime.UtcNow, ServerIp = GameServerAddress, ServerPort = GameServerPort.ToString() };
            lobby.State = LobbyState.EpisodeInProgress;
            // Each member enters the game server with an entry token of its own.
            int notificationId = ++lobby.LatestNotificationId;
            foreach (LobbyMemberDto member in lobby.Members)
                notes.Add((member.Id, new Message<EpisodeStartingNotificationDto>(new EpisodeStartingNotificationDto { LobbyId = lobby.Id, Episode = EpisodeFor(lobby, member.Id), NotificationId = notificationId })));
            return snapshot;
        }

        private Message FindMembership(string account, string lobbyId, out LobbyDto lobby)
        {
            if (lobbyId == null || !_lobbies.TryGetValue(lobbyId, out lobby))
            {
                lobby = null;
                return Error(404, "LobbyNotFound", "no such lobby", LobbyNotFoundServerCode);
            }
            return lobby.TryGetMember(account) == null ? Error(403, "NotLobbyMember", "not a member of the lobby", NotLobbyMemberServerCode) : null;
        }

        private void Notify<T>(LobbyDto lobby, List<(string, Message)> notes, Func<int, T> note, string except = null)
        {
            var message = new Message<T>(note(++lobby.LatestNotificationId));
            foreach (LobbyMemberDto member in lobby.Members)
                if (member.Id != except) notes.Add((member.Id, message));
        }

        private Task NotifyAccount(string accountId, Message message)
        {
            KeepNotification(accountId, message);
            string[] tokens;
            lock (_lock) tokens = _sessions.Values.Where(s => s.AccountId == accountId).Select(s => s.Token).ToArray();
            return Task.WhenAll(tokens.Select(t => Push(t, message)));
        }

        private static LobbyMemberDto NewMember(string account, LobbyMemberRole role)
        {
            return new LobbyMemberDto
            {
                Id = account, JoinedAt = DateTime.UtcNow, Role = role, PlatformId = "pc", PlatformAccountId = account,
                ExternalAccountName = account, Status = LobbyMemberStatus.NotReady, InternalAccountName = new LobbyMemberNameDto { PlayerName = account },
            };
        }

        private string EntryCode()
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            return new string(Enumerable.Range(0, 6).Select(_ => letters[_random.Next(letters.Length)]).ToArray());
        }

        private string NewEntryToken(string account)
        {
            string token = Guid.NewGuid().ToString("N");
            _entryTokens[token] = account;
            return token;
        }

        /// <summary>
        /// The token names the player and what it asked for; its connection string is the matchmaker on this host
        /// (GameServicesHost.match.cs), which takes the signed ticket once.
        /// </summary>
        private Message MatchmakingToken(string account, GetPlayerMatchmakingTokenQuery query)
        {
            if (query.ShowIds == null || query.ShowIds.Count == 0) return Error(400, "BadRequest", "no show to matchmake into", 0);
            string signature = Guid.NewGuid().ToString("N");
            string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                playerId = account, partyPlayerIds = query.OtherPartyMemberIds ?? new List<string>(), bucketId = query.PoolId,
                attributes = new Dictionary<string, string>
                {
                    ["player.preferredSubregion"] = query.RegionId, ["player.showIds"] = string.Join(",", query.ShowIds),
                    ["player.profileId"] = query.ProfileId, ["player.crossplay"] = query.CrossplayEnabled.ToString(),
                },
                expireAt = DateTime.UtcNow.AddMinutes(5).ToString("o"), nonce = signature,
            });
            _matchmakingTickets[signature] = account;
            return new Result<PlayerMatchmakingTokenDto>(new PlayerMatchmakingTokenDto
            {
                Payload = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(payload)),
                Signature = signature,
                ConnectionString = $"ws://{Address}:{Port}/matchmaker",
                MetaDataToken = Guid.NewGuid().ToString("N"),
            });
        }

        private Message GameEntryToken(string account, CreateGameEntryTokenCommand command)
        {
            if (string.IsNullOrEmpty(command.ServerIp) || command.ServerPort <= 0) return Error(400, "BadRequest", "no game server given", 0);
            return new Result<MatchFoundResponse>(new MatchFoundResponse
            {
                ServerIp = command.ServerIp,
                ServerPort = command.ServerPort.ToString(),
                ServerAddress = command.ServerIp + ":" + command.ServerPort,
                PartyLeaderEntryToken = NewEntryToken(account),
                CompanionEntryTokensByIdentity = (command.CompanionIdentities ?? new List<string>()).ToDictionary(c => c, c => NewEntryToken(c)),
            });
        }
    }

    internal static class LobbyDtoMembers
    {
        public static LobbyMemberDto TryGetMember(this LobbyDto lobby, string account) => lobby.Members.FirstOrDefault(m => m.Id == account);
    }
}
