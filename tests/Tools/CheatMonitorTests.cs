/*
 * Tests the cheat monitor's analysis modules on synthetic traces. Trace builds ping histories and
 * Run builds motor snapshots, and each module analyzes them with its Recommended inputs. The ping
 * result is scored into a player's scoreboard, combined with an empty board in an aggregate, and
 * turned into leaderboard text. The last tests check how CheatScoreCategory reports placements and
 * its median.
 */
using System.Collections.Generic;
using FallGuys.CheatMonitor;
using FG.Common;
using FG.Common.CheatMonitoring;
using Levels.Obstacles;
using UnityEngine;
using Xunit;

namespace Tests.Tools
{
    public class CheatMonitorTests
    {
        // Pings every 0.25 s for 20 s; the sender's clock runs at the given rate against the server's.
        static PingRecorder Trace(float clockRate)
        {
            var recorder = new PingRecorder();
            // Since 0.25 is exact in binary, t lands on 20 exactly, giving 81 pings.
            for (float t = 0f; t <= 20f; t += 0.25f)
                recorder.PingHistory.Add(new PingRecorder.PingTimePair { timeReceived = t, timeOfSender = t * clockRate });
            return recorder;
        }

        [Fact]
        public void PingDrift_FlagsFastClock_AndScoresItAsMajorSpeedhack()
        {
            var inputs = PingTimeDriftAnalysisModule.Inputs.Recommended();
            // 20 is the length of the analysis window, matching the trace.
            var steady = PingTimeDriftAnalysisModule.Analyze(Trace(1f), 20f, inputs);
            Assert.True(steady.HasLineOfFit);
            Assert.False(steady.HasSuspectedSpeedhack);

            var fast = PingTimeDriftAnalysisModule.Analyze(Trace(1.1f), 20f, inputs);
            Assert.True(fast.HasSuspectedSpeedhack);
            // A sender clock running at 1.1 times the server's gives a minimum estimate of 110%
            // within one decimal.
            Assert.Equal(110f, fast.SpeedhackDetectedGameSpeedPercentMin, 1);

            var player = new CheatMonitorScoreboard("player");
            // The player's 110% goes into the category for speeds above 105%.
            player.SpeedhackAbove105.AddScore(fast.SpeedhackDetectedGameSpeedPercentMin);
            var aggregate = new CheatMonitorAggregateScoreboard();
            aggregate.AddScoreboard(player);
            // A board with no scores is added to the aggregate alongside the player's.
            aggregate.AddScoreboard(new CheatMonitorScoreboard("clean"));

            Assert.Equal(AnomalySeverity.Major, player.SpeedhackAbove105.Severity);
            // Only categories with scores appear, so the unscored Long Teleport category is
            // absent.
            string board = CheatMonitorScoreboardBase.MakeLeaderboardAsString(new List<CheatMonitorScoreboard> { player }, aggregate);
            Assert.Contains("[Major] Speedhack Above 105% (ping method)", board);
            Assert.Contains("Median: 110.0%", board);
            Assert.DoesNotContain("Long Teleport", board);
        }

        // Snapshots as the recorder is fed them (snapshot timestamp = local time), moving along x at the given speed.
        static CharacterStateRecorder Run(float speed, float claimedSpeed, float step, float duration, float jumpAtEnd = 0f)
        {
            var recorder = new CharacterStateRecorder();
            // A step of 0.125 is exact in binary, so t reaches duration exactly. With a duration
            // of 1 that gives 9 snapshots.
            for (float t = 0f; t <= duration; t += step)
            {
                var snapshot = new NetMotorAgentStateSnapshot(t);
                // jumpAtEnd is added only on the last snapshot, where t equals duration.
                snapshot.TransformData.position = new Vector3(speed * t + (t >= duration ? jumpAtEnd : 0f), 0f, 0f);
                snapshot.TransformData.velocity = new Vector3(claimedSpeed, 0f, 0f);
                // The receipt time equals the snapshot time, and every snapshot must be accepted.
                Assert.True(recorder.TryAddStateSnapshot(snapshot, t));
            }
            return recorder;
        }

        [Fact]
        public void Teleport_FlagsAJumpFarBeyondTheClaimedSpeed_AndNotAnOrdinaryRun()
        {
            var inputs = TeleportAnalysisModule.Inputs.Recommended();
            // 0.125 s apart: a 10 m jump at a claimed 5 m/s is 85 m/s effective.
            var jump = TeleportAnalysisModule.Analyze(inputs, Run(5f, 5f, 0.125f, 1f, 10f), null, 1f);
            Assert.True(jump.HasSuspectedTeleport);
            // The last step goes from 4.375 (at t 0.875) to 5 + 10 = 15, which is 10.625 m.
            Assert.Equal(10.625f, jump.DistanceTravelled, 3);
            Assert.Equal(85f, jump.EffectiveVelocity, 2);
            Assert.False(jump.WasInObstacleRegion);

            var run = TeleportAnalysisModule.Analyze(inputs, Run(5f, 5f, 0.125f, 1f), null, 1f);
            Assert.False(run.HasSuspectedTeleport);
            // 0.625 m per 0.125 s gives 5 m/s.
            Assert.Equal(5f, run.EffectiveVelocity, 2);
        }

        [Fact]
        public void SteadyRun_FlagsRunningOverMaxSpeed_UnlessAConveyorUnderfootAllowsIt()
        {
            var inputs = SteadyRunSpeedAnalysisModule.Inputs.Recommended();
            var data = ScriptableObject.CreateInstance<CharacterControllerData>();
            data.normalMaxSpeed = 9.5f;

            // 12 m/s over a 9.5 m/s max speed is flagged.
            var fast = SteadyRunSpeedAnalysisModule.Analyze(inputs, Run(12f, 12f, 0.125f, 2f), null, data, 2f);
            Assert.Equal(SteadyRunSpeedAnalysisModule.ResultConclusion.Success, fast.Conclusion);
            Assert.True(fast.IsSuspectedTooFast);
            Assert.Equal(12f, fast.MinDetectedSpeed, 2);

            // 9 m/s is under 9.5, so it passes even though the analysis succeeds.
            var normal = SteadyRunSpeedAnalysisModule.Analyze(inputs, Run(9f, 9f, 0.125f, 2f), null, data, 2f);
            Assert.Equal(SteadyRunSpeedAnalysisModule.ResultConclusion.Success, normal.Conclusion);
            Assert.False(normal.IsSuspectedTooFast);

            // A 5 m/s belt covering the run: the monitor finds it in the scene and adds its speed to the limit.
            var belt = new GameObject("belt");
            belt.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
            belt.AddComponent<COMMON_ConveyorBelt>().SetSpeed(5f);
            try
            {
                var monitor = new ObstacleMonitor();
                monitor.Initialize();
                Assert.Equal(5f, monitor.GetAggregateModifiersAffectingPlayer(Vector3.zero).HorizontalSpeed);
                var onBelt = SteadyRunSpeedAnalysisModule.Analyze(inputs, Run(12f, 12f, 0.125f, 2f), monitor, data, 2f);
                // 9.5 + 5 from the belt gives 14.5, so 12 m/s is no longer too fast.
                Assert.Equal(14.5f, onBelt.EffectiveMaxSpeedThreshold);
                Assert.False(onBelt.IsSuspectedTooFast);

                // A jump made while standing on the belt is still flagged, and noted as in an obstacle region.
                var jump = TeleportAnalysisModule.Analyze(TeleportAnalysisModule.Inputs.Recommended(), Run(5f, 5f, 0.125f, 1f, 10f), monitor, 1f);
                Assert.True(jump.HasSuspectedTeleport);
                Assert.True(jump.WasInObstacleRegion);
            }
            finally
            {
                // The belt is destroyed even when an assertion fails, because the monitor finds
                // obstacles in the scene and would otherwise see it in later tests.
                Object.DestroyImmediate(belt);
            }
        }

        [Fact]
        public void PingDrift_TooFewSamplesGivesNoLine()
        {
            // The same 20 s trace measured against a 40 s window yields no line of fit, and
            // therefore no suspicion.
            var result = PingTimeDriftAnalysisModule.Analyze(Trace(1.1f), 40f, PingTimeDriftAnalysisModule.Inputs.Recommended());
            Assert.False(result.HasLineOfFit);
            Assert.False(result.HasSuspectedSpeedhack);
        }

        [Fact]
        public void Leaderboard_IsNullWithoutHits_AndPlacementsRankTies()
        {
            var aggregate = new CheatMonitorAggregateScoreboard();
            aggregate.AddScoreboard(new CheatMonitorScoreboard("a"));
            // A leaderboard where no category holds a score is null rather than text.
            Assert.Null(CheatMonitorScoreboardBase.MakeLeaderboardAsString(new List<CheatMonitorScoreboard> { new CheatMonitorScoreboard("a") }, aggregate));

            var category = new CheatScoreCategory(AnomalySeverity.Minor, "Test", "", "");
            foreach (float v in new[] { 5f, 5f, 5f, 1f, 3f })
                category.AddScore(v);
            // In descending order the scores are 5, 5, 5, 3, 1, so 5 ties for places 1 to 3.
            Assert.Equal("Tied 1st-3rd", category.GetPlacementOfValue(5f));
            Assert.Equal("5th", category.GetPlacementOfValue(1f));
            // 2 falls between 3 (4th) and 1 (5th), so it is reported as below 4th.
            Assert.Equal("<4th", category.GetPlacementOfValue(2f));
            // The middle of the five sorted values is 5.
            Assert.Equal(5f, category.Median);
        }

        [Fact]
        public void Placement_RanksAValueAboveEveryEntryFirst()
        {
            var category = new CheatScoreCategory(AnomalySeverity.Minor, "Test", "", "");
            foreach (float v in new[] { 1f, 3f, 5f })
                category.AddScore(v);
            // A value above every recorded entry ranks first.
            Assert.Equal("1st", category.GetPlacementOfValue(8f));
        }
    }
}
