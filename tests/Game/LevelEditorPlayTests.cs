using System;
using System.Reflection;
using BrisaRa.Fraggle.Permissions;
using Catapult.Network.Gateway;
using FG.Common;
using Tests.UI;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    // A test run of a level in the editor: the editor scene with the scene parts a run uses and its player character,
    // signed in to the game-services stand-in (the account's restrictions come with its login).
    public sealed class LevelEditorPlayTests : IDisposable
    {
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly ServicesSession _session = new ServicesSession();
        private readonly object[] _statics = Array.ConvertAll(s_Statics, f => f.GetValue(null)); // before the scene makes its managers
        private readonly LevelEditorScene _scene = new LevelEditorScene();
        private StartPad _pad;
        private static readonly FieldInfo[] s_Statics =
        {
            typeof(CabinModeStatusHelper).GetField("_hasValueBeenRead", Static), typeof(CabinModeStatusHelper).GetField("_isUserCabined", Static),
            typeof(UGCPlatformPermissionsHandler).GetField("_platformPermissionHandler", Static), typeof(UGCPlatformPermissionsHandler).GetField("<HasPermission>k__BackingField", Static),
            typeof(FG.Common.Audio.AudioMixing).GetField("_instance", Static), typeof(LevelEditorRandomManager).GetField("_instance", Static),
        };
        private readonly ScriptableObjects.PlaceableObjectData _startGantry = ThemeManager.CurrentStartGantry, _finishGantry = ThemeManager.CurrentFinishGantry;

        // Signs in through the gateway as the services manager does; the level service (where a publish goes) takes the
        // session's token.
        public LevelEditorPlayTests()
        {
            _session.StartSignIn(new NoServices());
            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected));
            var environment = ScriptableObject.CreateInstance<FG.Common.CatapultServices.ServicesEnvironment>();
            environment.LevelServiceUrl = $"http://{_session.Server.Address}:{_session.Server.Port}";
            FG.Common.UGCNetworking.UGCNetworkAzure.SetEnvironmentService(environment);
            FG.Common.UGCNetworking.UGCNetworkAzure.SetSessionToken(Gateway.SessionToken);
        }

        public void Dispose()
        {
            _pad?.Dispose();
            _scene.Dispose();
            FG.Common.UGCNetworking.UGCNetworkAzure.SetEnvironmentService(null);
            FG.Common.UGCNetworking.UGCNetworkAzure.SetSessionToken(null);
            _session.Dispose();
            for (int i = 0; i < s_Statics.Length; i++) s_Statics[i].SetValue(null, _statics[i]);
            ThemeManager.CurrentStartGantry = _startGantry;
            ThemeManager.CurrentFinishGantry = _finishGantry;
        }

        // The theme's start and finish gantries (the start's checkpoint zone is the spawn, the finish holds the end zone),
        // as the theme's loading sets them.
        private void PrepareRun(out LevelEditorPlaceableObject start, out LevelEditorPlaceableObject finish)
        {
            _scene.Manager.StartCoroutine(ThemeManager.LoadPreSceneAssets(true));
            Assert.True(EngineLoop.RunUntil(() => ThemeManager.CurrentFinishGantry != null, 60));
            start = ThemeManager.CurrentStartGantry.DefaultVariant.Prefab.GetComponent<LevelEditorPlaceableObject>();
            finish = ThemeManager.CurrentFinishGantry.DefaultVariant.Prefab.GetComponent<LevelEditorPlaceableObject>();
        }

        private static void Place(LevelEditorManager manager, LevelEditorPlaceableObject placeable, Vector3 position)
        {
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            reticle.SelectedObject.Position = position;
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
        }

        // The options menu's publish button, with the platform's content permission as the start program hands it on and
        // the main menu checks it.
        private static void PressPublish(LevelEditorManager manager)
        {
            UGCPlatformPermissionsHandler.SetHandler(new DefaultUGCPermission());
            UGCPlatformPermissionsHandler.CheckPermissionAsync();
            manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>().OpenOptionsMenu();
            EngineLoop.RunFrames(1);
            var options = UnityEngine.Object.FindObjectOfType<LevelEditorOptionsViewModel>();
            Assert.True(options.IsViewOnTop);
            options.StartPublish();
        }

        // Job 4: a level is tested by playing it from its start to its end zone; the run is what marks it completed, the
        // flag publishing reads. The quit prompt's cancel (or the pad's back) goes on with a run, its confirm leaves it, and a run begun again
        // counts down again. After the run's banner the publish popup asks; its confirm button publishes the level, and
        // the share code's confirm button goes back to the settings.
        [Fact]
        public void TestRun_FromTheStartToTheEndZone_CompletesTheLevel_AndThePopupAfterItPublishesIt()
        {
            LevelEditorManager manager = _scene.Manager;
            PrepareRun(out LevelEditorPlaceableObject start, out LevelEditorPlaceableObject finish);
            Place(manager, start, new Vector3(0f, 0f, -30f));
            Place(manager, finish, new Vector3(0f, 0f, 60f));
            Assert.True(manager.HasStartAndEndPlatforms());
            Assert.True(manager.IO.TrySetLevelName("Long Run")); // as the player names it (the content has no default names)
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel;

            _pad = new StartPad();
            manager.UI.DisableWelcomeScreen();
            PressPublish(manager);
            Assert.Equal("LevelEditorStateTest", manager.CurrentState.GetType().Name);
            Assert.False(level.IsLevelCompleted());

            // The character spawns on the start gantry; the countdown holds it (the pad's quit prompt button does nothing),
            // then hands it the pad's stick. It reaches the end zone, whose trigger the physics step reports with the
            // colliders it then holds.
            GameObject player = manager.GetPlayerGameObject();
            Assert.True(player.activeInHierarchy);
            var input = player.GetComponent<FallGuysCharacterControllerInput>();
            Assert.True(manager.CountdownTimerActive);
            _pad.Joystick.SetValue(Start.Pad.OptionsButton, 1f);
            EngineLoop.RunFrames(2);
            _pad.Joystick.SetValue(Start.Pad.OptionsButton, 0f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<LevelEditorExitPopupViewModel>());
            Assert.False(input.AcceptInput);
            Assert.True(RunFramesUntil(() => !manager.CountdownTimerActive && !manager.IsGameCountingDown()));
            Assert.True(input.AcceptInput);
            _pad.Joystick.SetValue(Start.Pad.VerticalAxis, 1f);
            EngineLoop.RunFrames(1);
            Assert.NotEqual(Vector3.zero, player.GetComponent<FallGuysCharacterController>().MotorAgent.GetTask<FG.Common.Character.MotorSystem.MotorTaskMove>().DesiredMove);
            _pad.Joystick.SetValue(Start.Pad.VerticalAxis, 0f);
            Assert.Equal(-30f, player.transform.position.z, 3);

            // The options button opens the quit prompt, which stops the slime; the stick reaches its cancel button, whose
            // press goes on with the run. Its confirm button leaves the run for the settings with no test overlay left, and
            // the next run (their publish button) counts down again. The boot's event system submits the selected button.
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(Rewired.Integration.UnityUI.RewiredStandaloneInputModule));
            _pad.Press(Start.Pad.OptionsButton);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LevelEditorExitPopupViewModel>());
            Assert.False(manager.GameMode.SlimeMovement);
            _pad.Press(Start.Pad.HorizontalAxis);
            _pad.Press(Start.Pad.SubmitButton);
            Assert.True(RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<LevelEditorExitPopupViewModel>() == null));
            Assert.Equal("LevelEditorStateTest", manager.CurrentState.GetType().Name);
            Assert.True(input.AcceptInput);
            Assert.True(manager.GameMode.SlimeMovement);
            // The pad's back presses its cancel button too.
            _pad.Press(Start.Pad.OptionsButton);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LevelEditorExitPopupViewModel>());
            _pad.Press(Start.Pad.BackButton);
            Assert.True(RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<LevelEditorExitPopupViewModel>() == null));
            Assert.Equal("LevelEditorStateTest", manager.CurrentState.GetType().Name);
            Assert.True(manager.GameMode.SlimeMovement);
            _pad.Press(Start.Pad.OptionsButton);
            _pad.Press(Start.Pad.SubmitButton);
            Assert.True(RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<LevelEditorTestOverlayViewModel>() == null));
            Assert.Equal("LevelEditorStateMenus", manager.CurrentState.GetType().Name);
            Assert.True(RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<LevelEditorOptionsViewModel>().IsViewOnTop)); // once saved
            _pad.Joystick.SetValue(Start.Pad.VerticalAxis, -1f); // down the options menu to its publish button
            EngineLoop.RunFrames(2);
            _pad.Joystick.SetValue(Start.Pad.VerticalAxis, 0f);
            _pad.Press(Start.Pad.SubmitButton);
            Assert.Equal("LevelEditorStateTest", manager.CurrentState.GetType().Name);
            input = (player = manager.GetPlayerGameObject()).GetComponent<FallGuysCharacterControllerInput>(); // the run's character
            Assert.True(manager.CountdownTimerActive);
            Assert.False(input.AcceptInput);
            Assert.True(RunFramesUntil(() => !manager.CountdownTimerActive));
            Assert.True(input.AcceptInput);
            Collider endZone = UnityEngine.Object.FindObjectOfType<LevelEditorEndZone>().GetComponent<Collider>();
            player.transform.position = endZone.bounds.center;
            var inside = new Collider[64];
            for (int i = Physics.OverlapBoxNonAlloc(endZone.bounds.center, endZone.bounds.extents, inside) - 1; i >= 0; i--)
                if (inside[i] != endZone) endZone.SendMessage("OnTriggerEnter", inside[i], SendMessageOptions.DontRequireReceiver);

            Assert.True(level.IsLevelCompleted());
            Assert.True(manager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted));

            LevelEditorPublishPopupViewModel popup = null;
            Assert.True(RunFramesUntil(() => (popup = UnityEngine.Object.FindObjectOfType<LevelEditorPublishPopupViewModel>()) != null && popup.IsViewOnTop));
            popup.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(RunFramesUntil(() => manager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.LevelPublished)));
            Assert.True(level.Dto.LatestVersion.IsVersionPublished);
            var published = UnityEngine.Object.FindObjectOfType<LevelEditorPublishSuccessViewModel>();
            Assert.Equal(string.Join(' ', level.ShareCode.ToCharArray()), published.LevelCode);
            published.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("LevelEditorStateMenus", manager.CurrentState.GetType().Name);
        }

        // Without a finish the level does not meet its criteria: publishing does not start the run.
        [Fact]
        public void LevelWithoutAFinish_DoesNotStartTheTestRun()
        {
            LevelEditorManager manager = _scene.Manager;
            PrepareRun(out LevelEditorPlaceableObject start, out _);
            Place(manager, start, new Vector3(0f, 0f, -30f));
            PressPublish(manager);
            Assert.Equal("LevelEditorStateMenus", manager.CurrentState.GetType().Name);
            Assert.False(manager.GetPlayerGameObject().activeInHierarchy);
        }
    }
}
