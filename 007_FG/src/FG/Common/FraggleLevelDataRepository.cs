/*
 * Fetches user-made level metadata and level JSON by share code and version. A versioned entry
 * already in the FraggleLevelsCache is served from there; anything else is downloaded through the
 * UGC request manager and stored on arrival. RequestFraggleLevelJSON builds on
 * RequestFraggleLevelData, because the JSON download uses the resolved metadata's LevelJsonUrl. A
 * share code beginning with "file:" switches both requests to reading a local file path. Failures
 * are logged and passed to the caller as an Exception through OnFailure. Two coroutines preload a
 * creator round override and download DLC level files into the same cache.
 */
using System;
using System.Collections;
using System.IO;
using FG.Benchmarking;
using LoadLevel = FG.Benchmarking.LoadLevel;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.UGCNetworking;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace FG.Common
{
	public class FraggleLevelDataRepository
	{
		/// <summary>
		/// The one cache instance that every request in this class reads and fills; DownloadDlcItem
		/// writes to it through this property.
		/// </summary>
		public FraggleLevelsCache FraggleLevelsCache => _fraggleLevelsCache;

		/// <summary>
		/// DebugOnly_LocalFileOverrideExists treats any share code starting with this prefix as a
		/// local file path.
		/// </summary>
		public const string LocalFileOverridePrefix_DebugOnly = "file:";

		protected const string LEVEL_LOOKUP_ERROR_MESSAGE = "LevelLookupKey null or its ShareCode is null";
		protected const string LEVEL_LOOKUP_NO_META_DATA = "No FraggleLevelData was found";
		protected const string LEVEL_LOOKUP_NO_LEVEL_DATA = "No LevelJSON was found";

		protected const string LEVEL_DATA_DOWNLOAD_NO_META_DATA = "Could not get published level information from server";
		protected const string LEVEL_DATA_DOWNLOAD_NO_LEVEL_DATA = "Could not get published level JSON from server";
		protected const string LEVEL_DATA_DOWNLOAD_ERROR_MESSAGE = "Failed to cast result to UGCNetworkAzure.WebResponse";

		protected FraggleLevelsCache _fraggleLevelsCache = new FraggleLevelsCache();

		/// <summary>
		/// Reports metadata through onRequestCompleteAction, or an Exception through
		/// onRequestFailedAction, and either callback may be null. The download path answers later
		/// from the response handler, while the cache and file-override paths answer before this
		/// method returns.
		/// </summary>
		public virtual void RequestFraggleLevelData(LevelLookupKey levelLookup, Action<FraggleLevelData> onRequestCompleteAction,
			Action<Exception> onRequestFailedAction = null)
		{
			// A missing lookup or share code fails at once, before any profiling or network call.
			if (levelLookup == null || string.IsNullOrEmpty(levelLookup.ShareCode))
			{
				OnFailure("Could not get published level information: " + LEVEL_LOOKUP_ERROR_MESSAGE, onRequestFailedAction, levelLookup);
				return;
			}

			// A lookup with no Version skips the cache: the short-circuit means
			// HasLevelDataInCache is not even called. Only a versioned lookup whose key is already
			// cached takes the else branch.
			if (!levelLookup.Version.HasValue || !HasLevelDataInCache(levelLookup))
			{
				// Each path below pairs this Begin with an End: the override path right after its
				// callback, the download path inside the response handler.
				RuntimeProfiler.Begin<LoadLevel.UGC.DownloadLevelMetadata>();

				// Debug override
				string localFileOverridePath;
				// The placeholder built here is not added to the cache, so each repeated request
				// with the same file share code builds a new one.
				if (DebugOnly_LocalFileOverrideExists(levelLookup.ShareCode, out localFileOverridePath))
				{
					onRequestCompleteAction?.Invoke(DebugOnly_CreateLevelDataFromLocalPath(localFileOverridePath));
					RuntimeProfiler.End<LoadLevel.UGC.DownloadLevelMetadata>();
				}
				// Continue with regular flow
				else
				{
					DownloadLevelParameters parameters = new DownloadLevelParameters(
						levelLookup.ShareCode, levelLookup.Version);
					// The response arrives later. OnLevelDataDownload parses and caches it, and
					// whether it returns null decides which callback runs.
					Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(Singleton<FraggleCommonManager>.Instance, UGCNetworkRequests.CreateDownloadLevelRequest, parameters,
						response =>
						{
							FraggleLevelData returnFraggleLevelData = OnLevelDataDownload(response, onRequestFailedAction);

							RuntimeProfiler.End<LoadLevel.UGC.DownloadLevelMetadata>();

							if (returnFraggleLevelData != null)
							{
								onRequestCompleteAction?.Invoke(returnFraggleLevelData);
							}
							else
							{
								// When the download itself failed, OnLevelDataDownload has already
								// called OnFailure with a more specific message, so this branch
								// reports a second time for the same request.
								OnFailure(LEVEL_LOOKUP_NO_META_DATA, onRequestFailedAction, levelLookup);
							}
						}, true, true);
				}
			}
			else
			{
				// The key is built the same way as in HasLevelDataInCache, so the entry just
				// checked is the one read here.
				string levelCachedKey = _fraggleLevelsCache.GetLevelCacheKey(levelLookup.ShareCode, levelLookup.Version);

				FraggleLevelData returnFraggleLevelData = _fraggleLevelsCache.GetFraggleLevelDataFromCache(levelCachedKey);

				if (returnFraggleLevelData != null)
				{
					onRequestCompleteAction?.Invoke(returnFraggleLevelData);
				}
				else
				{
					OnFailure(LEVEL_LOOKUP_NO_META_DATA, onRequestFailedAction, levelLookup);
				}
			}
		}

		/// <summary>
		/// Resolves the metadata first, then the JSON it points to, with the same cache-or-download
		/// choice keyed on share code and version. isLoginRequired reaches only the JSON download;
		/// the metadata request always passes true.
		/// </summary>
		public void RequestFraggleLevelJSON(LevelLookupKey levelLookup, Action<string> onRequestCompleteAction,
			Action<Exception> onRequestFailedAction = null, bool isLoginRequired = true)
		{
			RequestFraggleLevelData(
				levelLookup,
				fraggleLevelData =>
				{
					if (fraggleLevelData == null)
					{
						OnFailure("No FraggleLevelData was found unable to RequestFraggleLevelJSON for ", onRequestFailedAction, levelLookup);
						return;
					}

					// As with metadata, a lookup with no Version skips the cache and fetches the
					// JSON every time.
					if (!levelLookup.Version.HasValue || !HasLevelJSONInCache(levelLookup))
					{
						RuntimeProfiler.Begin<LoadLevel.UGC.DownloadJsonLevel>();

						// Debug override
						string localFileOverridePath;
						// The override test uses the lookup's share code.
						// DebugOnly_GetLevelJsonFromLocalPath returns null when the file is
						// missing, and that null goes to the completion callback without the empty
						// check used on the download path.
						if (DebugOnly_LocalFileOverrideExists(levelLookup.ShareCode, out localFileOverridePath))
						{
							onRequestCompleteAction?.Invoke(DebugOnly_GetLevelJsonFromLocalPath(fraggleLevelData, localFileOverridePath));
							RuntimeProfiler.End<LoadLevel.UGC.DownloadJsonLevel>();
						}
						// Continue with regular flow
						else
						{
							URLParameter parameters = (URLParameter)fraggleLevelData?.LevelInfoDto?.LevelJsonUrl;

							Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(Singleton<FraggleCommonManager>.Instance, UGCNetworkRequests.CreateDownloadStringRequest, parameters,
								networkResponse =>
								{
									// The JSON is cached together with fraggleLevelData, so a
									// later versioned request for the same level is served from
									// the cache.
									string levelJson = OnLevelJSONDownload(fraggleLevelData, networkResponse, onRequestFailedAction);

									RuntimeProfiler.End<LoadLevel.UGC.DownloadJsonLevel>();

									if (!string.IsNullOrEmpty(levelJson))
									{
										onRequestCompleteAction?.Invoke(levelJson);
									}
									else
                                    {
										OnFailure(LEVEL_LOOKUP_NO_LEVEL_DATA, onRequestFailedAction, levelLookup);
									}
								}, true, isLoginRequired);
						}
					}
					else
					{
                        string levelCachedKey = _fraggleLevelsCache.GetLevelCacheKey(levelLookup.ShareCode, levelLookup.Version);

                        string levelJson = _fraggleLevelsCache.GetLevelJSONFromCache(levelCachedKey);

                        if (!string.IsNullOrEmpty(levelJson))
                        {
                            onRequestCompleteAction?.Invoke(levelJson);
                        }
                        else
                        {
							OnFailure(LEVEL_LOOKUP_NO_LEVEL_DATA, onRequestFailedAction, levelLookup);
						}
					}
				},
				response =>
				{
					// Metadata-stage failures are forwarded unchanged to the caller's failure
					// callback.
					onRequestFailedAction?.Invoke(response);
				});
		}

		/// <summary>
		/// Returns the parsed and cached metadata. It returns null after reporting through
		/// OnFailure when the response is not a UGCNetworkAzure.WebResponse or reports success as
		/// false.
		/// </summary>
		private FraggleLevelData OnLevelDataDownload(ResponseHandlerObject responseObject, Action<Exception> onRequestFailedAction)
		{
			FraggleLevelData returnFraggleLevelData = null;

			if (responseObject.Response is UGCNetworkAzure.WebResponse webResponse)
			{
				if (!webResponse.success)
				{
					OnFailure($"{LEVEL_DATA_DOWNLOAD_NO_META_DATA}: {webResponse.errorSummary}", onRequestFailedAction);
					return returnFraggleLevelData;
				}
				return DeserializeAndCacheLevelData(webResponse.text, onRequestFailedAction);
			}
			else
            {
				OnFailure($"{LEVEL_DATA_DOWNLOAD_ERROR_MESSAGE}: {responseObject}", onRequestFailedAction);
				return null;
			}
		}

		/// <summary>
		/// Deserializes into LevelJsonRoot and wraps its Level in a FraggleLevelData, which is
		/// cached before it is returned. A null root or Level is reported as missing metadata. Any
		/// exception thrown while parsing, wrapping or caching is caught, reported with its
		/// message, and turned into a null result.
		/// </summary>
		private FraggleLevelData DeserializeAndCacheLevelData(string levelDataJson, Action<Exception> onRequestFailedAction)
        {
            try
            {
                LevelJsonRoot root = JsonConvert.DeserializeObject<LevelJsonRoot>(levelDataJson);

                if (root?.Level == null)
                {
                    OnFailure(LEVEL_DATA_DOWNLOAD_NO_META_DATA, onRequestFailedAction);
					return null;
				}

                FraggleLevelData fraggleLevelData = new FraggleLevelData(root.Level);
                _fraggleLevelsCache.AddLevelDataToCache(fraggleLevelData);
                return fraggleLevelData;
			}
			catch (Exception e)
			{
				OnFailure(e.Message, onRequestFailedAction);
				return null;
			}
		}

		/// <summary>
		/// Returns the JSON text, or string.Empty after reporting a failure. The caller treats
		/// empty as failure, so an empty body from a successful response is also reported as
		/// missing JSON.
		/// </summary>
		private string OnLevelJSONDownload(FraggleLevelData fraggleLevelData, ResponseHandlerObject responseObject, Action<Exception> onRequestFailedAction)
		{
			if (responseObject.Response is UGCNetworkAzure.WebResponse webResponse)
			{
				if (!webResponse.success)
				{
					OnFailure($"{LEVEL_DATA_DOWNLOAD_NO_LEVEL_DATA}: {webResponse.errorSummary}", onRequestFailedAction);
					return string.Empty;
				}

				return CacheLevelJSON(fraggleLevelData, webResponse.text);
			}
			else
            {
				OnFailure(LEVEL_DATA_DOWNLOAD_ERROR_MESSAGE, onRequestFailedAction);
				return string.Empty;
			}
		}

		/// <summary>
		/// Storing the JSON with its metadata ties it to that level's cache entry; the same string
		/// is returned so callers can pass it straight on.
		/// </summary>
		private string CacheLevelJSON(FraggleLevelData fraggleLevelData, string json)
        {
			_fraggleLevelsCache.AddLevelJSONAndDataToCache(json, fraggleLevelData);
			return json;
		}

		/// <summary>
		/// Logs the message with the lookup's share code and version, which are blank when no
		/// lookup is given. The failure callback receives a new Exception carrying only the
		/// message.
		/// </summary>
		private void OnFailure(string error, Action<Exception> onRequestFailedAction, LevelLookupKey levelLookup = null)
		{
			LoggingUtils.LogError(nameof(FraggleLevelDataRepository), $"{error}: {levelLookup?.ShareCode} {levelLookup?.Version}");
			onRequestFailedAction?.Invoke(new Exception(error));
		}

		public bool HasLevelDataInCache(LevelLookupKey levelLookup)
		{
			// Dereferences the lookup to build the key, so a null lookup throws here.
			return _fraggleLevelsCache.HasLevelDataInCache(_fraggleLevelsCache.GetLevelCacheKey(levelLookup.ShareCode, levelLookup.Version));
		}

		public bool HasLevelJSONInCache(LevelLookupKey levelLookup)
		{
			return _fraggleLevelsCache.HasLevelJSONInCache(_fraggleLevelsCache.GetLevelCacheKey(levelLookup.ShareCode, levelLookup.Version));
		}

		/// <summary>
		/// The duplicate check uses the key built from levelLookup, but the stored entry's key is
		/// whatever the cache derives from fraggleLevelData, so both arguments must describe the
		/// same level.
		/// </summary>
		public void AddLevelDataToCache(LevelLookupKey levelLookup, FraggleLevelData fraggleLevelData)
		{
			if (HasLevelDataInCache(levelLookup))
			{
				GDbg.DebugLog($"['{nameof(FraggleLevelDataRepository)}'] Level with sharecode '{levelLookup.ShareCode}' and version '{levelLookup.Version}' already exists in the cache");
				return;
			}
			else
			{
				_fraggleLevelsCache.AddLevelDataToCache(fraggleLevelData);
			}
		}

		// Debug only methods

		protected string DebugOnly_GetLevelJsonFromLocalPath(FraggleLevelData fraggleLevelData, string path)
		{
			// Reads the whole file and caches it against the metadata, the same as downloaded
			// JSON.
			if (File.Exists(path))
			{
				return CacheLevelJSON(fraggleLevelData, File.ReadAllText(path));
			}
			else
			{
				GDbg.DebugLogError($"[{nameof(FraggleLevelDataRepository)}] Local level file not found at '{path}'");
				return null;
			}
		}

		protected static FraggleLevelData DebugOnly_CreateLevelDataFromLocalPath(string path)
		{
			FraggleLevelData levelData = FraggleLevelData.CreatePlaceholderData();
			// The metadata is given the same prefixed share code as the lookup that produced it;
			// for example, path C:/a.json gives file:C:/a.json for both ShareCode and
			// LevelJsonUrl.
			levelData.LevelInfoDto.ShareCode = levelData.LevelInfoDto.LevelJsonUrl = LocalFileOverridePrefix_DebugOnly + path;
			return levelData;
		}

		protected bool DebugOnly_LocalFileOverrideExists(string shareCode, out string localFileOverridePath)
		{
			if (shareCode.StartsWith(LocalFileOverridePrefix_DebugOnly))
			{
				// Strips the prefix; for example, "file:levels/a.json" yields "levels/a.json",
				// which is the length minus the 5-character prefix.
				string path = shareCode.Substring(LocalFileOverridePrefix_DebugOnly.Length, shareCode.Length - LocalFileOverridePrefix_DebugOnly.Length);
				localFileOverridePath = path;
				return true;
			}
			else
			{
				localFileOverridePath = null;
				return false;
			}
		}

		/// <summary>
		/// Requests metadata for the share code held in the current game options
		/// (creatorRoundOverride appears only in the log line). It creates and caches a UGC
		/// template from that metadata, then looks the resulting round ID up among the CMS rounds.
		/// </summary>
		public IEnumerator DebugOnly_PreloadCreatorRoundOverride(string creatorRoundOverride, Action<Round> onSuccess)
        {
			bool hasFinishedRequest = false;
			string sharecode = NetworkGameData.currentGameOptions_._debugCreatorRoundOverride;
			string newRoundID = null;

			Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelData(
				new LevelLookupKey(NetworkGameData.currentGameOptions_._debugCreatorRoundOverride),
				fraggleLevelData =>
				{
					hasFinishedRequest = true;
					GDbg.assert(fraggleLevelData != null, "Error fetching fraggle level data (ShareCode " + sharecode + "). See prior log message(s). Load will fail.");
					new UGCTemplateManager().CreateAndCache(fraggleLevelData.LevelInfoDto);
					newRoundID = UGCTemplateManager.GetIDFromLevelInfo(fraggleLevelData.LevelInfoDto);
				});

			// Yields one frame at a time until the completion callback has set the flag.
			while (!hasFinishedRequest)
			{
				yield return null;
			}

			if (newRoundID != null)
			{
				GDbg.DebugLog($"[StateGameLoading] Creator round override preload for {creatorRoundOverride} successful");

				Round round = null;
				// If the ID is not among the CMS rounds, round stays null and onSuccess is still
				// called with null.
				CMSLoader.Instance.CMSData.Rounds.TryGetValue(newRoundID, out round);
				onSuccess?.Invoke(round);
			}
		}

		/// <summary>
		/// Downloads one DLC level file and caches its JSON under the item's Id as share code with
		/// version 1, so a later lookup of that Id with version 1 is served from the cache.
		/// onCompleted runs after every outcome, errors included.
		/// </summary>
		public IEnumerator DownloadDlcItem(DlcLevelsJSONSchema level, Action onCompleted)
        {
			// With level null, both operands are null and the concatenation gives "", so the early
			// exit below is taken and onCompleted still runs.
			string levelUrl = level?.DlcLevel.Base + level?.DlcLevel.Path;
			if (levelUrl.IsNullOrEmpty())
            {
				onCompleted?.Invoke();
				yield break;
            }

			GDbg.DebugLog($"[FraggleLevelDataRepository] Downloading level file {level.Id}");
			using (UnityWebRequest request = UnityWebRequest.Get(levelUrl))
			{
				request.SendWebRequest();
				// Polls isDone once per frame rather than yielding the request operation.
				while (!request.isDone)
				{
					yield return null;
				}

				// Network and HTTP errors are only logged; nothing is cached, and onCompleted
				// still runs below.
				if (request.isNetworkError)
				{
					LoggingUtils.LogError(nameof(FraggleLevelDataRepository), $"Failed to download level: {level.Id} NetworkError: {request.error}");
				}
				else if (request.isHttpError)
				{
					LoggingUtils.LogError(nameof(FraggleLevelDataRepository), $"Failed to download level: {level.Id} HttpError: {request.error}");
				}
				else
				{
					GDbg.DebugLog($"[FraggleLevelDataRepository] Adding JSON and level data to cache {level.Id}");

					// Only ShareCode and Version are set, and these are the two values the lookups
					// in this class build cache keys from.
					LevelInfoDto levelInfo = new LevelInfoDto();
					levelInfo.ShareCode = level.Id;
					levelInfo.Version = 1;
					FraggleLevelsCache.AddLevelJSONAndDataToCache(request.downloadHandler.text, new FraggleLevelData(levelInfo));
				}

				onCompleted?.Invoke();
			}
		}
	}
}
