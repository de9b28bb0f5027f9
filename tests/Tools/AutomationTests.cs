using System.Reflection;
using FG.Common.Character;
using Rennelor.Automation.FG.Config;
using Rennelor.Automation.FG.Utility;
using Rewired;
using Tests.Game;
using UnityEngine;
using Xunit;

namespace Tests.Tools
{
    public class AutomationTests
    {
        [Seed(42)]
        [LastUpdated(3, "2021-05-01")]
        [EnableRecording, SaveRecording]
        public void MarkedTest() { }

        [Fact]
        public void AttributesAndProfileSettings_ReadAsTheAutomationReadsThem()
        {
            MethodInfo method = typeof(AutomationTests).GetMethod(nameof(MarkedTest));
            Assert.Equal(42, method.GetCustomAttribute<SeedAttribute>().Seed);
            var updated = method.GetCustomAttribute<LastUpdatedAttribute>();
            Assert.Equal((3, "2021-05-01"), (updated.Fixes, updated.Date));
            Assert.NotNull(method.GetCustomAttribute<EnableRecordingAttribute>());
            Assert.NotNull(method.GetCustomAttribute<SaveRecordingAttribute>());
            Assert.Null(method.GetCustomAttribute<DisableRecordingAttribute>());

            var menu = typeof(FakeClientProfileSettings).GetCustomAttribute<CreateAssetMenuAttribute>();
            Assert.Equal(FakeClientProfileSettings.FileName, menu.fileName);

            var settings = ScriptableObject.CreateInstance<FakeClientProfileSettings>();
            JsonUtility.FromJsonOverwrite("{\"Rounds\":[{\"EpisodeID\":\"ep_1\",\"ExpectedPlayers\":40}]}", settings);
            Assert.Equal("ep_1", settings.Rounds[0].EpisodeID);
            Assert.Equal(40, settings.Rounds[0].ExpectedPlayers);
        }

        // An automated player's controller is a custom controller of the input setup's kind: on Init it takes the
        // player's gameplay categories through the game's input manager (ending on the menu map), and once the round's
        // gameplay map is active what it sets moves and jumps the character.
        [Fact]
        public void AutomationControllerDrivesTheCharacterThroughTheInputManagersMaps()
        {
            MotorTests.EnsureGameState();
            var map = MotorTests.GameplayMap();
            ReInput.players.GetPlayer(0);
            ReInput.controllers.DefineCustomController(0, "Automation", (0, "Move Horizontal", ControllerElementType.Axis),
                (1, "Move Vertical", ControllerElementType.Axis), (2, "Jump", ControllerElementType.Button), (3, "Dive", ControllerElementType.Button));
            ReInput.mapping.AddCustomControllerMap(0, map);

            var input = new GameObject("input");
            input.SetActive(false);
            var inputManager = input.AddComponent<RewiredManager>();
            foreach (var prefab in new[] { "_inputManagerPrefab", "_rewiredEventSystemPrefab" })
                typeof(RewiredManager).GetField(prefab, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(inputManager, new GameObject(prefab));
            input.SetActive(true);
            var character = MotorTests.MakeCharacter(out var body);
            MotorTests.StartLocal(character);
            EngineLoop.RunFrames(40);

            var automation = new GameObject("bot").AddComponent<AutomationCharacterController>();
            automation.Init(0);
            automation.SetInputDirection(Vector3.forward);
            EngineLoop.RunFrames(20);
            Assert.True(RewiredManager.Instance.IsMapEnabled(RewiredManager.MenuControlMap));
            Assert.False(character.MovementMotorFunction.IsActive);

            RewiredManager.Instance.SetActiveMap(RewiredConsts.Category.Default);
            EngineLoop.RunFrames(20);
            Assert.True(body.velocity.z > 5f, body.velocity.ToString());

            MotorTests.Land(character);
            automation.Jump();
            EngineLoop.RunFrames(2);
            Assert.True(character.JumpMotorFunction.IsCurrentState<MotorFunctionJumpStateLiftOff>());
            // The bot lets go of all it holds (the jump for 30 frames) and goes: left driving its controller, that stayed the
            // player's last active one over the pad a next test pressed first, whose menu then took no submit.
            automation.ResetState();
            EngineLoop.RunFrames(1);
            UnityEngine.Object.DestroyImmediate(automation.gameObject);
        }
    }
}
