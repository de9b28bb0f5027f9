using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BrisaRa;
using Framework.AsyncFileIO;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    // Loading a saved level reads its file through the editor's async file helper: the file's text,
    // or empty when no such level was saved.
    public class LevelEditorTests
    {
        [Fact]
        public void ReadFile_GivesASavedLevelsText_AndEmptyForOneNeverSaved()
        {
            string dir = Path.Combine(Application.persistentDataPath, "editor-levels");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "level.json"), "{\"objects\":[1,2]}");

            var saved = AsyncFileHelper.ReadFile(MountPoint.SaveData, "editor-levels", "level.json");
            var never = AsyncFileHelper.ReadFile(MountPoint.SaveData, "editor-levels", "none.json");
            Assert.True(ServicesSession.RunFramesUntil(() => saved.Value != null && never.Value != null));

            Assert.Equal("{\"objects\":[1,2]}", saved.Value);
            Assert.Equal(string.Empty, never.Value);
        }

        // A level file on this machine that holds no readable level loads as no level: no name, path or budget, as for a
        // level never saved.
        [Fact]
        public void LevelFileThatIsNotALevel_LoadsAsNoLevel()
        {
            string file = Path.Combine(Application.persistentDataPath, "Torn Page.json");
            File.WriteAllText(file, "{\"Level Theme ID\": ");
            try
            {
                LevelLoader loader = null;
                IEnumerator Load()
                {
                    IEnumerator create = LevelLoader.CreateLevelLoaderFromFile("Torn Page.json");
                    yield return create;
                    loader = (LevelLoader)create.Current;
                }
                CoroutineRunner.Instance.StartCoroutine(Load());
                Assert.True(ServicesSession.RunFramesUntil(() => loader != null));

                Assert.False(loader.IsValid);
                Assert.Equal("", loader.FileName());
                Assert.Equal("", loader.FullPath());
                Assert.Equal(-1, loader.GetBudget());
            }
            finally
            {
                File.Delete(file);
            }
        }

        // Two level records that differ only in their number of winners are not the same record.
        [Fact]
        public void LevelRecordsDifferingOnlyInTheirWinners_AreNotEqual()
        {
            var one = new FG.Common.LevelEditor.Serialization.UGCLevelDataSchema { NumberOfWinners = 1 };
            var three = new FG.Common.LevelEditor.Serialization.UGCLevelDataSchema { NumberOfWinners = 3 };

            Assert.NotEqual(one, three);
        }

        // Loading a level sets its slime speed by the saved value, which has no label: the option with that speed
        // is the one chosen.
        [Fact]
        public void SlimeSpeedSetByItsValue_ChoosesTheOptionWithThatSpeed()
        {
            var options = LevelEditorOptionsSingleton.Instance;
            var before = options.SlimeSpeedOptions;
            try
            {
                options.SlimeSpeedOptions = new[]
                {
                    new LevelEditorOptionsSingleton.SlimeSpeed { Label = "Slow", SpeedValue = 1f },
                    new LevelEditorOptionsSingleton.SlimeSpeed { Label = "Fast", SpeedValue = 2f },
                };
                options.CurrentSlimeSpeedValue = 2f;

                Assert.Equal(2f, options.CurrentSlimeSpeedValue);
            }
            finally
            {
                options.slimeSpeedOptionsNew.ResetValue();
                options.SlimeSpeedOptions = before;
            }
        }

        // A diamond pattern of no items ends, on a single place (as a hexagon pattern of none gives).
        [Fact]
        public void DiamondPatternOfNoItems_Ends()
        {
            var diamond = ScriptableObject.CreateInstance<LevelEditorCompoundDiamondPattern>();
            try
            {
                var positions = Task.Run(() => diamond.CalculateLocalPositions(0));

                Assert.True(positions.Wait(TimeSpan.FromSeconds(10)));
                Assert.Single(positions.Result);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(diamond);
            }
        }

        // A conveyor's responder drives the belts under it: the speed it is given is the belts' speed.
        [Fact]
        public void ConveyorResponder_GivesTheBeltsUnderItTheSpeedSet()
        {
            MotorTests.EnsureGameState();
            var conveyor = new GameObject("Conveyor");
            conveyor.SetActive(false);
            var responder = conveyor.AddComponent<LevelEditorConveyorResponder>();
            var surface = new GameObject("Belt", typeof(MeshRenderer));
            surface.transform.SetParent(conveyor.transform);
            var belt = surface.AddComponent<Levels.Obstacles.LevelEditorCommonConveyorBelt>();
            Tests.UI.Fields.Set(belt, "_conveyorRenderers", new List<MeshRenderer> { surface.GetComponent<MeshRenderer>() });
            try
            {
                conveyor.SetActive(true);
                EngineLoop.RunFrames(1);
                responder.SetRotationSpeed(3f);

                Assert.Equal(3f, belt.GetConveyorSpeed());
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(conveyor);
            }
        }

        // In the editor's test run the fixed-step clock (that moving obstacles, buttons and tiles follow) advances by a
        // step at each fixed update.
        [Fact]
        public void EditorsFixedTimeAdvancesAStepAtEachFixedUpdate()
        {
            var view = new LevelEditorClientGameStateView { InLevelEditor = true };
            view.CacheSimulationFixedTime();
            view.CacheSimulationFixedTime();

            Assert.Equal(2f * Time.fixedDeltaTime, view.SimulationFixedTime, 5);
            Assert.Equal(Time.fixedDeltaTime, view.SimulationFixedDeltaTime);
        }

        // The editor's debug panel fades its labels a little each frame.
        [Fact]
        public void DebugPanel_FadesItsLabelsEachFrame()
        {
            var panel = new GameObject("Debug").AddComponent<LevelEditorDebugPanel>();
            var label = new GameObject("Label").AddComponent<TMPro.TextMeshProUGUI>();
            label.transform.SetParent(panel.transform);
            try
            {
                EngineLoop.RunFrames(3);
                Assert.True(label.color.a < 1f);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(panel.gameObject);
            }
        }

        // A moving platform whose end point is its start (none painted yet), with no delays, moves in no time: in the test
        // run (the editor's state view, playing) it stays where it is, step after step.
        [Fact]
        public void MovingPlatformWithNoPathOrDelays_StaysPutInTheTestRun()
        {
            var view = new LevelEditorClientGameStateView { InLevelEditor = true };
            view.CacheIsGamePlaying();
            view.CacheSimulationFixedTime();
            var go = new GameObject("Moving platform", typeof(Rigidbody));
            try
            {
                go.transform.position = new Vector3(4f, 0f, 2f);
                var platform = go.AddComponent<Levels.Obstacles.LevelEditorCommonMovingPlatform>();
                Tests.UI.Fields.Set(platform, "_cachedGameStateView", view);
                platform.StartActiveObject(true);
                EngineLoop.RunFrames(5);

                Assert.Equal(new Vector3(4f, 0f, 2f), go.transform.position);
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                EngineLoop.RunFrames(1);
            }
        }
    }
}
