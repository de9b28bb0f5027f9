// Stand-in for the game services: the login service (HTTP: account, login, login/refresh; levels in GameServicesHost.Levels.cs) and the
// gateway (WebSocket at /ws) on one loopback address. It keeps accounts and sessions in memory and
// answers each request from what it was sent and what it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServices
{
    public sealed partial class GameServicesHost : IDisposable
    {
        // Codes the client's error handling steps act on.
        public const int UnauthenticatedServerCode = 109000002;
        public const int AlreadyAuthenticatedServerCode = 200011002;
        public const ushort MaintenanceStatusCode = 505;

        private sealed class Session
        {
            public string Token;
            public string AccountId;
            public readonly List<Client> Clients = new List<Client>();
        }

        private sealed class Client
        {
            public WebSocket Socket;
            public HttpListenerResponse Response;
            public Session Session;
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
        }

        // The protocol's own wire format, the generated serializer the client uses too.
        private static readonly ClientGeneratedProtoSerializer s_Wire = new ClientGeneratedProtoSerializer();

        private readonly object _lock = new object();
        private readonly HttpListener _listener;
        private readonly Dictionary<string, string> _accounts = new Dictionary<string, string>();  // "type:token" -> account id
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>(); // session token -> session
        private readonly List<Client> _clients = new List<Client>();
        private readonly List<LogAnalyticsEventCommand> _analyticsEvents = new List<LogAnalyticsEventCommand>();

        public string Address { get; }
        public int Port { get; }

        /// <summary>The content the login service hands out; the ETag follows the version.</summary>
        public string ContentVersion { get; set; } = "1";
        public string ContentETag => "\"content-" + ContentVersion + "\"";
        public string ContentUrl => $"http://{Address}:{Port}/content/{ContentVersion}";

        /// <summary>The content document served at ContentUrl (JSON); null while it is not there yet.</summary>
        public string ContentDocument { get; set; } = "{}";

        /// <summary>While set, every gateway request is answered with the maintenance error.</summary>
        public bool MaintenanceMode { get; set; }

        /// <summary>While set, the services are down: HTTP requests and WebSocket connections get 503.</summary>
        public bool RefuseConnections { get; set; }

        public Action<string> Log { get; set; } = _ => { };

        private GameServicesHost(HttpListener listener, string address, int port)
        {
            _listener = listener;
            Address = address;
            Port = port;
        }

        /// <summary>Starts listening on address:port; port 0 takes a free one.</summary>
        public static GameServicesHost Start(string address = "127.0.0.1", int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort(address);
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://{address}:{chosen}/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    continue;
                }
                var host = new GameServicesHost(listener, address, chosen);
                _ = Task.Run(host.AcceptLoop);
                return host;
            }
        }

        private static int FreePort(string address)
        {
            var probe = new TcpListener(IPAddress.Parse(address), 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public IReadOnlyList<LogAnalyticsEventCommand> AnalyticsEvents
        {
            get { lock (_lock) return _analyticsEvents.ToArray(); }
        }

        public bool HasSession(string sessionToken)
        {
            lock (_lock) return sessionToken != null && _sessions.ContainsKey(sessionToken);
        }

        /// <summary>The number of gateway connections that authenticated with this session.</summary>
        public int ConnectionCount(string sessionToken)
        {
            lock (_lock) return _sessions.TryGetValue(sessionToken, out var s) ? s.Clients.Count : 0;
        }

        /// <summary>Sends a server message (no reply to any request) to every connection of the session.</summary>
        public Task Push(string sessionToken, Message message)
        {
            Client[] targets;
            lock (_lock) targets = _sessions.TryGetValue(sessionToken, out var s) ? s.Clients.ToArray() : Array.Empty<Client>();
            return Task.WhenAll(targets.Select(c => Send(c, message)));
        }

        /// <summary>Ends the session: its connections get the reason, then a close; its token is no longer accepted.</summary>
        public async Task CloseSession(string sessionToken, SessionClosedReason reason)
        {
            Session session;
            lock (_lock)
            {
                if (!_sessions.Remove(sessionToken, out session)) return;
            }
            foreach (Client client in session.Clients.ToArray())
            {
                await Send(client, new Message<SessionClosedMessage>(new SessionClosedMessage { Reason = reason }));
                await client.SendLock.WaitAsync();
                try { await client.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "session closed", CancellationToken.None); }
                catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException) { }
                finally { client.SendLock.Release(); }
            }
        }

        /// <summary>Forgets every session without telling its connections, as after a restart of the login service.</summary>
        public void ExpireSessions()
        {
            lock (_lock) _sessions.Clear();
        }

        /// <summary>Cuts every WebSocket connection without a close message, as a lost network does.</summary>
        public void DropConnections()
        {
            Client[] clients;
            lock (_lock) clients = _clients.ToArray();
            foreach (Client client in clients)
            {
                client.Socket.Abort();
                client.Response.Abort(); // closes the TCP connection under the socket
            }
        }

        public void Dispose()
        {
            DropConnections();
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                _ = Task.Run(() => HandleContext(context));
            }
        }

        private async Task HandleContext(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            Log($"{request.HttpMethod} /{path}");
            try
            {
                if (path == "ws")
                {
                    await HandleWebSocket(context);
                    return;
                }
                if (path == "matchmaker")
                {
                    await HandleMatchmaker(context);
                    return;
                }
                if (RefuseConnections)
                {
                    await Reply(context, 503, HttpError(503, "service unavailable"));
                    return;
                }
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = await reader.ReadToEndAsync();
                if (TryHandleLevel(request, body, out int levelStatus, out object levelReply)) { await Reply(context, levelStatus, levelReply); return; }
                (int status, object reply) = HandleHttp(request.HttpMethod, path, body, request.Headers["Authorization"]);
                await Reply(context, status, reply);
            }
            catch (Exception e)
            {
                Log("request failed: " + e);
                try { context.Response.StatusCode = 500; context.Response.Close(); } catch { }
            }
        }

        private static async Task Reply(HttpListenerContext context, int status, object reply)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static object HttpError(int code, string message) => new { errorCode = code, message };

        private (int, object) HandleHttp(string method, string path, string body, string authorization)
        {
            JObject json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            string type = (string)json["type"];
            string credential = (string)json["token"];
            lock (_lock)
            {
                switch (method + " " + path)
                {
                    case "PUT account":
                    {
                        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(credential)) return (400, HttpError(400, "type and token are required"));
                        string key = type + ":" + credential;
                        if (_accounts.ContainsKey(key)) return (409, HttpError(409, "account already exists"));
                        string id = Guid.NewGuid().ToString("N");
                        _accounts[key] = id;
                        // The client reads every field of the reply (null where there is nothing).
                        return (200, new { id, created = DateTime.UtcNow, bucket = (int?)null, roles = new string[0], isBanned = false,
                            shouldLogRequests = false, deletionDate = (DateTime?)null, deletionReason = 0, isDeleted = false });
                    }
                    case "POST login":
                    {
                        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(credential)) return (400, HttpError(400, "type and token are required"));
                        if (!_accounts.TryGetValue(type + ":" + credential, out string accountId)) return (404, HttpError(404, "account not found"));
                        return (200, NewSession(accountId));
                    }
                    case "POST login/refresh":
                    {
                        string token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
                        if (token == null || !_sessions.TryGetValue(token, out Session old)) return (401, HttpError(401, "no such session"));
                        // A refresh for content older than the current one is answered with the current version.
                        string requested = (string)json["contentVersion"];
                        if (requested != null && requested != ContentVersion) return (471, new { contentVersion = ContentVersion });
                        _sessions.Remove(token);
                        return (200, NewSession(old.AccountId));
                    }
                    case var get when get == "GET content/" + ContentVersion && ContentDocument != null:
                        return (200, new JRaw(ContentDocument));
                    default:
                        return (404, HttpError(404, $"no endpoint {method} /{path}"));
                }
            }
        }

        private object NewSession(string accountId)
        {
            var session = new Session { Token = Guid.NewGuid().ToString("N"), AccountId = accountId };
            _sessions[session.Token] = session;
            return new { accountId, token = session.Token, contentETag = ContentETag, contentVersion = ContentVersion, contentUrl = ContentUrl,
                identities = (object)null, additionalProperties = AccountProperties(accountId), clientFeatures = (object)null };
        }

        private async Task HandleWebSocket(HttpListenerContext context)
        {
            if (!context.Request.IsWebSocketRequest || RefuseConnections)
            {
                context.Response.StatusCode = RefuseConnections ? 503 : 400;
                context.Response.Close();
                return;
            }
            HttpListenerWebSocketContext ws = await context.AcceptWebSocketAsync(null);
            var client = new Client { Socket = ws.WebSocket, Response = context.Response };
            lock (_lock) _clients.Add(client);
            try
            {
                var buffer = new byte[64 * 1024];
                var frame = new MemoryStream();
                while (client.Socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await client.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await client.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        break;
                    }
                    frame.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage) continue;
                    frame.Position = 0;
                    var message = (Message)s_Wire.Deserialize(frame, null, typeof(Message));
                    frame.SetLength(0);
                    await Handle(client, message);
                }
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException || e is OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // The connection is a WebSocket now: a fault ends it, no HTTP reply goes out.
                Log("gateway connection failed: " + e);
                client.Socket.Abort();
                client.Response.Abort();
            }
            finally
            {
                lock (_lock)
                {
                    _clients.Remove(client);
                    client.Session?.Clients.Remove(client);
                }
            }
        }

        private Task Handle(Client client, Message message)
        {
            OperationHeader operation = message.GetHeader<OperationHeader>();
            Log($"gateway: {message.GetTypeName()} ({operation?.Type})");
            switch (message)
            {
                case KeepAliveMessage _:
                    return Task.CompletedTask;
                case Message<LogAnalyticsEventsCommand> analytics:
                    lock (_lock) _analyticsEvents.AddRange(analytics.Body?.AnalyticsEventCommands ?? new List<LogAnalyticsEventCommand>());
                    return Task.CompletedTask;
            }
            if (operation == null || operation.Type != OperationType.Request) return Task.CompletedTask;

            Message reply;
            if (MaintenanceMode)
            {
                reply = Error(MaintenanceStatusCode, "Maintenance", "the services are in maintenance", 0);
            }
            else if (message is Message<AuthenticationRequest> auth)
            {
                reply = Authenticate(client, auth.Body);
            }
            else if (client.Session == null)
            {
                reply = Error(401, "Unauthenticated", "authenticate first", UnauthenticatedServerCode);
            }
            else if (message is Message<TimestampRequest>)
            {
                reply = new Result<TimestampResponse>(new TimestampResponse { Utc = DateTime.UtcNow });
            }
            else if (TryAnswerPlayer(client, message, out reply) || TryAnswerCustom(client, message, out reply))
            {
            }
            else if (TryAnswerGame(client, message, out reply, out Func<Task> notify))
            {
                reply.AttachHeader(new OperationHeader(operation.RequestId, OperationType.Response));
                return Send(client, reply).ContinueWith(_ => notify()).Unwrap();
            }
            else
            {
                reply = Error(404, "NotFound", "no service answers " + message.GetTypeName(), 0);
            }
            reply.AttachHeader(new OperationHeader(operation.RequestId, OperationType.Response));
            return Send(client, reply);
        }

        private Message Authenticate(Client client, AuthenticationRequest request)
        {
            lock (_lock)
            {
                if (client.Session != null)
                    return Error(400, "AlreadyAuthenticated", "attempted to authenticate after authenticating", AlreadyAuthenticatedServerCode);
                if (request?.Token == null || !_sessions.TryGetValue(request.Token, out Session session))
                    return Error(401, "Unauthenticated", "unknown session token", UnauthenticatedServerCode);
                client.Session = session;
                session.Clients.Add(client);
                return new Result<AuthenticationResponse>(new AuthenticationResponse { UserId = session.AccountId });
            }
        }

        private static ErrorMessage Error(ushort status, string errorString, string text, int serverCode)
        {
            return new ErrorMessage
            {
                Error = new ErrorDescription
                {
                    StatusCode = status,
                    ErrorString = errorString,
                    Message = text,
                    Details = serverCode != 0 ? new ErrorDetails { ServerCode = serverCode, Reason = errorString } : null
                }
            };
        }

        private async Task Send(Client client, Message message)
        {
            message.AttachHeader(new TimestampHeader { Utc = DateTime.UtcNow });
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                s_Wire.Serialize(ms, message);
                bytes = ms.ToArray();
            }
            await client.SendLock.WaitAsync();
            try { await client.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None); }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException) { }
            finally { client.SendLock.Release(); }
        }
    }
}
