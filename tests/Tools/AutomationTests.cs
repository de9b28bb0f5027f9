using System.Reflection;
using Rennelor.Automation.FG.Config;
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
    }
}
