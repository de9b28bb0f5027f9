/*
 * Wraps one level-editor level and tracks its draft and publish lifecycle against the
 * user-generated-content backend through a shared request manager, while a nested list owns every
 * level and hands out their IDs. A level holds a LevelAggregateDto, the downloadable or local
 * scene JSON, a LevelLoader, and name, description and config overrides that take precedence over
 * the latest version's metadata. Draft uploads, publishing and state changes are asynchronous
 * requests whose callbacks update the DTO and then call the caller's ResponseHandler. After a
 * successful draft upload, the full level list is fetched again to pull the server's version
 * history. Each level keeps a back-reference to its list; once the list drops that reference, the
 * level can no longer make itself current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common;
using static FG.Common.CommonEvents;
using FG.Common.Fraggle;
using FG.Common.UGCNetworking;
using static FG.Common.UGCNetworking.UGCNetworkAzure;
using JetBrains.Annotations;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework.ExtensionMethods;

public class LevelEditorLevel
{
    /// <summary>
    /// One request manager is shared by every level and every list, and all network calls in this
    /// file go through it with the level or list as owner.
    /// </summary>
    private static readonly UGCNRequestManager _ugcnRequestManager = Singleton<UGCNRequestManager>.Instance;

    public LevelAggregateDto Dto { get; private set; }

    /// <summary>
    /// When non-null, this replaces the latest version's Config in the Config getter; nothing in
    /// this file clears it except assigning null.
    /// </summary>
    private Dictionary<string, object> _customConfig = null;
    /// <summary>
    /// Sent as the completion flag in every level-state request; it is kept apart from the DTO's
    /// IsCompleted, which only SetLevelCompleted touches.
    /// </summary>
    private bool _isLevelCompleted = false;
    
    /// <summary>
    /// Builds a level from an already-loaded file, so the JSON resource is marked pre-fetched with
    /// the loader's whole file and no download happens; the DTO gets a single Fresh version
    /// carrying the loader's name and description.
    /// </summary>
    private LevelEditorLevel(LevelEditorLevelList parentList, int uID, LevelLoader levelLoader)
    {
        _parentListReference = new ParentListReference(parentList, uID);
        _levelJSON = UGCNFetchedString.CreatePreFetchedResource(levelLoader.WholeFile);
        this.levelLoader = levelLoader;
        // This runs before the DTO exists, but it only writes the custom name and description
        // fields, so the order is harmless.
        UpdateCustomNameAndDescriptionFromLevelLoader();
        Dto = new LevelAggregateDto
        {
            VersionHistory = new LevelVersionMetadataDto[]
            {
                new LevelVersionMetadataDto
                {
                    Title = levelLoader.Name,
                    Description = levelLoader.LevelDescription,
                    Status = LevelVersionMetadataDto.EStatus.Fresh
                }
            }
        };
    }

    /// <summary>
    /// Copies the loader's name and description into the custom overrides only when the level
    /// schema flags them as custom; an unset flag counts as false and leaves any existing override
    /// untouched.
    /// </summary>
    private void UpdateCustomNameAndDescriptionFromLevelLoader()
    {
        if (levelLoader.LevelSchema.LevelNameIsCustom.GetValueOrDefault(false))
        {
            Name = levelLoader.Name;
        }

        if (levelLoader.LevelSchema.LevelDescriptionIsCustom.GetValueOrDefault(false))
        {
            Description = levelLoader.LevelDescription;
        }
    }

    /// <summary>
    /// Builds a level from server or local metadata; the JSON is only wrapped for a later fetch
    /// from the latest version's SceneUrl, and nothing is downloaded here.
    /// </summary>
    private LevelEditorLevel(LevelEditorLevelList parentList, int uID, [NotNull] LevelAggregateDto dto)
    {
        _parentListReference = new ParentListReference(parentList, uID);
        Dto = dto;
        _levelJSON = new UGCNFetchedString(dto.LatestVersion.SceneUrl);

        LevelVersionMetadataDto metaData = dto.LatestVersion;
        if (IsLocalLevel)
        {
            // A wrong extension is only logged; construction still continues with the same URL.
            if (!metaData.SceneUrl.EndsWith(".json", StringComparison.InvariantCultureIgnoreCase))
            {
                GDbg.DebugLogError("Trying to process a local level but the file extension is incorrect.");
            }

            Debug_FileName = metaData.SceneUrl;
            // For local levels an empty or null title falls back to the scene path, so a file
            // named "a.json" with no title is listed as "a.json".
            if (metaData.Title.IsNullOrEmpty())
            {
                metaData.Title = metaData.SceneUrl;
            }
        }
    }

    /// <summary>
    /// Builds a brand-new empty level: the JSON is an empty pre-fetched string, and theme and game
    /// mode are taken up front from the editor options, so GetTheme and GetGameMode never need a
    /// loader for this level.
    /// </summary>
    private LevelEditorLevel(LevelEditorLevelList parentList, int uID)
    {
        _parentListReference = new ParentListReference(parentList, uID);
        _levelJSON = UGCNFetchedString.CreatePreFetchedResource("");

        _themeData = ThemeManager.GetAvailableThemeData(LevelEditorOptionsSingleton.Instance.ThemeID);
        _gameMode = GameModeManager.GetAvailableGameMode(LevelEditorOptionsSingleton.Instance.GameModeID);
        
        
        Dto = new LevelAggregateDto
        {
            VersionHistory = new LevelVersionMetadataDto[]
            {
                new LevelVersionMetadataDto
                {
                    // An empty title with a null description, so Name returns "" until a custom
                    // name is set; UpdateDraft refuses only a null name, not an empty one.
                    Title = "",
                    Description = null,
                    Status = LevelVersionMetadataDto.EStatus.Fresh
                }
            }
        };
    }

    /// <summary>
    /// The share code lives on the DTO, so replacing the DTO or its share code changes this too;
    /// only UploadInitialDraft assigns it from inside this class.
    /// </summary>
    public string ShareCode
    {
        get => Dto.ShareCode;
        private set => Dto.ShareCode = value;
    }

    public string Name
    {
        // A non-null custom name always wins, even an empty one; otherwise the latest version's
        // title is used.
        get => HasCustomName ? _customName : Dto.LatestVersion.Title;
        set
        {
            // The setter also sets the global editor option, so assigning null both clears the
            // override and marks the name as not custom.
            LevelEditorOptionsSingleton.Instance.LevelNameIsCustom = value != null;
            _customName = value;
        }
    }

    public bool HasCustomName => _customName != null;
    private string _customName;

    public string Description
    {
        // Same precedence as Name: a non-null override, otherwise the latest version's
        // description.
        get => HasCustomDescription ? _customDescription : Dto.LatestVersion.Description;
        set
        {
            // Mirrors Name's setter, so the options singleton's flag follows whether an override
            // is held.
            LevelEditorOptionsSingleton.Instance.LevelDescriptionIsCustom = value != null;
            _customDescription = value;
        }
    }

    public bool HasCustomDescription => _customDescription != null;
    private string _customDescription;

    public Dictionary<string, object> Config
    {
        // The server config is cast to a dictionary; a non-null custom config shadows it
        // completely rather than being merged.
        get => HasCustomConfig ? _customConfig : (Dictionary<string, object>)Dto.LatestVersion.Config;
        set => _customConfig = value;
    }

    public bool HasConfig => Config != null;

    public bool HasCustomConfig => _customConfig != null;
    public string Debug_FileName { get; private set; }

    /// <summary>
    /// Local levels are loaded from disk through LoadLocalLevel instead of through the share-code
    /// workflow.
    /// </summary>
    public bool IsLocalLevel => Dto.LocalLevel;

    /// <summary>
    /// Both null and empty share codes count as absent; UpdateDraft requires one and
    /// UploadInitialDraft refuses one.
    /// </summary>
    private bool HasShareCode => !ShareCode.IsNullOrEmpty();

    /// <summary>
    /// Null when the DTO has no latest version; UpdateLevelState refuses to send a request in that
    /// case.
    /// </summary>
    public int? LatestVersionNumber => Dto.LatestVersion?.Version;


    private UGCNFetchedString _levelJSON;

    private ParentListReference? _parentListReference;

    /// <summary>
    /// Never actually null: after the list drops this level, it reports int.MinValue, which
    /// GetLevelFromUID rejects with an exception.
    /// </summary>
    public int? uID => _parentListReference?.uID ?? int.MinValue;

    private ThemeData _themeData;
    private GameModeData _gameMode;

    public LevelLoader levelLoader;

    /// <summary>
    /// Lazily caches the theme from the loader on first use; a level built from metadata needs a
    /// loader set first (FetchLevelJSON, LoadLocalLevel or UpdateLevelLoader_TEMP).
    /// </summary>
    public ThemeData GetTheme()
    {
        if (_themeData != null)
        {
            return _themeData;
        }

        _themeData = levelLoader.GetTheme();

        return _themeData;
    }

    /// <summary>
    /// Same lazy caching as GetTheme, reading the game mode from the loader.
    /// </summary>
    public GameModeData GetGameMode()
    {
        if (_gameMode != null)
        {
            return _gameMode;
        }

        _gameMode = levelLoader.GetGameMode();

        return _gameMode;
    }

    /// <summary>
    /// Downloads the scene JSON and, on success, rebuilds levelLoader from the text and the current
    /// DTO; the caller's handler runs whether the download succeeded or not.
    /// </summary>
    public void FetchLevelJSON(ResponseHandler customHandler)
    {
        _levelJSON.FetchResourceFromURL((responseHandlerObject) =>
        {
            WebResponse response = responseHandlerObject.Response as WebResponse;
            if (response != null && response.success)
            {
                // The cast reads the fetched text out of the resource that has just been filled by
                // the request.
                levelLoader = LevelLoader.CreateLevelLoaderFromDownloadedJSON((string)_levelJSON, Dto);
            }
            else
            {
                GDbg.DebugLogError("[gs_api_request] Failed to update LevelLoader");
            }
            
            customHandler?.Invoke(responseHandlerObject);
        });
    }

    /// <summary>
    /// Loading is handed to the editor manager's IO, which receives this level and its current
    /// loader state.
    /// </summary>
    public IEnumerator LoadLevel() => LevelEditorManager.Instance.IO.LoadLevelEditorLevel(this);

    /// <summary>
    /// Shared path for publish, unpublish and archive: it needs both a share code and a version
    /// number, then sends those together with the local completion flag.
    /// </summary>
    private void UpdateLevelState(LevelStateRequestEnum stateRequest, ResponseHandler customHandler = null)
    {
        if (ShareCode == null || LatestVersionNumber == null)
        {
            GDbg.DebugLogError("Cannot update level state, shareCode or version has not been set");
            // A missing precondition never reaches the network; the caller still gets a
            // formation-error response so its callback chain finishes.
            customHandler?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot update level state, shareCode or version has not been set",
                UGCClientInjectedError.ClientInjectedErrorCode.Unspecified));
            return;
        }

        UpdateLevelStateParameters parameters =
            new UpdateLevelStateParameters(ShareCode, stateRequest, LatestVersionNumber.Value, _isLevelCompleted);
        CreateUGCNRequest<UpdateLevelStateParameters>(UGCNetworkRequests.CreateUpdateLevelStateRequest, parameters,
            response =>
            {
                if (!(response.Response is WebResponse webResponse) || !webResponse.success)
                {
                    GDbg.DebugLogError("updating level state failed.");
                }

                // A supplied handler replaces the default success/failure logging instead of
                // running after it.
                if (customHandler != null)
                {
                    customHandler(response);
                }
                else
                {
                    ConfirmSuccessOrFailure(response);
                }
            });
    }


    /// <summary>
    /// Chooses the request from the latest version's status: a Fresh level has never been uploaded,
    /// so it is created; any other status updates the existing draft.
    /// </summary>
    public void UploadDraft(ResponseHandler onCompleteCallBack = null)
    {
        if (!Dto.LatestVersion.IsFresh)
        {
            UpdateDraft(onCompleteCallBack);
        }
        else
        {
            UploadInitialDraft(onCompleteCallBack);
        }
    }

    /// <summary>
    /// Preconditions are checked in order (not fresh, has share code, has name, has JSON), and each
    /// failure reports its own client error code to the callback.
    /// </summary>
    private void UpdateDraft(ResponseHandler onCompleteCallBack = null)
    {
        if (Dto.LatestVersion.IsFresh)
        {
            GDbg.DebugLogError("[gs_api_request] Cannot update a fresh level, you must upload it first.");
            onCompleteCallBack?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot update a fresh level, you must upload it first.",
                UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftFreshLevel));

            return;
        }

        if (!HasShareCode)
        {
            GDbg.DebugLogError("[gs_api_request] Cannot update a draft without a share code");
            onCompleteCallBack?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot update a draft without a share code",
                UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftCouldNoShareCode));
            return;
        }

        if (Name == null)
        {
            GDbg.DebugLogError("[gs_api_request] Cannot upload a draft with no name");
            onCompleteCallBack?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot upload a draft with no name",
                UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftNoName));
            return;
        }

        if (_levelJSON == null)
        {
            GDbg.DebugLogError("[gs_api_request] Cannot upload a draft with no json");
            onCompleteCallBack?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot upload a draft with no json",
                UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftNoJSON));
            return;
        }


        // Sends the whole scene JSON together with the effective name, description and config
        // (overrides included) and the editor's current game tags.
        UpdateDraftParameters parameters = new UpdateDraftParameters(ShareCode, (string)_levelJSON, Name, Description, LevelIO.GetLevelGameTags(), Config);
        CreateUGCNRequest<UpdateDraftParameters>(UGCNetworkRequests.CreateUpdateDraftRequest, parameters,
            (response) =>
            {
                if (!(response.Response is WebResponse webResponse) || !webResponse.success)
                {
                    GDbg.DebugLogError($"[gs_api_request] updating draft failed.");
                    onCompleteCallBack?.Invoke(response);
                    return;
                }

                // A success status alone is not enough: the body must parse into a share code and
                // version, otherwise the response is tagged UpdateDraftCouldNotParseJSON.
                if (!JSONWithShareCodeAndVersion.DeserializeObject(webResponse.text, out JSONWithShareCodeAndVersion shareCodeAndVersion, true))
                {
                    GDbg.DebugLogError(
                        "[gs_api_request] LevelEditorLevel.UpdateDraft().UpdateDraftHandler() - Could not parse JSON");
                    response.clientInjectedError = new UGCClientInjectedError(
                        UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftCouldNotParseJSON);
                    onCompleteCallBack?.Invoke(response);
                    return;
                }

                // After a successful upload, the server's version history is fetched again; the
                // caller gets the original upload response unless that fetch fails.
                CheckForNewVersion(shareCodeAndVersion,
                    value =>
                    {
                        GDbg.DebugLog($"[gs_api_request] updating draft {(value.Succeeded ? "success" : "failed")}.");
                        if (value.Failed)
                        {
                            // The failure response wraps the upload's web response; it uses the
                            // error code from the version check when one exists and otherwise
                            // UpdateDraftFailed.
                            UGCClientInjectedError clientInjectedError = default;
                            response = new ResponseHandlerObject(webResponse, ResponseOutcomeValue.Error)
                            {
                                clientInjectedError = value.HasClientInjectedError(out clientInjectedError)
                                    ? clientInjectedError
                                    : new UGCClientInjectedError(
                                        UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftFailed)
                            };
                        }

                        onCompleteCallBack?.Invoke(response);
                    });
            });
    }
    
    /// <summary>
    /// Requests the user's full level list with login required, looks up the given share code, and
    /// copies that level's version history into this DTO.
    /// </summary>
    private void CheckForNewVersion(JSONWithShareCodeAndVersion shareCodeAndVersion, ResponseHandler onCompleteCallBack)
    {
        _ugcnRequestManager.CreateManagedUGCNRequest(this, UGCNetworkRequests.CreateLevelListRequest, response =>
        {
            bool succeeded = false;
            UGCClientInjectedError.ClientInjectedErrorCode failureReason = UGCClientInjectedError.ClientInjectedErrorCode.Unspecified;
            
            if (LevelEditorLevelUtility.ProcessGetLevelsResponse(response, out GetLevelsResponse levelsResponse))
            {
                LevelAggregateDto matchingLevel = levelsResponse.GetLevelFromShareCode(shareCodeAndVersion.ShareCode);
                if (matchingLevel != null)
                {
                    succeeded = true;
                    Dto.UpdateLevelVersions(matchingLevel.VersionHistory);
                    // After syncing, both overrides are dropped, so Name and Description come from
                    // the server's latest version again.
                    _customName = _customDescription = null;

                }
                else
                {
                    failureReason = UGCClientInjectedError.ClientInjectedErrorCode.CheckForNewVersionMissingLevel;
                }
            }
            else
            {
                failureReason = UGCClientInjectedError.ClientInjectedErrorCode.CheckForNewVersionGetLevelsFailed;
            }
            
            // Reached both when the list can't be fetched and when the share code is missing from
            // it; the response becomes an Error carrying whichever reason was recorded.
            if (!succeeded)
            {               
                GDbg.DebugLogWarning($"[gs_api_request] Draft uploaded successfully, but could not fetch latest version of level. Things may be out of sync");
                response = new ResponseHandlerObject(response.Response as WebResponse, ResponseOutcomeValue.Error)
                {
                    clientInjectedError = new UGCClientInjectedError(failureReason)
                };
                
            }
            
            onCompleteCallBack?.Invoke(response);
            
        },
        isLoginRequired: true);
    }

    /// <summary>
    /// Creates the level on the server; it refuses a level that already has a share code, since
    /// that one must go through UpdateDraft.
    /// </summary>
    private void UploadInitialDraft(ResponseHandler onCompleteCallBack = null)
    {
        if (HasShareCode)
        {
            GDbg.DebugLogError("[gs_api_request] Cannot upload an initial draft for an existing level");
            onCompleteCallBack?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot upload an initial draft for an existing level",
                UGCClientInjectedError.ClientInjectedErrorCode.UploadInitialDraftHasShareCode));
            return;
        }

        // Unlike UpdateDraft, name and JSON are not checked for null here; the parameters take
        // them as they are.
        UploadDraftParameters parameters = new UploadDraftParameters(Name, Description, (string)_levelJSON, LevelIO.GetLevelGameTags(), Config);
        CreateUGCNRequest<UploadDraftParameters>(UGCNetworkRequests.CreateUploadDraftRequest, parameters,
            (response) =>
            {
                if (!(response.Response is WebResponse webResponse) || !webResponse.success)
                {
                    GDbg.DebugLogError("[gs_api_request] Uploading draft failed.");
                    // Here the original response is tagged with the client error in place, whereas
                    // the parse-failure branch below builds a new Error response.
                    response.clientInjectedError = new UGCClientInjectedError(UGCClientInjectedError.ClientInjectedErrorCode.UploadInitialDraftFailed);

                    onCompleteCallBack?.Invoke(response);
                    return;
                }

                if (!JSONWithShareCodeAndVersion.DeserializeObject(webResponse.text, out JSONWithShareCodeAndVersion shareCodeAndVersion, true))
                {
                    GDbg.DebugLogError(
                        "[gs_api_request] LevelEditorLevel.UploadInitialDraft().UpdateDraftHandler() - Could not parse JSON");
                    response = new ResponseHandlerObject(webResponse, ResponseOutcomeValue.Error)
                    {
                        clientInjectedError = new UGCClientInjectedError(UGCClientInjectedError.ClientInjectedErrorCode.UploadInitialDraftCouldNotParseJSON)
                    };
                    onCompleteCallBack?.Invoke(response);
                    return;
                }

                // The new share code is stored before the version check, so it is kept even if
                // that later check fails.
                ShareCode = shareCodeAndVersion.ShareCode;

                CheckForNewVersion(shareCodeAndVersion,
                    value =>
                    {
                        GDbg.DebugLog($"[gs_api_request] Uploading draft {(value.Succeeded ? "success" : "failed")}.");
                        if (value.Failed)
                        {
                            UGCClientInjectedError clientInjectedError = default;
                            // The same fallback as in UpdateDraft: a failed version check without
                            // its own error code is reported as UpdateDraftFailed.
                            response = new ResponseHandlerObject(webResponse, ResponseOutcomeValue.Error)
                            {
                                clientInjectedError = value.HasClientInjectedError(out clientInjectedError)
                                    ? clientInjectedError
                                    : new UGCClientInjectedError(
                                        UGCClientInjectedError.ClientInjectedErrorCode.UpdateDraftFailed)
                            };
                        }

                        onCompleteCallBack?.Invoke(response);
                    });
            });
    }

    /// <summary>
    /// Publishes only when the latest version allows it; when thumbnails are enabled in CMS
    /// settings and requested, it first captures and uploads a preview image and then publishes
    /// whatever that upload's outcome.
    /// </summary>
    public void Publish(bool tryUploadThumbnail, ResponseHandler customHandler = null)
    {
        if (Dto.LatestVersion.IsVersionPublishable)
        {
            if (CMSGlobalSettings.UGCPreviewPicturesUploadEnabled && tryUploadThumbnail)
            {
                // The thumbnail is captured with isAutoSave false at the moment Publish is called,
                // before any request is sent.
                byte[] imageData = LevelSaver.CaptureThumbnail(isAutoSave: false);
                UploadPreviewImageParameters requestParameters = new UploadPreviewImageParameters(ShareCode, imageData);

                CreateUGCNRequest<UploadPreviewImageParameters>(UGCNetworkRequests.CreateUploadPreviewImageRequest, requestParameters, (ResponseHandlerObject result) =>
                {
                    GDbg.DebugLog($"PreviewImageRequestFinished, Success: {result.Succeeded}");
                    if (result.Response is WebResponse webResponse)
                    {
                        // A 409 (Conflict) status, or any success, shows no popup; any other
                        // failure shows a connection-error popup with the status code but still
                        // lets publishing go ahead.
                        if (!webResponse.success && webResponse.responseCode != 409L)
                        {
                            //There's a problem with preview image upload, but we will allow the level to be published.
                            Broadcaster.Instance.Broadcast(new TriggerPopup() { Title = "catapult_connection_error_title", Message = "thumbnail_upload_error_text", MessageParameters = new string[] { webResponse.responseCode.ToString() } });
                        }
                    }

                    UpdateLevelState(LevelStateRequestEnum.Published, customHandler);
                });
            }
            else
            {
                UpdateLevelState(LevelStateRequestEnum.Published, customHandler);
            }
        }
        else
        {
            GDbg.DebugLogError("Cannot publish the level it is not a draft");
            customHandler?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot publish the level it is not a draft",
                UGCClientInjectedError.ClientInjectedErrorCode.Unspecified));
        }
    }


    /// <summary>
    /// Only a published latest version can be unpublished; on success the local status is moved
    /// forward without refetching from the server.
    /// </summary>
    public void Unpublish(ResponseHandler customHandler = null)
    {
        if (Dto.LatestVersion.IsVersionPublished)
        {
            UpdateLevelState(LevelStateRequestEnum.Unpublished, (response) =>
            {
                if (response.Response is WebResponse webResponse && webResponse.success)
                {
                    // Example: a version in Published becomes Depublished, one in Drafted becomes
                    // None, and any other status only logs a warning and stays as it was.
                    switch (Dto.LatestVersion.Status)
                    {
                        case LevelVersionMetadataDto.EStatus.Published:
                            //Unpublished but no version has been created or this might be an rapid state change
                            Dto.LatestVersion.Status = LevelVersionMetadataDto.EStatus.Depublished;
                            break;
                        case LevelVersionMetadataDto.EStatus.Drafted:
                            //Unpublished a new version without edits, should be a edge case. 
                            Dto.LatestVersion.Status = LevelVersionMetadataDto.EStatus.None;
                            break;
                        default:
                            GDbg.DebugLogWarning("Transitioning to unpublished from an unexpected state.");
                            break;
                    }
                }

                customHandler?.Invoke(response);
            });
        }
        else
        {
            GDbg.DebugLogError("Cannot unlist the level it is a draft");
            customHandler?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot unlist the level it is a draft",
                UGCClientInjectedError.ClientInjectedErrorCode.Unspecified));
        }
    }

    /// <summary>
    /// Archiving removes this level from its owning list once the state request returns, whatever
    /// that request's outcome.
    /// </summary>
    public void Archive(ResponseHandler customHandler = null)
    {
        if (Dto.LatestVersion.IsVersionArchivable)
        {
            UpdateLevelState(LevelStateRequestEnum.Archived, response =>
            {
                // The caller's handler is invoked only inside this branch, that is, only while the
                // level still belongs to a list.
                if (_parentListReference != null)
                {
                    if (!_parentListReference.Value.RemoveFromList())
                    {
                        GDbg.DebugLogError("[Level Browser] Could not remove the level from the level list.");
                    }

                    customHandler?.Invoke(response);
                }
            });
        }
        else
        {
            GDbg.DebugLogError("Cannot Archive the level it is not a draft");
            customHandler?.Invoke(ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                "Cannot Archive the level it is not a draft",
                UGCClientInjectedError.ClientInjectedErrorCode.Unspecified));
        }
    }

    /// <summary>
    /// Chains the two operations: publishing, without a thumbnail, starts only after the draft
    /// upload reports a successful web response; otherwise the upload's response goes straight to
    /// the caller.
    /// </summary>
    public void UploadDraftAndPublish(ResponseHandler customHandler = null)
    {
        UploadDraft(response =>
        {
            if (response.Response is WebResponse webResponse)
            {
                if (webResponse.success)
                {
                    Publish(false, customHandler);
                    return;
                }

                // A failed web response logs its body and then falls through to the generic log
                // and the handler call below.
                GDbg.DebugLogError($"[gs_api_request] Uploading draft failed: {webResponse.text}.");
            }

            GDbg.DebugLogError($"[gs_api_request] Uploading draft failed: {response.ResponseOutcome}.");
            customHandler?.Invoke(response);
        });
    }

    private void CreateUGCNRequest<TParams>(Func<TParams, IEnumerator> requestDelegate, TParams parameters, ResponseHandler handler = null)
        where TParams : UGCNEndpointParameters
    {
        // The handler is both stored on the parameters and passed to the manager, so both copies
        // refer to the same callback.
        parameters.ResponseHandler = handler;
        _ugcnRequestManager.CreateManagedUGCNRequest(this, requestDelegate, parameters, handler, true, true);
    }
    

    /// <summary>
    /// Swaps in a freshly built loader and overwrites the cached JSON with its file, then copies
    /// over custom name and description flags; the cached theme and game mode are kept.
    /// </summary>
    public void UpdateLevelLoader_TEMP(LevelLoader newLevelLoader)
    {
        levelLoader = newLevelLoader;
        _levelJSON.SetResource_TEMP(newLevelLoader.WholeFile);
        UpdateCustomNameAndDescriptionFromLevelLoader();
    }

    /// <summary>
    /// Default completion handler: logs "succeeded" or "failed" for web responses and does nothing
    /// for other response types.
    /// </summary>
    private static void ConfirmSuccessOrFailure(ResponseHandlerObject response)
    {
        if (response.Response is WebResponse webResponse)
        {
            string succeeded = "failed";
            if (webResponse.success)
            {
                succeeded = "succeeded";
            }

            GDbg.DebugLog("Request " + succeeded);
        }
    }

    /// <summary>
    /// Routes through the parent list, so the list's CurrentLevel is found again by UID rather than
    /// set to this object directly.
    /// </summary>
    public void MakeCurrent()
    {
        if (_parentListReference == null)
        {
            GDbg.DebugLogError("This Level is no longer a valid member of the level list that spawned it.");
            return;
        }

        _parentListReference.Value.MakeCurrent();
    }

    /// <summary>
    /// Called only by the list when it drops this level; afterwards uID reads int.MinValue and
    /// MakeCurrent only logs an error.
    /// </summary>
    private void Orphan()
    {
        _parentListReference = null;
    }

    /// <summary>
    /// Coroutine that builds a loader from the local file described by the DTO; it does nothing for
    /// non-local levels, and the callback runs only when a loader was produced.
    /// </summary>
    public IEnumerator LoadLocalLevel(Action customHandler)
    {
        if (Dto.LocalLevel)
        {
            MonoBehaviorExtensions.Coroutine<LevelLoader> createLevelLoader =
                Singleton<LevelEditorManagerProxy>.Instance.StartCoroutine<LevelLoader>(
                    LevelLoader.CreateLevelLoaderFromFile(Dto));
            // Waits for the loader coroutine, which is started on the manager proxy so it can run
            // outside this plain class.
            yield return createLevelLoader.Routine;
            LevelLoader ld = createLevelLoader.Value;
            if (ld != null)
            {
                _levelJSON.SetResource_TEMP(ld.WholeFile);
                levelLoader = ld;

                customHandler?.Invoke();
            }
        }
    }

    /// <summary>
    /// Sets both the local flag used in state requests and the DTO's IsCompleted; ResetCompletion
    /// clears only the local flag.
    /// </summary>
    public void SetLevelCompleted()
    {
        _isLevelCompleted = true;
        Dto.LatestVersion.IsCompleted = true;

    }
    
    public void ResetCompletion()
    {
        _isLevelCompleted = false;
    }

    public bool IsLevelCompleted()
    {
        return _isLevelCompleted;
    }
    
    /// <summary>
    /// Immutable link from a level to the list and UID it was created under; the level holds it as
    /// a nullable so that clearing it marks the level as orphaned.
    /// </summary>
    private readonly struct ParentListReference
    {
        [NotNull] private readonly LevelEditorLevelList _parentList;
        private readonly int _uID;

        public ParentListReference(LevelEditorLevelList parentList, int uID)
        {
            this._parentList = parentList;
            this._uID = uID;
        }

        public int uID => _uID;

        /// <summary>
        /// Lookups go by UID, so if the level has already been removed, the list finds nothing and
        /// its current level becomes null.
        /// </summary>
        public void MakeCurrent() => _parentList.SetCurrentLevel(_uID);
        public bool RemoveFromList() => _parentList.RemoveLevel(_uID);

        public bool IsAtCapacity() => _parentList.AtCapacity;
    }


    /// <summary>
    /// Appends the snapshot's version as the newest history entry and replaces the images; a null
    /// snapshot changes nothing.
    /// </summary>
    public void UpdateDtoWithLatestSnapshot(LevelSnapshotDto currentSnapshot)
    {
        if (currentSnapshot == null)
        {
            return;
        }

        Dto.Images = currentSnapshot.Images;
        // Example: a history of 2 versions becomes a new array of length 3 with the two copied
        // entries at 0 and 1 and the snapshot's version at index 2.
        int newLength = Dto.VersionHistory.Length + 1;
        var newVersionHistory = new LevelVersionMetadataDto[newLength];
        Dto.VersionHistory.CopyTo(newVersionHistory, 0);
        newVersionHistory[newLength - 1] = currentSnapshot.VersionMetadata;
        Dto.VersionHistory = newVersionHistory;
    }

    /// <summary>
    /// Owns levels and is the only place they are constructed, since the level constructors are
    /// private; capacity comes from FraggleCommonManager's MaxLevelsCapacity.
    /// </summary>
    public class LevelEditorLevelList : IEnumerable<LevelEditorLevel>
    {
        /// <summary>
        /// UID - This UID is of type int NOT uint, however it should never contain a negative number.
        /// `int.MinValue` is used to represent a not valid state.
        /// </summary>
        private static int _uIdIndex = 0;

        private const int _AutoSaveLimit = 0;

        /// <summary>
        /// Read each time it is used, so a changed global capacity applies to later capacity
        /// checks.
        /// </summary>
        private int _MaxCount => Singleton<FraggleCommonManager>.Instance.MaxLevelsCapacity;

        private readonly List<LevelEditorLevel> _levelList;

        public int Count => _levelList.Count;

        /// <summary>
        /// Checked before any new UID is issued, so a full list creates no new level objects.
        /// </summary>
        public bool AtCapacity => Count >= _MaxCount;

        public LevelEditorLevel CurrentLevel { get; private set; }

        /// <summary>
        /// The capacity value is used only as the initial List capacity; the real limit is enforced
        /// through AtCapacity.
        /// </summary>
        public LevelEditorLevelList()
        {
            _levelList = new List<LevelEditorLevel>(_MaxCount);
        }


        /// <summary>
        /// Get a UID that is unique to this object.
        ///
        /// Fail if there are no more indexes available.
        ///
        /// Note: This function does not guarantee a unique UID globally, just for all objects of this class.
        /// </summary>
        /// <returns>If there are no UIDs, this function returns null</returns>
        private int? GetUniqueID()
        {
            if (AtCapacity)
            {
                GDbg.DebugLogError(
                    $"Cannot Add more generate new UID, already at or over the limit of {_MaxCount}");
                return null;
            }

            // The counter is static and post-incremented, so IDs run 0, 1, 2, … across all lists
            // and are never reused after removals.
            return _uIdIndex++;
        }

        /// <summary>
        /// Rejects a DTO whose share code is already in the list and returns null when out of
        /// capacity; a null share code never counts as a duplicate.
        /// </summary>
        public LevelEditorLevel Add([NotNull] LevelAggregateDto levelAggregateDto, bool makeCurrent = false)
        {
            if (GetLevelFromShareCode(levelAggregateDto.ShareCode) != null)
            {
                GDbg.DebugLogError(
                    "Cannot add this level as a level with this share code is already present in the list");
                return null;
            }

            LevelEditorLevel level = null;
            int? id = GetUniqueID();
            if (id != null)
            {
                level = new LevelEditorLevel(this, id.Value, levelAggregateDto);
                Add(level, makeCurrent);
            }


            return level;
        }

        /// <summary>
        /// Levels built from a loader get no duplicate check, since they have no share code yet.
        /// </summary>
        public LevelEditorLevel Add([NotNull] LevelLoader levelLoader, bool makeCurrent = false)
        {
            LevelEditorLevel level = null;
            int? id = GetUniqueID();
            if (id != null)
            {
                level = new LevelEditorLevel(this, id.Value, levelLoader);
                Add(level, makeCurrent);
            }


            return level;
        }

        /// <summary>
        /// Appends before making the level current, because SetCurrentLevel finds the level by UID
        /// inside this list.
        /// </summary>
        private void Add([NotNull] LevelEditorLevel level, bool makeCurrent = false)
        {
            _levelList.Add(level);

            if (makeCurrent)
            {
                SetCurrentLevel(level);
            }
        }

        /// <summary>
        /// The share-code check is repeated inside Add(LevelAggregateDto), so a duplicate is
        /// refused either way.
        /// </summary>
        private LevelEditorLevel Add(LevelSnapshotDto snapShot)
        {
            if (GetLevelFromShareCode(snapShot.ShareCode) == null)
            {
                return Add(new LevelAggregateDto(snapShot));
            }
            else
            {
                GDbg.DebugLogError(
                    "Cannot add this level as a level with this share code is already present in the list");
                return null;
            }
        }

        /// <summary>
        /// Carries the duplicated level alongside the server response; NewLevel stays null for
        /// formation errors and for failed or unparsable responses.
        /// </summary>
        public class DuplicationResponseHandlerObject : ResponseHandlerObject
        {
            public readonly LevelEditorLevel NewLevel = null;
            
            private DuplicationResponseHandlerObject(string preRequestSentErrorText) : base(
                preRequestSentErrorText)
            {
            }

            public static DuplicationResponseHandlerObject CreateDuplicationResponseHandlerObjectForWebRequestFormationError(
                string preRequestSentErrorText) =>
                new DuplicationResponseHandlerObject(preRequestSentErrorText);

            public DuplicationResponseHandlerObject(ResponseHandlerObject responseHandlerObject, LevelEditorLevel newLevel) : base(responseHandlerObject) => NewLevel = newLevel;
        }
        
        public delegate void DuplicationResponseHandler(DuplicationResponseHandlerObject value);
        
        /// <summary>
        /// Duplicates a level on the server by share code and appends the copy without making it
        /// current; the level must be in this list and have a share code.
        /// </summary>
        public void DuplicateLevelInList([NotNull] LevelEditorLevel levelToDuplicate,
            DuplicationResponseHandler customHandler = null)
        {
            
            if (!_levelList.Contains(levelToDuplicate))
            {
                GDbg.DebugLogError(
                    $"This list cannot duplicate this level as it is not an element in this level list.");
                customHandler?.Invoke(DuplicationResponseHandlerObject.CreateDuplicationResponseHandlerObjectForWebRequestFormationError(
                    "This list cannot duplicate this level as it is not an element in this level list."));
                
                return;
            }

            if (!levelToDuplicate.HasShareCode)
            {
                GDbg.DebugLogError("Cannot duplicate the level as it does not have a share code.");
                customHandler?.Invoke(DuplicationResponseHandlerObject.CreateDuplicationResponseHandlerObjectForWebRequestFormationError(
                    "Cannot duplicate the level as it does not have a share code."));

                return;
            }
            
            ShareCodeParameter parameters = new ShareCodeParameter(levelToDuplicate.ShareCode);

            _ugcnRequestManager.CreateManagedUGCNRequest(this, UGCNetworkRequests.CreateDuplicateLevelRequest,
                parameters,
                response =>
                {
                    LevelEditorLevel newLevel = null;
                    
                    if (response.Response is WebResponse webResponse && webResponse.success)
                    {
                        if (DuplicateLevelResponse.DeserializeObject(webResponse.text,
                            out DuplicateLevelResponse duplicateResponse, true))
                        {
                            // A successful duplicate on the server still yields a null NewLevel if
                            // this list is at capacity, since no UID is available.
                            int? id = GetUniqueID();
                            if (id != null)
                            {
                                newLevel = new LevelEditorLevel(this, id.Value, new LevelAggregateDto(duplicateResponse.DuplicatedLevel));
                                Add(newLevel);
                            }
                        }
                    }
                    else
                    {
                        // This log runs only when the web request itself failed; a parse failure
                        // produces no log and leaves NewLevel null.
                        GDbg.DebugLogError($"updating level state failed.");
                    }


                    if (customHandler != null)
                    {
                        customHandler(new DuplicationResponseHandlerObject(response, newLevel));
                    }
                    else
                    {
                        ConfirmSuccessOrFailure(response);
                    }
                },
                true, true);
        }
        
        /// <summary>
        /// Clears the current level first, then orphans every level before emptying the list, so
        /// levels still referenced elsewhere can no longer make themselves current.
        /// </summary>
        public void ResetCurrentLevelAndClearList()
        {
            ResetCurrentLevel();
            foreach (LevelEditorLevel lvl in _levelList)
            {
                lvl.Orphan();
            }

            _levelList.Clear();
        }

        /// <summary>
        /// Returns true only when the level was found by UID and removed; a current level is unset
        /// first so CurrentLevel never points at a removed level.
        /// </summary>
        public bool RemoveLevel(int? uID)
        {
            LevelEditorLevel level = GetLevelFromUID(uID);
            if (level != null)
            {
                if (_levelList.Contains(level))
                {
                    if (CurrentLevel == level)
                    {
                        ResetCurrentLevel();
                    }

                    if (_levelList.Remove(level))
                    {
                        level.Orphan();
                        return true;
                    }
                }
            }

            return false;
        }

        public LevelEditorLevel GetLevelFromShareCode(string shareCode)
        {
            if (shareCode == null)
            {
                return null;
            }

            // Null share codes never match, so unsaved levels cannot be found this way.
            return _levelList.Find(level => level.ShareCode != null && level.ShareCode == shareCode);
        }

        public LevelEditorLevel GetLevelFromName(string name)
        {
            // Matches on the effective name (custom override or latest title) and returns the
            // first match only.
            return _levelList.Find(level => level.Name == name);
        }

        /// <summary>
        /// Sets current level to null
        /// </summary>
        public void ResetCurrentLevel() => SetCurrentLevel((int?)null);

        /// <summary>
        /// Delegates to the level's own parent reference, so an orphaned level logs an error and
        /// leaves CurrentLevel unchanged.
        /// </summary>
        public void SetCurrentLevel([NotNull] LevelEditorLevel level) => level.MakeCurrent();


        /// <summary>
        /// An unknown UID or null sets CurrentLevel to null rather than failing.
        /// </summary>
        public void SetCurrentLevel(int? uID) => CurrentLevel = GetLevelFromUID(uID);

        private LevelEditorLevel GetLevelFromUID(int? uID)
        {
            // int.MinValue is what an orphaned level reports as its uID, so passing it throws
            // instead of quietly finding nothing.
            if (uID != null && uID.Value == int.MinValue)
            {
                throw new Exception(
                    $"[{nameof(LevelEditorLevelList)}] UID: {int.MinValue} shouldn't be used as it will represent a not valid level.");
            }

            return uID == null ? null : _levelList.Find(x => x.uID == uID);
        }


        public IEnumerator<LevelEditorLevel> GetEnumerator() => _levelList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _levelList.GetEnumerator();


        /// <summary>
        /// This will make current level populated with a `Fresh` level. It will also save it to disk once it is given
        /// a proper name.
        /// </summary>
        /// <returns>The LevelEditor object, or null if there is already a level set</returns>
        public LevelEditorLevel PopulateCurrentLevelWithFreshLevel()
        {
            // Creates a fresh level and makes it current only when no level is current; it returns
            // null when one already is or when at capacity.
            LevelEditorLevel level = null;
            if (CurrentLevel == null)
            {
                int? id = GetUniqueID();
                if (id != null)
                {
                    level = new LevelEditorLevel(this, id.Value);
                    Add(level, true);
                }
            }
            else
            {
                GDbg.DebugLogError("Cannot create a fresh level if there is a current Level");
            }

            return level;
        }
    }

    public static class LevelEditorLevelUtility
    {
        /// <summary>
        /// Returns true only if the response succeeded, is a successful web response and its text
        /// parses; any other case logs why and returns false.
        /// </summary>
        public static bool ProcessGetLevelsResponse(ResponseHandlerObject response, out GetLevelsResponse levelsResponse)
        {
            if (response.Succeeded)
            {
                if (response.Response is WebResponse webResponse)
                {
                    if (webResponse.success)
                    {
                        string text = webResponse.text;
                        if (GetLevelsResponse.DeserializeObject(text, out levelsResponse, true))
                        {
                            return true;
                        }
                        else
                        {
                            GDbg.DebugLogError($"unable to parse as json.\n{text}");
                        }
                    }
                    else
                    {
                        GDbg.DebugLogError($"unable to fetch levels, the request failed.\n{webResponse.errorSummary}");
                    }
                }
                else
                {
                    GDbg.DebugLogError($"Not a web response.\n {response.Response}");
                }
            }

            // On failure, the out value is an empty GetLevelsResponse rather than null, so callers
            // may read it without a null check.
            levelsResponse = new GetLevelsResponse();
            return false;
        }
    }
}
