// Stand-in for the game services' player-made level requests (HTTP): upload and update drafts, change a
// version's state (publish, unpublish, archive), list the caller's levels, fetch one by share code,
// duplicate it, and serve each version's level JSON. Levels are kept in memory; every answer is built
// from what was uploaded. The level JSON addresses point back at this host (Address:Port).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        // The client's version states (flags) as they travel.
        private const int Drafted = 1 << 0, Published = 1 << 4, Depublished = 1 << 5, Archived = 1 << 6;
        // The client's state requests (level_state).
        private const int ToPublished = 0, ToUnpublished = 1, ToRepublished = 2, ToArchived = 3;

        private sealed class StoredVersion
        {
            public int Version;
            public string Title, Description, Json, Config;
            public int MaxPlayers, Status = Drafted;
            public bool IsCompleted;
            public DateTime LastModified = DateTime.UtcNow;
        }

        private sealed class StoredLevel
        {
            public string ShareCode, Author;
            public readonly List<StoredVersion> Versions = new List<StoredVersion>();
            public StoredVersion Latest => Versions[Versions.Count - 1];
        }

        private readonly Dictionary<string, StoredLevel> _levels = new Dictionary<string, StoredLevel>();
        private int _nextLevel;

        /// <summary>Answers the level requests; false for any other path.</summary>
        private bool TryHandleLevel(HttpListenerRequest request, string body, out int status, out object reply)
        {
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/');
            status = 404; reply = null;
            if (parts[0] == "levels" && parts.Length == 4 && parts[3] == "level.json")
            {
                lock (_lock)
                {
                    StoredVersion v = _levels.TryGetValue(parts[1], out StoredLevel l) ? l.Versions.FirstOrDefault(x => x.Version.ToString() == parts[2]) : null;
                    (status, reply) = v == null ? (404, HttpError(404, "no such level")) : (200, JToken.Parse(v.Json));
                }
                return true;
            }
            if (!parts[0].Equals("Level", StringComparison.OrdinalIgnoreCase)) return false;

            string auth = request.Headers["Authorization"];
            string account;
            lock (_lock) account = auth != null && auth.StartsWith("Bearer ") && _sessions.TryGetValue(auth.Substring(7), out Session s) ? s.AccountId : null;
            if (account == null) { (status, reply) = (401, HttpError(401, "no such session")); return true; }

            lock (_lock) (status, reply) = HandleLevel(request.HttpMethod, parts, body, request.ContentType, account);
            return true;
        }

        private (int, object) HandleLevel(string method, string[] parts, string body, string contentType, string account)
        {
            _levels.TryGetValue(parts.Length > 1 ? parts[1] : "", out StoredLevel level);
            switch (method, parts.Length)
            {
                case ("GET", 1):
                    return (200, new { aggregates = _levels.Values.Where(l => l.Author == account && l.Latest.Status != Archived).Select(Aggregate).ToArray() });
                case ("POST", 1):
                case ("PUT", 2):
                {
                    Dictionary<string, string> form = ParseForm(body, contentType);
                    if (!form.TryGetValue("title", out string title) || !form.TryGetValue("level.json", out string json)) return (400, HttpError(400, "title and level.json are required"));
                    if (method == "PUT" && level == null) return (404, HttpError(404, "no such level"));
                    if (level != null && level.Author != account) return (403, HttpError(403, "not the level's author"));
                    if (level == null)
                    {
                        level = new StoredLevel { ShareCode = NewShareCode(), Author = account };
                        _levels[level.ShareCode] = level;
                    }
                    var version = new StoredVersion
                    {
                        Version = level.Versions.Count + 1, Title = title, Json = json,
                        Description = form.TryGetValue("description", out string d) ? d : "",
                        MaxPlayers = form.TryGetValue("max_players", out string mp) && int.TryParse(mp, out int n) ? n : 1,
                        Config = form.TryGetValue("config", out string c) ? c : null,
                    };
                    // An update of a draft replaces it; after a publish it starts the next version.
                    if (level.Versions.Count > 0 && level.Latest.Status == Drafted) { version.Version = level.Latest.Version; level.Versions.RemoveAt(level.Versions.Count - 1); }
                    level.Versions.Add(version);
                    return (200, ShareCodeAndVersion(level, version));
                }
                case ("PATCH", 3):
                {
                    StoredVersion version = level?.Versions.FirstOrDefault(v => v.Version.ToString() == parts[2]);
                    if (version == null) return (404, HttpError(404, "no such level version"));
                    if (level.Author != account) return (403, HttpError(403, "not the level's author"));
                    JObject state = JObject.Parse(body);
                    int requested = (int?)state["level_state"] ?? -1;
                    version.IsCompleted = (bool?)state["is_completed"] ?? version.IsCompleted;
                    switch (requested)
                    {
                        case ToPublished:
                        case ToRepublished:
                            if (version.Status == Archived) return (400, HttpError(400, "the level is archived"));
                            // Only a level its author finished playing can go out.
                            if (!version.IsCompleted) return (400, HttpError(400, "the level was not completed"));
                            version.Status = Published;
                            break;
                        case ToUnpublished:
                            if (version.Status != Published) return (400, HttpError(400, "the level is not published"));
                            version.Status = Depublished;
                            break;
                        case ToArchived:
                            if (version.Status == Published) return (400, HttpError(400, "unpublish the level first"));
                            version.Status = Archived;
                            break;
                        default:
                            return (400, HttpError(400, "unknown level_state"));
                    }
                    version.LastModified = DateTime.UtcNow;
                    return (200, ShareCodeAndVersion(level, version));
                }
                case ("GET", 2):
                case ("GET", 3):
                {
                    if (level == null) return (404, HttpError(404, "no such level"));
                    // Others see only what was published; the author sees the drafts too.
                    IEnumerable<StoredVersion> visible = level.Author == account ? level.Versions : level.Versions.Where(v => v.Status == Published);
                    if (parts.Length == 3) visible = visible.Where(v => v.Version.ToString() == parts[2]);
                    StoredVersion version = visible.LastOrDefault();
                    return version == null ? (404, HttpError(404, "no such level version")) : (200, new { level = LevelInfo(level, version) });
                }
                case ("POST", 3) when parts[2] == "copies":
                {
                    if (level == null) return (404, HttpError(404, "no such level"));
                    StoredVersion source = level.Latest;
                    var copy = new StoredLevel { ShareCode = NewShareCode(), Author = account };
                    copy.Versions.Add(new StoredVersion { Version = 1, Title = source.Title, Description = source.Description, Json = source.Json, Config = source.Config, MaxPlayers = source.MaxPlayers });
                    _levels[copy.ShareCode] = copy;
                    return (200, new { duplicated_level = Snapshot(copy, copy.Latest) });
                }
                default:
                    return (404, HttpError(404, $"no endpoint {method} /{string.Join("/", parts)}"));
            }
        }

        /// <summary>Share codes run in the form 0000-0000-0001, one more for each new level.</summary>
        private string NewShareCode()
        {
            string digits = (++_nextLevel).ToString("D12");
            return $"{digits.Substring(0, 4)}-{digits.Substring(4, 4)}-{digits.Substring(8, 4)}";
        }

        // The client reads the author as a player badge (names per platform, nickname, nameplate); accounts here have none.
        private static readonly object AuthorBadge = new { name_per_platform = (object)null, nickname_content_id = (string)null, nameplate_content_id = (string)null };

        private object VersionMetadata(StoredLevel level, StoredVersion v) => new
        {
            version = v.Version, is_completed = v.IsCompleted, status = v.Status, title = v.Title, description = v.Description,
            max_player_count = v.MaxPlayers, scene_url = $"http://{Address}:{Port}/levels/{level.ShareCode}/{v.Version}/level.json",
            last_modified_date = v.LastModified, config = v.Config == null ? null : JToken.Parse(v.Config),
        };

        // A level as the download by share code answers it (the client reads it under "level").
        private object LevelInfo(StoredLevel level, StoredVersion v) => new
        {
            player_badge = AuthorBadge, level_id = level.ShareCode, share_code = level.ShareCode, title = v.Title, description = v.Description,
            version = v.Version, max_players = v.MaxPlayers, level_json_url = $"http://{Address}:{Port}/levels/{level.ShareCode}/{v.Version}/level.json",
            play_count = 0, config = v.Config == null ? null : JToken.Parse(v.Config), is_completed = v.IsCompleted,
        };

        private object Aggregate(StoredLevel level) => new
        {
            share_code = level.ShareCode, author = AuthorBadge, play_count = 0,
            version_history = level.Versions.Select(v => VersionMetadata(level, v)).ToArray(),
        };

        private object Snapshot(StoredLevel level, StoredVersion v) => new
        {
            share_code = level.ShareCode, author = AuthorBadge, play_count = 0, version_metadata = VersionMetadata(level, v),
        };

        private object ShareCodeAndVersion(StoredLevel level, StoredVersion v) => new
        {
            share_code = level.ShareCode, version = v.Version, snapshot = Snapshot(level, v),
        };

        /// <summary>The named parts of a multipart form (file parts by their name), as text.</summary>
        private static Dictionary<string, string> ParseForm(string body, string contentType)
        {
            var form = new Dictionary<string, string>();
            string boundary = contentType?.Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("boundary="))?.Substring(9).Trim('"');
            if (boundary == null) return form;
            foreach (string part in body.Split("--" + boundary))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                string headers = part.Substring(0, split);
                int nameAt = headers.IndexOf("name=\"", StringComparison.Ordinal);
                if (nameAt < 0) continue;
                nameAt += 6;
                string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
                string value = part.Substring(split + 4);
                form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return form;
        }
    }
}
