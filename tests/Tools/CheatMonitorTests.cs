using System.Collections.Generic;
using FallGuys.CheatMonitor;
using FG.Common;
using FG.Common.CheatMonitoring;
using Xunit;

namespace Tests.Tools
{
    public class CheatMonitorTests
    {
        // Pings every 0.25 s for 20 s; the sender's clock runs at the given rate against the server's.
        static PingRecorder Trace(float clockRate)
        {
            var recorder = new PingRecorder();
            for (float t = 0f; t <= 20f; t += 0.25f)
                recorder.PingHistory.Add(new PingRecorder.PingTimePair { timeReceived = t, timeOfSender = t * clockRate });
            return recorder;
        }

        [Fact]
        public void PingDrift_FlagsFastClock_AndScoresItAsMajorSpeedhack()
        {
            var inputs = PingTimeDriftAnalysisModule.Inputs.Recommended();
            var steady = PingTimeDriftAnalysisModule.Analyze(Trace(1f), 20f, inputs);
            Assert.True(steady.HasLineOfFit);
            Assert.False(steady.HasSuspectedSpeedhack);

            var fast = PingTimeDriftAnalysisModule.Analyze(Trace(1.1f), 20f, inputs);
            Assert.True(fast.HasSuspectedSpeedhack);
            Assert.Equal(110f, fast.SpeedhackDetectedGameSpeedPercentMin, 1);

            var player = new CheatMonitorScoreboard("player");
            player.SpeedhackAbove105.AddScore(fast.SpeedhackDetectedGameSpeedPercentMin);
            var aggregate = new CheatMonitorAggregateScoreboard();
            aggregate.AddScoreboard(player);
            aggregate.AddScoreboard(new CheatMonitorScoreboard("clean"));

            Assert.Equal(AnomalySeverity.Major, player.SpeedhackAbove105.Severity);
            string board = CheatMonitorScoreboardBase.MakeLeaderboardAsString(new List<CheatMonitorScoreboard> { player }, aggregate);
            Assert.Contains("[Major] Speedhack Above 105% (ping method)", board);
            Assert.Contains("Median: 110.0%", board);
            Assert.DoesNotContain("Long Teleport", board);
        }

        [Fact]
        public void PingDrift_TooFewSamplesGivesNoLine()
        {
            var result = PingTimeDriftAnalysisModule.Analyze(Trace(1.1f), 40f, PingTimeDriftAnalysisModule.Inputs.Recommended());
            Assert.False(result.HasLineOfFit);
            Assert.False(result.HasSuspectedSpeedhack);
        }

        [Fact]
        public void Leaderboard_IsNullWithoutHits_AndPlacementsRankTies()
        {
            var aggregate = new CheatMonitorAggregateScoreboard();
            aggregate.AddScoreboard(new CheatMonitorScoreboard("a"));
            Assert.Null(CheatMonitorScoreboardBase.MakeLeaderboardAsString(new List<CheatMonitorScoreboard> { new CheatMonitorScoreboard("a") }, aggregate));

            var category = new CheatScoreCategory(AnomalySeverity.Minor, "Test", "", "");
            foreach (float v in new[] { 5f, 5f, 5f, 1f, 3f })
                category.AddScore(v);
            Assert.Equal("Tied 1st-3rd", category.GetPlacementOfValue(5f));
            Assert.Equal("5th", category.GetPlacementOfValue(1f));
            Assert.Equal("<4th", category.GetPlacementOfValue(2f));
            Assert.Equal(5f, category.Median);
        }

        // The recorder keeps the client's reported states; a jump of 4 m in 0.1 s while claiming a run speed of
        // 5 m/s is a suspected teleport, the same run at its claimed speed is not.
        [Fact]
        public void Teleport_FlagsMovementFarBeyondTheClaimedSpeed()
        {
            var recorder = new CharacterStateRecorder();
            for (int i = 0; i <= 10; i++)
            {
                float t = i * 0.05f;
                float z = t * 5f + (i >= 8 ? 4f : 0f);
                var snapshot = new NetMotorAgentStateSnapshot(t);
                snapshot.TransformData.position = new UnityEngine.Vector3(0f, 0f, z);
                snapshot.TransformData.velocity = new UnityEngine.Vector3(0f, 0f, 5f);
                Assert.True(recorder.TryAddStateSnapshot(snapshot, t));
            }
            var inputs = TeleportAnalysisModule.Inputs.Recommended();

            var steady = TeleportAnalysisModule.Analyze(inputs, recorder, null, 0.31f);
            Assert.False(steady.HasSuspectedTeleport);
            Assert.Equal(5f, steady.EffectiveVelocity, 1);

            var jump = TeleportAnalysisModule.Analyze(inputs, recorder, null, 0.41f);
            Assert.True(jump.HasSuspectedTeleport);
            Assert.Equal(45f, jump.EffectiveVelocity, 1);
        }
    }
}
