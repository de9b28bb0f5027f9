/*
 * Keeps the level editor's current level in step with the editor and moves it to and from storage:
 * on Awake it fills in a missing name, description and default config, it edits those on request,
 * loads a level through its LevelLoader, and saves through a LevelSaver either to file or to
 * memory. A save requested by the broadcast save event is ignored while _saveLevelCR is set. A
 * manual save serialises the level, builds a LevelLoader from the result, captures a thumbnail,
 * uploads a draft and waits for the reply, whose outcome reaches _saveEventResult through an
 * upload-result event before a final saved event is raised. Name and description checks go to the
 * server's validate-level request. Each successful edit marks the scene dirty and broadcasts a
 * level-data-changed event, and a successful load or save clears that dirty flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using BrisaRa.UI.Core;

using FMOD.Studio;

using Newtonsoft.Json;

using UniRx;

using UnityEngine;

using Object = UnityEngine.Object;

using Events;
using MIVAREX.Utility;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using static Albenia.Framework.Helpers;
using static Albenia.Framework.ExtensionMethods.MonoBehaviorExtensions;
using Framework;
using Framework.AsyncFileIO;

using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using FG.Common.UGCNetworking;
using UGCLevelDataSchema = FG.Common.LevelEditor.Serialization.UGCLevelDataSchema;

using Localisation;

namespace FG.Common
{
    public class LevelEditorManagerIO : MonoBehaviour
    {
        /// <summary>
        /// Reset to the level's name by GenerateLevelData, to the loader's file name on load, and
        /// to the saved name after a save serialises.
        /// </summary>
        string _fileName = "Unnamed";
        /// <summary>
        /// Holds an audio event name, not a soundtrack ID; the setter below converts it when
        /// writing the level config.
        /// </summary>
        string _selectedMusic = "MUS_InGame_Fall_N_Roll";

        public string SelectedMusic
        {
            get => _selectedMusic;
            // Besides storing the event name, this writes the matching soundtrack ID into the
            // level config under "ingame_music_soundtrack", which also marks the scene dirty and
            // broadcasts a data-changed event.
            set
            {
                _selectedMusic = value;
                SetLevelConfigValue("ingame_music_soundtrack",
                                    AudioManager.Instance.GetSoundtrackIDFromEvent(value));
            }
        }

        /// <summary>
        /// Owned by this component: SetThumbnail and ClearThumbnail destroy the previous texture,
        /// so callers must not destroy the texture returned by LevelThumbnail.
        /// </summary>
        Texture2D _levelThumbnail;
        public Texture2D LevelThumbnail => _levelThumbnail;

        public string LevelName => LevelEditorManagerProxy.CurrentLevelName;
        public string FileName => _fileName;
        public string LevelDescription => LevelEditorManagerProxy.CurrentLevel?.Description;

        bool _levelLoaded;
        public bool LevelLoaded => _levelLoaded;

        /// <summary>
        /// Only ActualSave assigns this handle, and SaveLevelCoroutine clears it on every exit
        /// path, so LevelSaving is true from the start of an event-driven save until its saved
        /// event has been raised.
        /// </summary>
        Coroutine _saveLevelCR = null;
        public bool LevelSaving => _saveLevelCR != null;

        void Awake()
        {
            // Runs before Start, so the current level already has a name, description and config
            // before any save, music or upload event can arrive.
            GenerateLevelData();
        }

        EventSystem.Handle _saveGameHandler;
        EventSystem.Handle _musicChangeHandler;
        EventSystem.Handle _uploadHandler;
        /// <summary>
        /// Shared between the upload-result handler and SaveLevelCoroutine: the coroutine resets it
        /// to No_Error at its start and reads it at the end to pick the result of the saved event.
        /// </summary>
        LevelEditorSavedEvent.Result _saveEventResult;

        void Start()
        {
            // The three handles kept here are released in OnDestroy; without that the broadcaster
            // would keep calling into a destroyed component.
            _saveGameHandler = Broadcaster.Instance.Register<LevelEditorSaveLevelEvent>(OnSaveLevelEvent);
            _musicChangeHandler = Broadcaster.Instance.Register<LevelEditorMusicChangedEvent>(OnMusicChangedEvent);
            _uploadHandler = Broadcaster.Instance.Register<LevelEditorUploadResultEvent>(OnUploadResult);
        }

        void OnDestroy()
        {
            // Destroys the owned thumbnail texture so it is not left behind when this object goes
            // away.
            ClearThumbnail();

            Broadcaster.Instance.Deregister(_saveGameHandler);
            Broadcaster.Instance.Deregister(_musicChangeHandler);
            Broadcaster.Instance.Deregister(_uploadHandler);
        }

        void OnUploadResult(LevelEditorUploadResultEvent uploadEvent)
        {
            // Stores whatever the upload reported, so a failure raised during a draft upload
            // becomes the final result of the save in progress.
            _saveEventResult = uploadEvent.Results;
        }

        void OnSaveLevelEvent(LevelEditorSaveLevelEvent saveLevelEvent)
        {
            // Drops the request while a save coroutine is running, so repeated save events do not
            // start overlapping saves.
            if (Helpers.IsNull(_saveLevelCR))
            {
                ActualSave();
            }
        }

        /// <summary>
        /// Returns null when there is no platform service or no sanitiser, so callers must check
        /// the result before subscribing.
        /// </summary>
        public IObservable<SanitiserResult> DoPlatformStringSanitisation(string toSanitise)
        {
            if (Helpers.IsNull(PlatformServices.Current))
            {
                GDbg.DebugLogError("Current platform service is null - cannot continue");
                return null;
            }
                
            if (Helpers.IsNull(PlatformServices.Current.SanitiserService))
            {
                GDbg.DebugLogError("Sanitiser service service is null - cannot continue");
                return null;
            }

            TimeSpan timeout;
            // The service hands back its own timeout through the out argument; results are moved
            // onto the main thread and the sequence fails with a timeout error if the service
            // takes longer than that.
            return PlatformServices.Current.SanitiserService.SanitiseString(toSanitise, out timeout).ObserveOnMainThread().Timeout(timeout);
        }

        /// <summary>
        /// Sends the name and description to the server's validate-level request and reports a pass
        /// or fail plus an error type to the callback; the error type is Generic whenever no
        /// specific server code is mapped.
        /// </summary>
        public void DoLevelServerValidationCall(Action<bool, LevelEditorManagerUI.LevelValidationErrorType> callback, string name = null, string description = null)
        {
            DoValidateLevelCall(name, description, (updateResponse) =>
            {
                LevelEditorManagerUI.LevelValidationErrorType outErrorType;
                
                bool checkResult = ParseSanitisationResponse(updateResponse, out outErrorType);
                GDbg.DebugLog("Level sanitized check:\n" + checkResult + (checkResult ? "" : $" Error: {outErrorType}"));
                callback?.Invoke(checkResult, outErrorType);
            });
        }

        void DoValidateLevelCall(string name, string description, ResponseHandler handler)
        {
            // The language code is lowercased before sending, for example "EN" becomes "en".
            var language = LocalisationUtils.LanguageCode.ToLower();
            // An empty or null description is sent as "-", while a null or empty name is sent as
            // an empty string.
            description = string.IsNullOrEmpty(description) ? "-" : description;
            name = string.IsNullOrEmpty(name) ? "" : name;

            var validateLevelParams = new ValidateLevelParameters(name, description, language);
            Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(this, 
                                                                            UGCNetworkRequests.CreateValidateLevelRequest, 
                                                                            validateLevelParams, 
                                                                            handler, 
                                                                            true, 
                                                                            true);
        }

        /// <summary>
        /// On a passing check the save starts at once through ActualSave without checking
        /// _saveLevelCR; on a failing one a save-failed popup is shown and the returned string only
        /// describes the outcome.
        /// </summary>
        string ProcessSaveSanitisationResponse(ResponseHandlerObject response, LevelEditorSaveLevelEvent saveLevelEvent)
        {
            LevelEditorManagerUI.LevelValidationErrorType outErrorType;
            var success = ParseSanitisationResponse(response, out outErrorType);
            if (success)
            {
                ActualSave();
                return "Success";
            }
            
            // When the popup reports true, the original save event is broadcast again, which goes
            // back through OnSaveLevelEvent and so only saves if no save is already running.
            void Callback(bool isCallback)
            {
                if (isCallback)
                {
                    Broadcaster.Instance.Broadcast(saveLevelEvent);
                }
            }
            LevelEditorManager.Instance.UI.ShowGenericSaveFailedPopup(Callback, DefaultErrorStringForSaveErrorType(outErrorType));
            return $"Failure: error, unable to parse the webResponse";
        }

        /// <summary>
        /// Maps a validation error type to the text key shown by the save-failed popup; any type
        /// without its own case, including Generic, falls back to the generic subtitle key.
        /// </summary>
        public static string DefaultErrorStringForSaveErrorType(LevelEditorManagerUI.LevelValidationErrorType type)
        {
            switch (type)
            {
                case LevelEditorManagerUI.LevelValidationErrorType.DuplicateName:
                    return "wle_error_duplicatename";
                    
                case LevelEditorManagerUI.LevelValidationErrorType.ToxicName:
                    return "wle_toxic_title_error";
                    
                case LevelEditorManagerUI.LevelValidationErrorType.ToxicDescription:
                    return "wle_toxic_description_error";
                    
                case LevelEditorManagerUI.LevelValidationErrorType.Generic:
                default:
                    return "wle_generic_save_fail_popup_subtitle";
            }
        }
        
        /// <summary>
        /// Outcomes, in order: a failed request gives false with Generic; a reply that is not a
        /// WebResponse gives true; a successful WebResponse gives true; any other WebResponse gives
        /// false, with the type set from its error code only for repeated name, toxic title or
        /// toxic description, else left Generic.
        /// </summary>
        public static bool ParseSanitisationResponse(ResponseHandlerObject response, 
                                                     out LevelEditorManagerUI.LevelValidationErrorType type)
        {
            var success = true;
            type = LevelEditorManagerUI.LevelValidationErrorType.Generic;
            // If no web response, then a failure occurred
            if (response.Failed)
            {
                success = false;
                return success;
            }
            
            // Cast the response to the desired type
            if (!(response.Response is UGCNetworkAzure.WebResponse webResponse))
            {
                return success;
            }

            if (webResponse.success)
            {
                return success;
            }

            success = false;
            if (!webResponse.networkingError.HasValue)
            {
                return success;
            }

            switch (webResponse.networkingError.Value.ErrorCode)
            {
                case NetworkingError.WebResponseErrorCode.Storage_RepeatedLevelName:
                    type = LevelEditorManagerUI.LevelValidationErrorType.DuplicateName;
                    break;
                case NetworkingError.WebResponseErrorCode.LevelTitleIsToxic:
                    type = LevelEditorManagerUI.LevelValidationErrorType.ToxicName;
                    break;
                case NetworkingError.WebResponseErrorCode.LevelDescriptionIsToxic:
                    type = LevelEditorManagerUI.LevelValidationErrorType.ToxicDescription;
                    break;
            }
            return success;
        }


        /// <summary>
        /// Stamps the save time before starting the coroutine and always saves manually under the
        /// current level's name, never as an autosave or to memory.
        /// </summary>
        private void ActualSave()
        {
            LevelEditorOptionsSingleton.Instance.LevelSavedAtTimestamp = LevelEditorAnalyticsUtils.GetTimeUnix();
            _saveLevelCR = StartCoroutine(SaveLevelCoroutine(LevelEditorManagerProxy.CurrentLevel.Name, false, 
                                                             SaveLevelOrigin.Manual));
        }
        /// <summary>
        /// Unloads and then reloads the gameplay, ambience and preparation-phase music so the newly
        /// selected track is the one loaded.
        /// </summary>
        void OnMusicChangedEvent(LevelEditorMusicChangedEvent evt)
        {
            SelectedMusic = evt.MusicEvent;
            LevelEditorManager.Instance.Audio.UnloadGameplayMusicAmbienceAndPreparationPhaseMusic();
            LevelEditorManager.Instance.Audio.LoadGameplayMusicAmbienceAndPreparationPhaseMusic();
        }

        /// <summary>
        /// Creates a fresh current level if none exists, then fills in only the parts that are
        /// missing, so an already loaded level keeps its own name, description and config.
        /// </summary>
        public void GenerateLevelData()
        {
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel ?? 
                                     LevelEditorManagerProxy.LevelEditorLevels.PopulateCurrentLevelWithFreshLevel();
            if (level.Name.IsNullOrEmpty())
                level.Dto.LatestVersion.Title = LevelEditorStringIDUtils.GenerateRandomLevelName();
            if (level.Description.IsNullOrEmpty())
                level.Dto.LatestVersion.Description = "...";
            if (level.Config == null)
                level.Dto.LatestVersion.Config = GenerateDefaultConfig();

            _fileName = level.Name;
            // Music follows the theme from the editor options, so this overrides any soundtrack
            // the level had stored and marks the scene dirty through the setter.
            SelectedMusic = ThemeManager.GetMusicForTheme(LevelEditorOptionsSingleton.Instance.ThemeID);
        }
        
        /// <summary>
        /// Builds the starting config from the CMS creative editor values, keeping only rows marked
        /// as required.
        /// </summary>
        Dictionary<string, object> GenerateDefaultConfig()
        {
            CreativeEditorValuesData editorValues = ((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).CreativeEditorValues;
            var config = new Dictionary<string, object>();
            // If there are no editor values in the CMS, leave an empty default config
            if (editorValues == null)
                return config;
            
            foreach (var configRow in editorValues)
            {
                // A row with a null value ends the loop early, so rows after it are not added and
                // the config returned so far is partial.
                if (configRow.Value == null)
                {
                    GDbg.DebugLogError($"Key: {configRow.Key} has a null value");
                    return config;
                }
                
                if (!configRow.Value.IsRequired)
                    continue;

                // Reference rows take a list of allowed values: "theme" gets the level themes and
                // "soundtrack" the level soundtracks, while any other key is still added, with a
                // null value and logged errors.
                if (configRow.Value.CreativeEditorValuesType.Type == CreativeEditorValuesTypeSwitch.CreativeEditorValuesType.Reference)
                {
                    // Config contains list of possible values.
                    object value = null;
                    if (configRow.Key == "theme")
                    {
                        value = configRow.Value.CreativeEditorValuesType.LevelsThemes;
                    }
                    else if (configRow.Key == "soundtrack")
                    {
                        value = configRow.Value.CreativeEditorValuesType.LevelsSoundtracks;
                    }
                    else
                    {
                        GDbg.DebugLogError($"Adding a not supported default config value | key: {configRow.Key}");
                    }
                    
                    if (value == null)
                    {
                        GDbg.DebugLogError($"Inserting a null value for key {configRow.Key}");
                    }
                    
                    config.Add(configRow.Key, value);
                }
                // Number rows store their CMS default value as is.
                if (configRow.Value.CreativeEditorValuesType.Type == CreativeEditorValuesTypeSwitch.CreativeEditorValuesType.Number)
                {
                    // Config contains a default value
                    config.Add(configRow.Key, configRow.Value.CreativeEditorValuesType.Default);
                }
            }

            return config;
        }

        /// <summary>
        /// Unlike TrySetLevelDescription, this writes an empty string straight into the latest
        /// version, bypassing the whitespace check.
        /// </summary>
        public void ClearDescription()
        {
            LevelEditorManagerProxy.CurrentLevel.Dto.LatestVersion.Description = "";
            SetSceneDirty();
        }
        
        public bool TrySetLevelDescription(string newDescription)
        {
            // Null, empty and whitespace-only text is rejected without changing the level or
            // marking it dirty.
            if (newDescription == null || Helpers.StringOnlyWhitespace(newDescription))
            {
                return false;
            }

            if (LevelEditorManagerProxy.CurrentLevel == null)
            {
                GDbg.DebugLogError("LevelEditorManagerIO.TrySetLevelDescription: Trying to access CurrentLevel but it is null");
                return false;
            }

            LevelEditorManagerProxy.CurrentLevel.Description = newDescription;
            SetSceneDirty();
            return true;
        }

        /// <summary>
        /// The editor manager may not exist yet, so only the dirty flag depends on it; the
        /// data-changed event is broadcast either way.
        /// </summary>
        void SetSceneDirty()
        {
            if (Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                LevelEditorManager.Instance.SetCompletionCriteriaValue(
                    LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);
            }

            Broadcaster.Instance.Broadcast(new LevelEditorLevelDataChanged());
        }

        public bool TrySetLevelName(string newName)
        {
            // Only null or empty names are rejected here; the server validation call is what
            // checks for duplicates and unsuitable titles.
            if (newName.IsNullOrEmpty())
            {
                return false;
            }

            if (LevelEditorManagerProxy.CurrentLevel == null)
            {
                GDbg.DebugLogError("LevelEditorManagerIO.TrySetLevelName: Trying to access CurrentLevel but it is null");
                return false;
            }
            LevelEditorManagerProxy.CurrentLevel.Name = newName;
            SetSceneDirty();
            return true;
        }
        
        /// <summary>
        /// Writes or overwrites one config entry and marks the scene dirty; with no current level
        /// config it only logs an error and changes nothing.
        /// </summary>
        public void SetLevelConfigValue(string key, object value)
        {
            if (!LevelEditorManagerProxy.HasCurrentLevelConfig())
            {
                GDbg.DebugLogError("LevelEditorManagerIO.SetLevelConfigValue: Trying to access CurrentLevel.Config but some of them is null");
                return;
            }
            
            LevelEditorManagerProxy.CurrentLevel.Config[key] = value;
            SetSceneDirty();
        }

        /// <summary>
        /// Runs the level's loader as a nested coroutine and yields true when the level is in
        /// place, or false when the loader's last yielded value is false.
        /// </summary>
        public IEnumerator LoadLevelEditorLevel(LevelEditorLevel level)
        {
            LevelLoader levelLoader = level.levelLoader;
            LevelEditorManager lvlDesignerMgr = LevelEditorManager.Instance;

            GDbg.assert((lvlDesignerMgr != null), "Calling LoadLevel() before dependencies are available.");

            // Costs are cleared before loading and recalculated after, so figures from the
            // previous level are not counted twice.
            LevelEditorManager.Instance.CostManager.ClearAll();
            
            _fileName = levelLoader.FileName();

            var loadResult = new LevelLoader.LoadLevelResult();
            var loadView = levelLoader.Load(loadResult);
            // Running the loader as a nested coroutine lets it finish before its last yielded
            // value is read from Current below.
            yield return loadView;

            // Dump errors
            if (loadResult.Success == false)
            {
                GDbg.DebugLogError("[LevelLoader] " + loadResult.ErrorInfo);
                if (loadResult.Exception != null)
                {
                    GDbg.DebugLog(loadResult.Exception);
                }
            }

            object asObject = loadView.Current;
            if (!(asObject is bool))
            {
                // A final value that is not a bool stops this coroutine with an exception rather
                // than yielding a result.
                throw new Exception("Expected return value not a bool");
            }

            bool identifierByHash = (bool)asObject;
            // When the loader reports false, the thumbnail, loaded flag and completion criteria
            // are left untouched.
            if (identifierByHash == false)
            {
                levelLoader = null;
                yield return false;
                yield break;
            }

            // A hash mismatch only shows a HUD message; the level still finishes loading.
            if (levelLoader.HashTestResult == LevelLoader.HashResult.HashDoesntMatch)
            {
                lvlDesignerMgr.UI.DisplayHudMessage("Hash Check Failed", true, true);
            }

            SetThumbnail(LevelSaver.CaptureThumbnailAsTexture(false));
            _levelLoaded = true;

            lvlDesignerMgr.CostManager.RecalcBuildCosts();

            var placeableObjects = LevelIO.PlaceableObjects;
            foreach (var placeableObject in placeableObjects)
            {
                // Floor groups rebuild their group outline first, and then every object's outline
                // is switched off so the level opens with nothing highlighted.
                if (placeableObject.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
                {
                    placeableObject.MakeGroupOutline();
                }
                placeableObject.SetOutlined(false, Color.white, true, true);
            }
            
            lvlDesignerMgr.SetCompletionCriteriaValue(
                LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted,
                levelLoader.TestModeCompleted);

            // A freshly loaded level has no unsaved edits, so the dirty flag is cleared last.
            lvlDesignerMgr.SetCompletionCriteriaValue(
                LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, false);
            
            levelLoader = null;
            yield return true;
        }

        public void ClearThumbnail()
        {
            if (Helpers.IsNotNull(_levelThumbnail))
            {
                Destroy(_levelThumbnail);
                _levelThumbnail = null;
            }
        }

        /// <summary>
        /// Passing the current texture again returns early, since otherwise the texture about to be
        /// kept would be destroyed.
        /// </summary>
        public void SetThumbnail(Texture2D newThumbnail)
        {
            if (newThumbnail == _levelThumbnail)
            {
                return;
            }

            if (Helpers.IsNotNull(_levelThumbnail))
            {
                Destroy(_levelThumbnail);
            }
            _levelThumbnail = newThumbnail;
        }
        
        /// <summary>
        /// Saves under the current LevelName, always to file, since toMemory stays false.
        /// </summary>
        public IEnumerator SaveLevelCoroutine(bool isAutoSave, SaveLevelOrigin origin = SaveLevelOrigin.Manual)
        {
            yield return SaveLevelCoroutine(LevelName, isAutoSave, origin);
        }
        
        /// <summary>
        /// Asks for a save to memory, which the main coroutine honours because isAutoSave is false
        /// here.
        /// </summary>
        public IEnumerator SaveLevelToMemoryCoroutine(SaveLevelOrigin origin = SaveLevelOrigin.Manual)
        {
            yield return SaveLevelCoroutine(LevelName, false, origin, true);
        }

        /// <summary>
        /// Writes to memory only when toMemory is set and isAutoSave is not, so an autosave always
        /// goes through the file path. Only a non-autosave adds or updates the level entry and
        /// uploads a draft.
        /// </summary>
        public IEnumerator SaveLevelCoroutine(string levelName, bool isAutoSave, SaveLevelOrigin origin = SaveLevelOrigin.Manual, bool toMemory = false)
        {
            bool uploadFinished = false;

            // A failed check for a newer version is recorded directly as a client and server data
            // mismatch; any other injected error is reported as a failed upload.
            void HandleDraftHandlerClientInjectedError(UGCClientInjectedError injectedError)
            {
                GDbg.DebugLogError($"LevelEditorManagerIO.SaveLevelCoroutine.HandleDraftHandlerClientInjectedError() - detected {injectedError}");
                if (injectedError.CheckForNewVersionFailure)
                {
                    _saveEventResult = LevelEditorSavedEvent.Result.ClientServerDataMismatch;
                }
                else
                {
                    Broadcaster.Instance.RaiseEvent(new LevelEditorUploadResultEvent(levelName, _levelThumbnail, LevelEditorSavedEvent.Result.File_Upload_Failed));
                }
            }
            
            // Sets uploadFinished so the wait loop below ends, then raises an upload-result event
            // that OnUploadResult turns into _saveEventResult.
            void HandleDraftHandler(ResponseHandlerObject responseHandler)
            {
                uploadFinished = true;

                if (responseHandler.Succeeded)
                {
                    if (responseHandler.Response is UGCNetworkAzure.WebResponse successWebResponse && successWebResponse.success)
                    {
                        Broadcaster.Instance.RaiseEvent(new LevelEditorUploadResultEvent(levelName, _levelThumbnail, LevelEditorSavedEvent.Result.No_Error));
                        return;  // Success
                    }
                }
                else
                {
                    // Test webResponse for duplicate name only
                    if (responseHandler.Response is UGCNetworkAzure.WebResponse webResponse)
                    {
                        if(webResponse.networkingError.HasValue)
                        {
                            if (webResponse.networkingError.Value.ErrorCode == NetworkingError.WebResponseErrorCode.Storage_RepeatedLevelName)
                            {
                                Broadcaster.Instance.RaiseEvent(new LevelEditorUploadResultEvent(levelName, LevelThumbnail, LevelEditorSavedEvent.Result.Duplicate_Name_Error));
                                return;
                            }
                        }
                    }
                    else if (responseHandler.HasClientInjectedError(out var injectedError))
                    {
                        HandleDraftHandlerClientInjectedError(injectedError);
                        return;
                    }
                }

                // Every case not returned above, including a successful request whose WebResponse
                // reports no success, ends as a failed upload.
                Broadcaster.Instance.RaiseEvent(new LevelEditorUploadResultEvent(levelName, _levelThumbnail, LevelEditorSavedEvent.Result.File_Upload_Failed));
            }

            LevelEditorSavingOverlayViewModel savingOverlayScreen = 
                Singleton<UIManager>.Instance.ShowScreen<LevelEditorSavingOverlayViewModel>
            (new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Overlay
            });

            uploadFinished = false;
            var saver = InstantiateLeverSaver();
            // Cleared at the start so a result left by an earlier save or upload does not decide
            // this one.
            _saveEventResult = LevelEditorSavedEvent.Result.No_Error;

            Coroutine<UGCLevelDataSchema> saveNode;
            // The same condition picks the file or memory path again after serialising, so both
            // steps stay on the same path.
            if(!toMemory || isAutoSave)
            {
                saveNode = this.StartCoroutine<UGCLevelDataSchema>(saver.Save(isAutoSave));
            }
            else
            {
                saveNode = this.StartCoroutine<UGCLevelDataSchema>(saver.SaveToMemory());
            }
            yield return saveNode.Routine;

            // A null schema means the saver failed. The failure is reported as a serialisation
            // failure, and the overlay and the running-save flag are cleared here because the rest
            // of the coroutine is skipped.
            if (saveNode.Value == null)
            {
                // Save failed
                Broadcaster.Instance.RaiseEvent(new LevelEditorLevelSavedEvent(
                   levelName, null, isAutoSave, LevelEditorSavedEvent.Result.JSON_Serialisation_Failed, origin));
                        
                Singleton<UIManager>.Instance.HideScreen(savingOverlayScreen);
                _saveLevelCR = null;
                yield break;
            }
            
            _fileName = levelName;

            LevelLoader levelLoader = null;
            Coroutine<LevelLoader> levelLoaderNode;

            if(!toMemory || isAutoSave) // Save to file
            {
                levelLoaderNode = this.StartCoroutine<LevelLoader>(LevelLoader.CreateLevelLoaderFromFile(LevelName, LevelDescription));
                yield return levelLoaderNode.Routine;
                levelLoader = levelLoaderNode.Value;
                levelLoaderNode = null;
            }
            else // Save to memory
            {
                // Serialises the schema to JSON and builds the loader from its UTF-8 bytes, so
                // nothing is read from disk on this path.
                string hackData = UGCJsonSerializer.SerializeObject(saveNode.Value, false);
                byte[] hackBytes = Encoding.UTF8.GetBytes(hackData);
                levelLoader = new LevelLoader(hackBytes, LevelName, LevelDescription);
                hackData = null;
                hackBytes = null;
            }

            if (levelLoader != null)
            {
                // The thumbnail is only captured once a loader exists; a missing capture makes the
                // save report Thumbnail_Save_Failed.
                var thumbnailTexture = LevelSaver.CaptureThumbnailAsTexture(false);
                if (Helpers.IsNotNull(thumbnailTexture))
                {
                    SetThumbnail(thumbnailTexture);

                    var levelEditorLevels = LevelEditorManagerProxy.LevelEditorLevels;
                    LevelEditorLevel currentLevel = levelEditorLevels.CurrentLevel;

                    if (!isAutoSave)
                    {
                        if (currentLevel == null)
                        {
                            // With no current level, the loader is added as a new level; if that
                            // returns null the save is marked as a failed upload and no draft is
                            // sent.
                            currentLevel = levelEditorLevels.Add(levelLoader, true);
                            if (currentLevel == null)
                            {
                                _saveEventResult = LevelEditorSavedEvent.Result.File_Upload_Failed;
                            }
                        }
                        else
                        {
                            currentLevel.UpdateLevelLoader_TEMP(levelLoader);
                        }

                        if (currentLevel != null)
                        {
                            currentLevel.UploadDraft(new ResponseHandler(HandleDraftHandler));
                            // Polls once per frame until HandleDraftHandler runs, so the saved
                            // event below waits for the server reply.
                            while(uploadFinished == false)
                            {
                                yield return null;
                            }
                        }
                    }

                    currentLevel = null;  // Make sure you cant accidentally update this later
                }
                else
                {
                    _saveEventResult = LevelEditorSavedEvent.Result.Thumbnail_Save_Failed;
                }
            }
                
            // Only a clean result clears the dirty flag and passes the thumbnail with the saved
            // event; any failure sends a null thumbnail and the stored result.
            if (_saveEventResult == LevelEditorSavedEvent.Result.No_Error)
            {
                LevelEditorManager.Instance.SetCompletionCriteriaValue(
                    LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, false);
                    
                Broadcaster.Instance.RaiseEvent(new LevelEditorLevelSavedEvent(
                    levelName, LevelThumbnail, isAutoSave, LevelEditorSavedEvent.Result.No_Error, origin));
            }
            else
            {
                Broadcaster.Instance.RaiseEvent(new LevelEditorLevelSavedEvent(
                    levelName, null, isAutoSave, _saveEventResult, origin));
            }
            
            // The overlay is hidden and the running-save handle cleared whether the save worked or
            // not, so LevelSaving goes back to false.
            Singleton<UIManager>.Instance.HideScreen(savingOverlayScreen);
            _saveLevelCR = null;
            yield break;
            
        }

        LevelSaver InstantiateLeverSaver()
        {
            LevelEditorManager lvlDesignerMgr = LevelEditorManager.Instance;
            GDbg.assert((Helpers.IsNotNull(lvlDesignerMgr)), "Calling InstantiateLeverSaver() before dependencies are available.");

            // A null description is replaced with an empty one in the level's latest version
            // before the saver reads LevelDescription.
            if (LevelDescription == null)
            {
                LevelEditorManagerProxy.CurrentLevel.Dto.LatestVersion.Description = "";
            }
                
            // The saver takes the test-mode and published flags from the editor's completion
            // criteria, the active theme and the selected music event name.
            var saver = new LevelSaver(LevelName, LevelDescription)
            {
                TestModeCompleted = lvlDesignerMgr.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted),
                Published = lvlDesignerMgr.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.LevelPublished),
                Theme = ThemeManager.CurrentThemeData.ID,
                SelectedMusic = _selectedMusic,
                LevelDescription = LevelDescription
            };
            return saver;
        }

        /// <summary>
        /// Yields the serialised level as a JSON string, not raw bytes, as its final value; on
        /// failure it yields an empty string instead.
        /// </summary>
        public IEnumerator GetSaveLevelBytes(bool isAutoSave)
        {
            LevelSaver saver = InstantiateLeverSaver();
            Coroutine<UGCLevelDataSchema> saveNode = this.StartCoroutine<UGCLevelDataSchema>(saver.Save(isAutoSave));
            yield return saveNode.Routine;

            UGCLevelDataSchema levelDataSchema = saveNode.Value;
            if (levelDataSchema != null)
            {
                string output = UGCJsonSerializer.SerializeObject(levelDataSchema, false);

                yield return output;
            }
            else
            {
                // A failed autosave is only logged, while a failed manual save also raises a saved
                // event reporting JSON_Serialisation_Failed.
                if (isAutoSave)
                {
                    GDbg.DebugLogError("LevelEditorManagerIO.GetSaveLevelBytes() - encountered error during saver.Save(isAutoSave:true)");
                }
                else
                {
                    Broadcaster.Instance.RaiseEvent(new LevelEditorLevelSavedEvent(saver.Name, null, false,
                        LevelEditorSavedEvent.Result.JSON_Serialisation_Failed, SaveLevelOrigin.Manual));
                }

                // return empty data in that case
                yield return string.Empty;
            }
        }

        /// <summary>
        /// Yields the text of the level's JSON file from the save-data levels folder, or null when
        /// the file is missing or a step fails.
        /// </summary>
        public IEnumerator Debug_ReadLevelFromFile()
        {
            string contents = null;

            // The same wait object is yielded on every poll of the file operations below.
            var yieldImmediate = Helpers.SafeWaitForEndOfFrame();

            // The file name comes from Path.ChangeExtension, which replaces everything after the
            // last dot: "MyLevel" becomes "MyLevel.json", while "My.Level" becomes "My.json".
            IFileEnumerateAsync enumerateFileOp = FileEnumerateAsync.Create(
                MountPoint.SaveData, 
                LevelEditorManagerProxy.levelsFolder, 
                Path.ChangeExtension(LevelName, ".json"), 
                false);
            while(enumerateFileOp.Finished == false)
            {
                yield return yieldImmediate;
            }

            if (enumerateFileOp.Success == true)
            {
                // The file is only read when the enumeration succeeded and found at least one
                // matching entry.
                if (enumerateFileOp.Entries.Length > 0)
                {
                    IFileReadAsync readFileOp = FileReadAsync.Create(
                        MountPoint.SaveData, 
                        LevelEditorManagerProxy.levelsFolder, 
                        Path.ChangeExtension(LevelName, ".json"));
                    while (readFileOp.Finished == false)
                    {
                        yield return yieldImmediate;
                    }

                    if(readFileOp.Success == true)
                    {
                        contents = Encoding.UTF8.GetString(readFileOp.Data);
                    }
                }
            }

            yield return contents;
        }

    }
}
