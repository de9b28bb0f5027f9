/*
 * Builds coroutine requests for the UGC level service. Each public method reads its forced outcome
 * from SROptions.Current, usually builds a URL from the segment constants through
 * UGCNetworkAzure.CreateRequestURL, and adds a body where the request needs one. It then yields
 * the coroutine from UGCNetworkAzure.SendWebRequest with the caller's response handler. Level
 * uploads and updates share a payload pipeline: SplitLevelFragments scans the level JSON text for
 * the max capacity and the thumbnail, ReshuffleLevelJSONData turns the pieces into named form
 * entries, and CreatePayloadForLevel converts those entries into multipart sections. The level,
 * string, texture and round-pool downloads also pass false, a retry state from
 * CreateStateUsingRetries, and 15.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using JetBrains.Annotations;
using UnityEngine.Networking;
using MIVAREX.Utility;
using System.Text;
using System.Net.Http.Headers;
using UnityEngine;

namespace FG.Common.UGCNetworking
{
    /// <summary>
    /// Contains all the requests one can make to UGCN
    /// </summary>
    public static class UGCNetworkRequests
    {
        /// <summary>
        /// CreatePayloadForLevel puts this in when the caller's description is null or empty, so
        /// the description field is not dropped for having no bytes.
        /// </summary>
        public const string DefaultLevelDescription = "...";

        private const string _previewImageUrlSegment = "preview-image";

        /// <summary>
        /// Only the preview-image request uses this prefix. It hands the relative path to
        /// CreateHttpClientPostRequestFunc instead of calling CreateRequestURL.
        /// </summary>
        private const string _levelsUrlSegment = "api/v1/levels";
        private const string _LevelUrlSegment = "Level";
        private const string _ValidateUrlSegment = "Validate";
        private const string _CopiesUrlSegment = "copies";
        private const string _ReportUrlSegment = "report";
        private const string _SearchedLevelsSegment = "level/searched";
        private const string _LevelBatchSegment = "level/batch";

        /// <summary>
        /// Round-pool requests append either "/{id}" with paging or a query of repeated id
        /// parameters to this segment.
        /// </summary>
        private const string _RoundPoolsUrlSegment = "api/v1/round_pools";

        /// <summary>
        /// Returns the text between the first needleStart and the next needleEnd after it, or an
        /// empty string if either one is missing. Example: searching "\"Max Capacity\":8,\"x\":1"
        /// between "\"Max Capacity\":" and "," yields "8".
        /// </summary>
        private static string FindValue(string haystack, string needleStart, string needleEnd)
        {
            int startIndex = haystack.IndexOf(needleStart);
            if (startIndex >= 0)
            {
                // Moving past the start marker keeps it out of the result and starts the end
                // search after it.
                startIndex += needleStart.Length;
                int endIndex = haystack.IndexOf(needleEnd, startIndex);
                if (endIndex >= 0)
                    return haystack.Substring(startIndex, endIndex - startIndex);
            }
            return "";
        }

        /// <summary>
        /// Works on the raw JSON text rather than parsing it. maxPlayers falls back to "1" when the
        /// field is missing, not numeric, or below 1. For example, "\"Max Capacity\":0," gives "1"
        /// and "\"Max Capacity\":12," keeps "12".
        /// </summary>
        private static void SplitLevelFragments(string payload, out byte[] jpg, out string levelData, out string maxPlayers)
        {
            maxPlayers = FindValue(payload, "\"Max Capacity\":", ",");
            if (!int.TryParse(maxPlayers, out var maxPlayersNum) || maxPlayersNum < 1)
            {
                maxPlayers = "1";
            }
            // jpg stays empty and levelData stays the unchanged payload unless both the thumbnail
            // key and a later quote-comma are found.
            jpg = new byte[0];

            string key = "\"Button Thumbnail\":\"";
            int startIndex = payload.IndexOf(key);

            if (startIndex >= 0)
            {
                startIndex += key.Length;
                // The value must be followed directly by a quote and a comma. Otherwise nothing is
                // cut out, and levelData is the whole payload.
                int endIndex = payload.IndexOf("\",", startIndex);

                if (endIndex >= 0)
                {
                    string b64 = payload.Substring(startIndex, endIndex - startIndex);
                    // Convert.FromBase64String throws FormatException if the captured text is not
                    // valid base64, and nothing here catches it.
                    jpg = Convert.FromBase64String(b64);
                    // Keeps everything up to and including the opening quote, then resumes at the
                    // closing quote, so the key survives with an empty value. "\"Button
                    // Thumbnail\":\"<data>\"," becomes "\"Button Thumbnail\":\"\",".
                    levelData = payload.Substring(0, startIndex) + payload.Substring(endIndex, payload.Length - endIndex);
                    return;
                }
            }
            levelData = payload;
            return;
        }

        /// <summary>
        /// Produces the entries in a fixed order: five text fields, then the level.json file entry.
        /// The config dictionary goes through Newtonsoft serialization, and a null dictionary
        /// becomes the text "null".
        /// </summary>
        private static FormDataEntry[] ReshuffleLevelJSONData(string levelName, string levelDescription, string levelJSON, string levelTags, Dictionary<string, object> levelConfig)
        {
            byte[] data;
            SplitLevelFragments(levelJSON, out data, out var json, out String maxPlayers);

            object config = levelConfig;
            return new FormDataEntry[]
            {
                new FormDataEntry("title", levelName),
                new FormDataEntry("description", levelDescription),
                new FormDataEntry("max_players", maxPlayers),
                new FormDataEntry("tags", levelTags),
                new FormDataEntry("config", JsonConvert.SerializeObject(config)),
                new FormFileEntry("level.json", json, "application/json"),
            };
        }

        /// <summary>
        /// When built from a string, value holds that string's UTF-8 bytes, and a null string
        /// throws from Encoding.UTF8.GetBytes. Entries whose value has zero bytes are later dropped
        /// by CreatePayloadForLevel.
        /// </summary>
        public class FormDataEntry
        {
            public readonly string name;
            public readonly byte[] value;

            public FormDataEntry(string name, string value) : this(name, Encoding.UTF8.GetBytes(value)) { }

            public FormDataEntry(string name, byte[] value)
            {
                this.name = name;
                this.value = value;
            }
        }

        /// <summary>
        /// Marks an entry to be sent as a multipart file section with its own content type.
        /// CreatePayloadForLevel uses the entry's name as both the field name and the file name.
        /// </summary>
        public class FormFileEntry : FormDataEntry
        {
            public readonly string contentType;
            public FormFileEntry(string name, string value, string contentType) : this(name, Encoding.UTF8.GetBytes(value), contentType) { }

            public FormFileEntry(string name, byte[] value, string contentType) : base(name, value)
            {
                this.contentType = contentType;
            }
        }

        /// <summary>
        /// An empty entry is logged and skipped rather than stopping the build, so the payload can
        /// lack fields; for example, an empty tags string produces no tags section.
        /// levelStatusRequest is passed only to AddLevelContentTypeForEntry, and both callers here
        /// leave it null.
        /// </summary>
        private static List<IMultipartFormSection> CreatePayloadForLevel(string levelName, string levelDescription, string levelJSON, string levelTags, Dictionary<string, object> levelConfig, LevelStateRequestEnum? levelStatusRequest = null)
        {
            if (levelDescription.IsNullOrEmpty()) levelDescription = DefaultLevelDescription;
            List<IMultipartFormSection> payload = new List<IMultipartFormSection>();

            FormDataEntry[] formEntries = ReshuffleLevelJSONData(levelName, levelDescription, levelJSON, levelTags, levelConfig);

            foreach (FormDataEntry entry in formEntries)
            {
                if (entry.value.Length == 0)
                {
                    GDbg.DebugLogError("[Web Request] Failed to create Level payload due to : " + entry.name + " having no data");
                    continue;
                }

                if (entry is FormFileEntry fileEntry)
                {
                    payload.Add(new MultipartFormFileSection(fileEntry.name, fileEntry.value, fileEntry.name, fileEntry.contentType));
                    continue;
                }
                // Every non-file entry goes out as "text/plain; charset=utf-8", because
                // Encoding.UTF8.WebName is "utf-8".
                AddLevelContentTypeForEntry(entry, "text/plain", ref payload, levelStatusRequest);
            }

            return payload;
        }

        private static void AddLevelContentTypeForEntry(FormDataEntry entry, string contentType, ref List<IMultipartFormSection> payload, LevelStateRequestEnum? levelStatusRequest)
        {
            // When a level state request is supplied, the tags field is left out of the payload
            // entirely.
            if (levelStatusRequest.HasValue && entry.name == "tags") return;
            payload.Add(new MultipartFormDataSection(entry.name, entry.value, contentType + "; charset=" + Encoding.UTF8.WebName));
        }

        /// <summary>
        /// Sends a POST to the Level segment with the multipart level payload. No retry state is
        /// passed.
        /// </summary>
        public static IEnumerator CreateUploadDraftRequest(UploadDraftParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.UploadDraftForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL(_LevelUrlSegment);

            List<IMultipartFormSection> payload = CreatePayloadForLevel(parameters.LevelName, parameters.LevelDescription, parameters.LevelJSON, parameters.LevelTags, parameters.LevelConfig);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePostRequestFunc(url, payload), parameters.ResponseHandler, forcedOutcome);
        }

        /// <summary>
        /// Sends a PUT to Level/{ShareCode} with the same multipart payload an upload uses.
        /// </summary>
        public static IEnumerator CreateUpdateDraftRequest(UpdateDraftParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.UpdateDraftForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL($"{_LevelUrlSegment}/{parameters.ShareCode}");
            if (parameters != null)
            {
                List<IMultipartFormSection> payload = CreatePayloadForLevel(parameters.LevelName, parameters.LevelDescription, parameters.LevelJSON, parameters.LevelTags, parameters.LevelConfig);
                yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePutRequestFunc(url, payload), parameters.ResponseHandler, forcedOutcome);
            }
        }

        /// <summary>
        /// The body is the whole parameters object serialized by Newtonsoft, so the shape of the
        /// body follows how that type serializes.
        /// </summary>
        public static IEnumerator CreateValidateLevelRequest(ValidateLevelParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.ValidateForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL($"{_LevelUrlSegment}/{_ValidateUrlSegment}");

            string jsonString = JsonConvert.SerializeObject(parameters);

            byte[] bodyRaw = Encoding.UTF8.GetBytes(jsonString);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePostRequestFunc(url, bodyRaw), parameters.ResponseHandler, forcedOutcome);
        }

        /// <summary>
        /// Builds a System.Net.Http multipart body instead of Unity form sections: one image/jpeg
        /// part, with "PreviewImage" as both its field name and its file name. It posts to
        /// api/v1/levels/{ShareCode}/preview-image.
        /// </summary>
        public static IEnumerator CreateUploadPreviewImageRequest(UploadPreviewImageParameters parameter)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.UploadPreviewImageForcedOutcome;

            var content = new MultipartFormDataContent();
            var imageContent = new ByteArrayContent(parameter.PreviewImage);
            imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
            content.Add(imageContent, "PreviewImage", "PreviewImage");

            var postRequest = UGCNetworkAzure.CreateHttpClientPostRequestFunc(_levelsUrlSegment + "/" + parameter.ShareCode + "/" + _previewImageUrlSegment, content);

            yield return UGCNetworkAzure.SendWebRequest(postRequest, parameter.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator CreateUpdateLevelStateRequest(UpdateLevelStateParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.UpdateLevelStateForcedOutcome;

            // Example: ShareCode "abc" and Version 3 produce the path Level/abc/3.
            string url = UGCNetworkAzure.CreateRequestURL($"{_LevelUrlSegment}/{parameters.ShareCode}/{parameters.Version}");

            int stateRequestAsInt = (int)parameters.StateRequest;

            string isLevelCompletedAsString = parameters.IsLevelComplete ? "true" : "false";
            // The JSON is written by hand, and the doubled braces are escapes in the interpolated
            // string. The enum is sent as its integer value, so StateRequest 2 with a completed
            // level gives "{ \"level_state\": 2, \"is_completed\": true }".
            string levelStateJson = $"{{ \"level_state\": {stateRequestAsInt}, \"is_completed\": {isLevelCompletedAsString} }}";

            byte[] bodyRaw = Encoding.UTF8.GetBytes(levelStateJson);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePatchRequestFunc(url, parameters, bodyRaw), parameters.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator CreateDownloadLevelRequest(DownloadLevelParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DownloadForcedOutcome;

            string path = $"{_LevelUrlSegment}/{parameters.ShareCode}";

            // Without a version the path is Level/{ShareCode}; with Version 4 it becomes
            // Level/{ShareCode}/4.
            if (parameters.Version.HasValue)
            {
                path += $"/{parameters.Version}";
            }

            string url = UGCNetworkAzure.CreateRequestURL(path);

            // Each call creates a fresh state, so retry counts are never shared between requests.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameters.ResponseHandler, forcedOutcome, false, UGCNetworkRetryStateFactory.CreateStateUsingRetries(), 15);
        }

        public static IEnumerator CreateGetSearchedLevelsRequest(WebRequestDataNoParams parameter)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.GetSearchedLevelsOutcome;

            string path = _SearchedLevelsSegment;

            string url = UGCNetworkAzure.CreateRequestURL(path);

            // Uses the handler field of the no-parameter request data, not a ResponseHandler
            // property.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameter.handler, forcedOutcome);
        }

        public static IEnumerator CreateGetLevelsByShareCodes(ShareCodesParameter parameter)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.GetLevelsByShareCodesForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL(_LevelBatchSegment);

            // The parameter object itself is handed to the POST function rather than pre-encoded
            // bytes.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePostRequestFunc(url, parameter), parameter.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator CreateDownloadStringRequest(URLParameter parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DownloadStringForcedOutcome;

            // The URL is taken as given from the parameter instead of being built with
            // CreateRequestURL.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetStringRequestFunc(parameters.URL), parameters.ResponseHandler, forcedOutcome, false, UGCNetworkRetryStateFactory.CreateStateUsingRetries(), 15);
        }

        public static IEnumerator CreateDownloadTextureRequest(URLParameter parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DownloadTextureForcedOutcome;

            // Same as the string download, except the GET comes from CreateGetTextureRequestFunc.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetTextureRequestFunc(parameters.URL), parameters.ResponseHandler, forcedOutcome, false, UGCNetworkRetryStateFactory.CreateStateUsingRetries(), 15);
        }

        public static IEnumerator CreateLevelListRequest(WebRequestDataNoParams parameter)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.LevelListForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL(_LevelUrlSegment);
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameter.handler, forcedOutcome);
        }

        public static IEnumerator CreateReportLevelVersionRequest(ReportViolationParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.ReportLevelVersionForcedOutcome;

            string url = UGCNetworkAzure.CreateRequestURL(_ReportUrlSegment);

            // The report body comes from the parameters object, and the path is the report segment
            // alone.
            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePostRequestFunc(url, parameters), parameters.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator CreateDuplicateLevelRequest(ShareCodeParameter parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DuplicateLevelForcedOutcome;

            // Example: share code "xyz" gives Level/xyz/copies, which is sent as a POST.
            string copies = $"{_LevelUrlSegment}/{parameters.ShareCode}/{_CopiesUrlSegment}";

            string url = UGCNetworkAzure.CreateRequestURL(copies);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreatePostRequestFunc(url, parameters), parameters.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator GetAuthTokenForPlaylistLevel(AuthTokenParameters parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.AuthTokenForPlaylistForcedOutcome;

            // This path is written inline rather than taken from a constant.
            string urlSegmentWithShareCode = $"playlists/{parameters.ShareCode}/token";
            string url = UGCNetworkAzure.CreateRequestURL(urlSegmentWithShareCode);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameters.ResponseHandler, forcedOutcome);
        }

        public static IEnumerator CreateDownloadRoundPoolRequest(RoundPoolParameter parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DownloadRoundPoolsForcedOutcome;

            // Page and page size are inserted without encoding. Example: pool id 7, page 0 and
            // size 20 give api/v1/round_pools/7?page=0&pageSize=20.
            string path = $"{_RoundPoolsUrlSegment}/{parameters.RoundPoolId}?page={parameters.Page}&pageSize={parameters.PageSize}";
            string url = UGCNetworkAzure.CreateRequestURL(path);

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameters.ResponseHandler, forcedOutcome, false, UGCNetworkRetryStateFactory.CreateStateUsingRetries(), 15);
        }

        public static IEnumerator CreateDownloadRoundPoolsRequest(RoundPoolsParameter parameters)
        {
            ResponseOutcomeValue? forcedOutcome = SROptions.Current.DownloadRoundPoolsForcedOutcome;

            // Writes one id parameter per pool, separated by "&". Ids [3, 5] give
            // api/v1/round_pools?id=3&id=5, and an empty list leaves "api/v1/round_pools?".
            StringBuilder path = new StringBuilder();
            path.Append(_RoundPoolsUrlSegment);
            path.Append("?");
            for (int i = 0; i < parameters.RoundPoolIds.Count; i++)
            {
                if (i != 0)
                {
                    path.Append("&");
                }
                path.Append("id=");
                path.Append(parameters.RoundPoolIds[i]);
            }
            string url = UGCNetworkAzure.CreateRequestURL(path.ToString());

            yield return UGCNetworkAzure.SendWebRequest(UGCNetworkAzure.CreateGetRequestFunc(url), parameters.ResponseHandler, forcedOutcome, false, UGCNetworkRetryStateFactory.CreateStateUsingRetries(), 15);
        }
    }
}
