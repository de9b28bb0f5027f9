using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net.Http;
using Catapult.Network.Gateway;
using FG.Common;
using FG.Common.CatapultServices;
using FG.Common.Fraggle;
using FG.Common.UGCNetworking;
using MIVAREX.Utility;
using GameServices;
using LevelEditor.Runtime.ScriptableObjects;
using Newtonsoft.Json.Linq;
using Tests.UI;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    // The level editor as its scene wires it (the manager with its IO, UI, camera, game-mode and cost parts, a theme and a
    // game mode), signed in to the game-services stand-in, whose level service the environment's LevelServiceUrl names.
    public sealed class LevelEditorSaveTests : IDisposable
    {
        private readonly LevelEditorScene _scene = new LevelEditorScene();
        private readonly ServicesSession _session = new ServicesSession();
        private readonly HttpClient _http = new HttpClient();
        private readonly string _token;

        // Signs in through the gateway as the services manager does; the level service takes the session's token.
        public LevelEditorSaveTests()
        {
            _session.StartSignIn(new NoServices());
            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected));
            _token = Gateway.SessionToken;
            var environment = ScriptableObject.CreateInstance<ServicesEnvironment>();
            environment.LevelServiceUrl = $"http://{_server.Address}:{_server.Port}";
            UGCNetworkAzure.SetEnvironmentService(environment);
            UGCNetworkAzure.SetSessionToken(_token);
        }

        // The editor scene closes with the test; the level service's settings are put back.
        public void Dispose()
        {
            _scene.Dispose();
            UGCNetworkAzure.SetEnvironmentService(null);
            UGCNetworkAzure.SetSessionToken(null);
            _session.Dispose();
        }

        private GameServicesHost _server => _session.Server;

        private string Url(string path) => $"http://{_server.Address}:{_server.Port}/{path}";

        private JObject GetLevel(string shareCode)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Url("Level/" + shareCode));
            request.Headers.Add("Authorization", "Bearer " + _token);
            return (JObject)JObject.Parse(_http.SendAsync(request).Result.Content.ReadAsStringAsync().Result)["level"];
        }

        /// <summary>Names the level and saves it as the editor's save button does; the save's result.</summary>
        private static LevelEditorSavedEvent.Result Save(LevelEditorManager manager, string name)
        {
            Assert.True(manager.IO.TrySetLevelName(name));
            LevelEditorLevelSavedEvent saved = null;
            var handle = Events.Broadcaster.Instance.Register<LevelEditorLevelSavedEvent>(e => saved = e);
            Events.Broadcaster.Instance.Broadcast(new LevelEditorSaveLevelEvent(SaveLevelOrigin.Manual));
            Assert.True(RunFramesUntil(() => saved != null));
            Events.Broadcaster.Instance.Deregister(handle);
            return saved.Results;
        }

        /// <summary>Starts a publish (save, then publish, as the manager runs it); whether the level went out.</summary>
        private static bool Publish(LevelEditorManager manager, Action start)
        {
            bool failed = false;
            var handle = Events.Broadcaster.Instance.Register<LevelEditorPublishUploadFailedEvent>(_ => failed = true);
            start();
            Assert.True(RunFramesUntil(() => failed || manager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.LevelPublished)));
            Events.Broadcaster.Instance.Deregister(handle);
            return !failed;
        }

        [Fact]
        public void SavedLevel_IsWrittenAndUploadedAsDraft_LoadsBack_AndAutoSavesOnItsSchedule()
        {
            LevelEditorManager manager = _scene.Manager;
            // A placed object, moved, turned and scaled through its parameters menu (job 1's path).
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            Assert.True(manager.PlaceObjectFromLibrary(_scene.AddLibraryObject(100)));
            LevelEditorPlaceableObject block = reticle.SelectedObject;
            block.Position = new Vector3(10f, 0f, 5f);
            for (int i = 0; i < 8; i++) block.RotationHandler.Rotate(block.RotationData, LevelEditorHelper.RotationDirection.RotateRight);
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, block);
            UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>().ParameterEntries[3].NodeData.OnChangedIndex(7); // scale 2
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(manager, "Hill Run"));
            Assert.False(manager.LevelDirty());
            string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Hill Run.json"));
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel;
            JObject draft = GetLevel(level.ShareCode);
            Assert.Equal("Hill Run", (string)draft["title"]);
            // The draft carries the saved level without its thumbnail.
            JObject local = JObject.Parse(file), uploaded = JObject.Parse(_http.GetStringAsync((string)draft["level_json_url"]).Result);
            local.Remove("Button Thumbnail");
            uploaded.Remove("Button Thumbnail");
            Assert.True(JToken.DeepEquals(local, uploaded));

            // Left (the exit clears what was placed, and the editor scene goes) and opened again from the load screen, the level
            // comes in clean, with its name, and its object made anew from the asset registry as saved.
            manager.ClearObjects();
            _scene.Dispose();
            using var reopened = new LevelEditorScene(level: level, library: s => s.AddLibraryObject(100));
            manager = reopened.Manager;
            Assert.True(RunFramesUntil(() => manager.IO.LevelLoaded));
            Assert.Equal("Hill Run", manager.IO.FileName);
            var loaded = System.Linq.Enumerable.Single(LevelIO.PlaceableObjects);
            Assert.True(block == null && loaded.GetComponent<FG.Common.Loadables.Components.DisposeLoadableReferenceWhenDestroyed>() != null);
            Assert.Equal(new Vector3(10f, 0f, 5f), loaded.transform.position);
            Assert.Equal(90f, loaded.transform.eulerAngles.y, 3);
            Assert.Equal(new Vector3(2f, 2f, 2f), loaded.transform.localScale);

            // The auto-save writes only while there are unsaved changes, once its interval has passed.
            Fields.Set(new GameObject("AutoSave").AddComponent<LevelEditorAutoSave>(), "_intervalInSeconds", 1);
            string autoSaved = Path.Combine(Application.persistentDataPath, "AutoSave", "Hill Run.json");
            EngineLoop.RunFrames(90);
            Assert.False(File.Exists(autoSaved));
            manager.IO.TrySetLevelDescription("Up and over");
            Assert.True(RunFramesUntil(() => File.Exists(autoSaved)));
            Assert.Equal("THEME_VANILLA", (string)JObject.Parse(File.ReadAllText(autoSaved))["Level Theme ID"]);
        }
    
        [Fact]
        public void PublishedLevel_NeedsItsTestCompleted_GetsAShareCode_AndLoadsByCode()
        {
            LevelEditorManager manager = _scene.Manager;
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(manager, "Final Stretch"));
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel;

            // Touching the end zone while building (not in a test run) completes nothing, and an uncompleted level is refused.
            var endZone = new GameObject("End Zone");
            endZone.AddComponent<BoxCollider>().isTrigger = true;
            endZone.AddComponent<LevelEditorEndZone>();
            Collider bean = manager.GetPlayerGameObject().GetComponent<Collider>();
            Assert.True(bean.CompareTag("Player"));
            endZone.SendMessage("OnTriggerEnter", bean);
            Assert.False(manager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted));
            Assert.False(level.IsLevelCompleted());
            Assert.False(Publish(manager, () => manager.PublishLevel(false)));
            Assert.False((bool)GetLevel(level.ShareCode)["is_completed"]);

            // Reaching the end zone in a test run completes the level (the end zone's call); retried from the error popup, it
            // goes out under its share code.
            manager.CompleteCurrentLevel();
            Assert.True(Publish(manager, () => Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishErrorEvent(true))));
            string shareCode = level.ShareCode;
            Assert.Matches(@"^\d{4}-\d{4}-\d{4}$", shareCode);
            Assert.True(level.Dto.LatestVersion.IsVersionPublished);

            // Loaded by its code, as a player entering the code gets it.
            Singleton<FraggleCommonManager>.Instance.InjectFraggleLevelDataRepository(new FraggleLevelDataRepository());
            string json = null;
            Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelJSON(new LevelLookupKey(shareCode), j => json = j, e => throw e);
            Assert.True(RunFramesUntil(() => json != null));
            Assert.Equal("GAMEMODE_GAUNTLET", (string)JObject.Parse(json)["Game Mode ID"]);
        }
    
        // The publish popup, left by its back button for the settings and opened again and confirmed (the level, not yet
        // tested, is refused): each time it goes, the manager no longer answers the test run's end on its behalf.
        [Fact]
        public void PublishPopup_LeftForTheSettingsOrConfirmed_NoLongerAnswersTheTestRunsEnd()
        {
            LevelEditorManager manager = _scene.Manager;
            var handlers = (Dictionary<Type, Delegate>)typeof(Events.EventSystem).GetField("_handlersByType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Events.Broadcaster.Instance);
            int Answering() => handlers.TryGetValue(typeof(LevelEditorCancelSkipTestEvent), out Delegate d) ? d.GetInvocationList().Count(h => h.Target == manager) : 0;

            manager.ShowPublishPopUp();
            Assert.Equal(1, Answering());
            Events.Broadcaster.Instance.Broadcast(new LevelEditorCancelPublishEvent());
            Assert.Equal(0, Answering());
            manager.ShowPublishPopUp();
            Assert.False(Publish(manager, () => Events.Broadcaster.Instance.Broadcast(new LevelEditorConfirmPublishEvent(false)))); // not yet tested
            Assert.Equal(0, Answering());
            Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishErrorEvent(false)); // the error popup's back button leaves the flow
        }

        // Job: a saved level duplicated (as the level browser's duplicate does) gets its own share code, joins the list and
        // opens as the current level.
        [Fact]
        public void SavedLevel_Duplicated_JoinsTheList_AndOpensAsTheCurrentLevel()
        {
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(_scene.Manager, "Twin Peaks"));
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel;
            LevelEditorLevel.LevelEditorLevelList.DuplicationResponseHandlerObject response = null;
            LevelEditorManagerProxy.LevelEditorLevels.DuplicateLevelInList(level, r => response = r);
            Assert.True(RunFramesUntil(() => response != null));
            LevelEditorLevel copy = response.NewLevel;
            Assert.NotEqual(level.ShareCode, copy.ShareCode);
            Assert.Same(copy, LevelEditorManagerProxy.LevelEditorLevels.GetLevelFromShareCode(copy.ShareCode));
            copy.MakeCurrent();
            Assert.Same(copy, LevelEditorManagerProxy.CurrentLevel);
        }

        [Fact]
        public void SaveWhoseDraftUploadIsRefused_ReportsUploadFailed_AndLeavesTheLevelUnsaved()
        {
            LevelEditorManager manager = _scene.Manager;
            UGCNetworkAzure.SetSessionToken("ended-session");

            Assert.Equal(LevelEditorSavedEvent.Result.File_Upload_Failed, Save(manager, "Lost Draft"));
            Assert.True(manager.LevelDirty());
            Assert.Null(LevelEditorManagerProxy.CurrentLevel.ShareCode);
        }

        // The load screen as the editor's menu holds it: a container whose page (made from its prefab) has two carousels
        // of four load buttons, each with its texts, images and state objects; it fills its pages when it comes on.
        private static LevelEditorLoadScreenContainer LoadScreen()
        {
            var page = new GameObject("LoadPage");
            page.SetActive(false);
            var manager = page.AddComponent<LevelEditorLoadScreenManager>();
            foreach (string arrow in new[] { "_LeftArrow", "_RightArrow" }) Fields.Set(manager, arrow, Child(page, arrow));
            foreach (string carousel in new[] { "_topCarousel", "_bottomCarousel" })
            {
                GameObject row = Child(page, carousel);
                Fields.Set(manager, carousel, row);
                for (int i = 0; i < 4; i++)
                {
                    GameObject go = Child(row, "Load button");
                    go.AddComponent<UICustomToggle>();
                    var button = go.AddComponent<LevelEditorLoadButton>();
                    foreach (FieldInfo f in typeof(LevelEditorLoadButton).GetFields(BindingFlags.Instance | BindingFlags.Public))
                        if (f.FieldType == typeof(GameObject)) f.SetValue(button, Child(go, f.Name));
                        else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(button, Child(go, f.Name).AddComponent(f.FieldType));
                }
            }
            var screen = new GameObject("LoadScreen");
            screen.SetActive(false);
            var container = screen.AddComponent<LevelEditorLoadScreenContainer>();
            Fields.Set(container, "_loadScreenPrefab", page);
            Fields.Set(container, "pages", new List<LevelEditorLoadScreenManager>());
            container.showLocal = true;
            return container;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // Job: a level changed after its last save is auto-saved; the load screen lists the auto-save first, and opened
        // from there (as a load button opens a level) it comes back with the change.
        [Fact]
        public void LevelChangedAfterItsSave_IsAutoSaved_ListedFirstOnTheLoadScreen_AndOpensWithTheChange()
        {
            LevelEditorManager manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            Assert.True(manager.PlaceObjectFromLibrary(_scene.AddLibraryObject(100)));
            LevelEditorPlaceableObject block = reticle.SelectedObject;
            block.Position = new Vector3(10f, 0f, 5f);
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(manager, "Sky Ramp"));

            // Picked up and moved after the save: the level has unsaved changes, which the auto-save writes.
            reticle.SetSelectedObject(block, true);
            manager.ObjectChange(block, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.Deleted, global::LevelEditor.RecordType.Transformed);
            block.Position = new Vector3(30f, 0f, 5f);
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
            Assert.True(manager.LevelDirty());
            Fields.Set(new GameObject("AutoSave").AddComponent<LevelEditorAutoSave>(), "_intervalInSeconds", 1);
            Assert.True(RunFramesUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "AutoSave", "Sky Ramp.json"))));
            EngineLoop.RunFrames(3);

            var levels = (List<LevelLoader>)typeof(LevelEditorLoadScreenContainer).GetField("_levels", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var listedBefore = new List<LevelLoader>(levels);
            try
            {
                LevelEditorLoadScreenContainer loadScreen = LoadScreen();
                loadScreen.gameObject.SetActive(true);
                LevelEditorLoadButton first = null;
                Assert.True(RunFramesUntil(() => (first = loadScreen.GetComponentInChildren<LevelEditorLoadButton>()) != null && first.GetLevel() != null));
                Assert.True(first.OriginatedFromAutosave);
                Assert.Equal("Sky Ramp", Path.GetFileNameWithoutExtension(first.GetLevelName()));
                Assert.Contains(levels, l => !l.OriginatedFromAutosave && Path.GetFileNameWithoutExtension(l.Name) == "Sky Ramp");

                LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList();
                LevelEditorLevel level = LevelEditorManagerProxy.LevelEditorLevels.Add(first.GetLevel(), true);
                manager.ClearObjects();
                _scene.Dispose();
                using var reopened = new LevelEditorScene(level: level, library: s => s.AddLibraryObject(100));
                Assert.True(RunFramesUntil(() => reopened.Manager.IO.LevelLoaded));
                Assert.Equal(new Vector3(30f, 0f, 5f), System.Linq.Enumerable.Single(LevelIO.PlaceableObjects).transform.position);
            }
            finally
            {
                levels.Clear();
                levels.AddRange(listedBefore);
            }
        }

        // Job: the only level on this machine, deleted from the load screen (as its delete prompt's confirm does), leaves
        // the screen's list, so no button opens it any more.
        [Fact]
        public void OnlyLevelDeletedFromTheLoadScreen_LeavesItsList()
        {
            string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(dataPath, "One Level"));
            var levels = (List<LevelLoader>)typeof(LevelEditorLoadScreenContainer).GetField("_levels", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var listedBefore = new List<LevelLoader>(levels);
            try
            {
                Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(_scene.Manager, "Lone Peak"));
                LevelEditorLoadScreenContainer loadScreen = LoadScreen();
                loadScreen.gameObject.SetActive(true);
                LevelEditorLoadButton first = null;
                Assert.True(RunFramesUntil(() => (first = loadScreen.GetComponentInChildren<LevelEditorLoadButton>()) != null && first.GetLevel() != null));

                var page = first.GetComponentInParent<LevelEditorLoadScreenManager>();
                bool deleted = false;
                System.Collections.IEnumerator Delete()
                {
                    yield return page.DeleteLevel(first.GetLevelName());
                    deleted = true;
                }
                page.StartCoroutine(Delete());
                Assert.True(RunFramesUntil(() => deleted));
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Lone Peak.json")));
                Assert.DoesNotContain(levels, l => Path.GetFileNameWithoutExtension(l.Name) == "Lone Peak");
                Assert.Null(first.GetLevel());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
                levels.Clear();
                levels.AddRange(listedBefore);
            }
        }

        [Fact]
        public void LevelSavedOnThisMachine_OpensFromTheLevelBrowserFromItsFile_IntoTheEditorsState()
        {
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(_scene.Manager, "Low Road"));
            LevelEditorLevel level = LevelEditorManagerProxy.LevelEditorLevels.Add(LevelAggregateDto.Debug_CreateNewLocalLevel("Low Road", "Low Road.json", "", 1, "", new Dictionary<string, object>()), false);
            LevelEditorEnterEvent entered = null;
            var handle = Events.Broadcaster.Instance.Register<LevelEditorEnterEvent>(e => entered = e);
            try
            {
                new GameObject("Browser", typeof(RectTransform)).AddComponent<LevelEditor_LevelBrowserScreenViewModel>().TryOpenLevel(level);
                Assert.True(RunFramesUntil(() => entered != null));
                Assert.Same(level, LevelEditorManagerProxy.CurrentLevel);
                Assert.Equal(LevelEditorOptionsSingleton.StartModeType.LevelEditorFromLevelSelect, LevelEditorOptionsSingleton.Instance.StartMode);
                Assert.NotNull(level.levelLoader);
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        [Fact]
        public void LevelBrowsersNewLevel_EntersTheEditorsStateInCreateMode()
        {
            LevelEditorEnterEvent entered = null;
            var handle = Events.Broadcaster.Instance.Register<LevelEditorEnterEvent>(e => entered = e);
            try
            {
                new GameObject("Browser", typeof(RectTransform)).AddComponent<LevelEditor_LevelBrowserScreenViewModel>().TryCreateNewLevel();
                Assert.NotNull(entered);
                Assert.Equal(LevelEditorOptionsSingleton.StartModeType.Create, LevelEditorOptionsSingleton.Instance.StartMode);
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        // The level browser's page with a saved level highlighted: its duplicate button, held down until the copy is in
        // and a while after, copies the level once.
        [Fact]
        public void LevelBrowsersDuplicateButton_HeldDown_CopiesTheHighlightedLevelOnce()
        {
            Assert.Equal(LevelEditorSavedEvent.Result.No_Error, Save(_scene.Manager, "Twin Peaks"));
            LevelAggregateDto saved = LevelEditorManagerProxy.CurrentLevel.Dto;
            LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList(); // the browser lists the levels afresh
            var tile = new LevelBrowserTileData(saved);
            var browser = new GameObject("Browser", typeof(RectTransform)).AddComponent<LevelEditor_LevelBrowserScreenViewModel>();
            browser.SetData(new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(new[] { tile }));
            var page = new GameObject("Page", typeof(RectTransform));
            page.SetActive(false);
            var input = page.AddComponent<LevelBrowserPageGridInputHandler>();
            Fields.Set(input, "_viewModel", browser);
            page.SetActive(true);
            input.PageIndex = 0;
            input.SetPageSelectedIndex(0);
            Events.Broadcaster.Instance.Broadcast(new LevelBrowserHighlightEvent(tile));
            // The player's pad: the duplicate button on the browser's map.
            var pad = Rewired.ReInput.controllers.CreateCustomController("browser pad", null, new[] { 0 });
            var player = Rewired.ReInput.players.GetPlayer(0);
            player.controllers.AddController(pad, true);
            var map = new Rewired.ControllerMap(global::RewiredConsts.Category.LevelEditorUINavigation, 0);
            map.Add(new Rewired.ActionElementMap(global::RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavDuplicateLevel, "Duplicate", 0, Rewired.ControllerElementType.Button, Rewired.AxisRange.Full, Rewired.Pole.Positive));
            player.controllers.maps.AddMap(pad, map);
            Singleton<RewiredManager>.Instance.SetActiveMap(global::RewiredConsts.Category.LevelEditorUINavigation, 0);

            int Tiles() => browser.Pages.Sum(p => p.TilesData.Count(t => t != null));
            pad.SetButtonValueById(0, true);
            Assert.True(RunFramesUntil(() => { input.InFocusUpdate(); return Tiles() > 1; }));
            for (int i = 0; i < 60; i++)
            {
                input.InFocusUpdate();
                EngineLoop.RunFrames(1);
            }
            pad.SetButtonValueById(0, false);
            EngineLoop.RunFrames(1);
            Assert.True(RunFramesUntil(() => Singleton<UGCNRequestManager>.Instance.ActiveRequestsState == UGCNRequestManager.EActiveRequestsState.NoRequestsActive));
            Assert.Equal(2, Tiles());
            LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList();
        }
    }
}
