/*
 * Tests for the lobby and matchmaking flows: a flow tracker that records only its own flow's steps
 * and stops once a final step arrives, a level-load timing event filled from the static game
 * options, which leave reasons count as disconnects, and finding lobby members by id and the host
 * by role. The level-load test overwrites static game options and puts them back in its finally
 * block so other tests see them unchanged.
 */
using System.Collections.Generic;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FG.Common.AnalyticsEventTimeTracker;
using Xunit;

namespace Tests.Game
{
    /// <summary>The rules the lobby and matchmaking flows rest on.</summary>
    public class LobbyTests
    {
        [Fact]
        public void ShowStartFlowKeepsItsStepsAndTheFailureReason()
        {
            var tracker = new AnalyticsEventTimeTracker(FlowsTracked.ShowStartFlowId);
            List<string> stepsAtEnd = null;
            // The steps are captured inside the finish callback because the tracker forgets them
            // once finished, as the end of the test checks; a trailing "!" marks the step flagged
            // final.
            tracker.OnTrackingFinished = () => stepsAtEnd = tracker.Steps.ConvertAll(s => s.StepID + (s.IsFinal ? "!" : ""));
            tracker.StartTracking();

            AnalyticsEventTimeTracker.TrackFlowUpdateEvent(FlowsTracked.ShowStartFlowId, StepsTracked.MatchmakingStart);
            // An update for a different flow id is ignored, which is why only three steps are
            // expected.
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("another_flow", StepsTracked.MatchmakingConnected);
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent(FlowsTracked.ShowStartFlowId, StepsTracked.MatchmakingAuthTokenReceived, UIScreenIDs.FallingConnectingToMatchmaker);
            // A final step with an Error state and a failure reason ends the flow, which fires
            // OnTrackingFinished before the assertions below run.
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent(FlowsTracked.ShowStartFlowId, StepsTracked.MatchmakingError, null, true, FinalState.Error, TrackingStepsErrorReasons.JoinMatchmakingFailed);

            Assert.Equal(new[] { "mm_start", "mm_auth_token_received", "matchmaking_error!" }, stepsAtEnd);
            Assert.Equal(FinalState.Error, tracker.FlowFinalState);
            // The reason passed as JoinMatchmakingFailed is kept in its reported string form.
            Assert.Equal("fnmms_connection_failed", tracker.ErrorReason);
            // Finished flows stop listening and forget their steps.
            Assert.False(tracker.IsTracking);
            // A fresh update for the same flow after it finished adds nothing.
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent(FlowsTracked.ShowStartFlowId, StepsTracked.MatchmakingStart);
            Assert.Empty(tracker.Steps);
        }

        // The level load timed as a round is entered reports that round's number beside its id (round indices count from 1,
        // round numbers from 0).
        [Fact]
        public void LevelLoadTimeReportsTheNumberOfTheRoundEnteredBesideItsId()
        {
            // Both static options are saved first so the finally block can restore them.
            var (previousOptions, currentOptions) = (FG.Common.NetworkGameData.previousGameOptions_, FG.Common.NetworkGameData.currentGameOptions_);
            var loadEvent = new CatapultAnalyticsClient.Performance.GameLoadingTimeEvent();
            // Putting this fresh event into the pool lets the assertions read the event TrackEvent
            // fills.
            CatapultAnalytics.EventPools.Return(loadEvent);
            try
            {
                FG.Common.NetworkGameData.previousGameOptions_ = FG.Common.NetworkGameOptions.CreateDefault();
                FG.Common.NetworkGameData.previousGameOptions_._roundID = "round_first";
                FG.Common.NetworkGameData.previousGameOptions_.RoundIndex = 1;
                FG.Common.NetworkGameData.currentGameOptions_ = FG.Common.NetworkGameOptions.CreateDefault();
                FG.Common.NetworkGameData.currentGameOptions_._roundID = "round_second";
                FG.Common.NetworkGameData.currentGameOptions_.RoundIndex = 2;

                CatapultAnalyticsClient.Performance.GameLoadingTimeEvent.TrackEvent(1.5f, "round_second");

                Assert.Equal("round_second", loadEvent.RoundId);
                // Worked case: the round entered has RoundIndex 2, and numbers count from 0, so
                // the reported number is 1.
                Assert.Equal(1, loadEvent.RoundNumber);
            }
            finally
            {
                (FG.Common.NetworkGameData.previousGameOptions_, FG.Common.NetworkGameData.currentGameOptions_) = (previousOptions, currentOptions);
            }
        }

        [Fact]
        public void LobbyLeftOnALostConnectionOrALoginCountsAsADisconnect()
        {
            // The reasons the lobby service clears its lobby with when the connection drops and when it logs in again.
            Assert.True(LobbyUtils.LeftLobbyDueToDisconnect(FG.Common.LeaveLobbyReason.DisconnectedFromCatapult));
            Assert.True(LobbyUtils.LeftLobbyDueToDisconnect(FG.Common.LeaveLobbyReason.LoggingInToCatapult));
            // Being kicked is a leave for another reason, not a disconnect.
            Assert.False(LobbyUtils.LeftLobbyDueToDisconnect(FG.Common.LeaveLobbyReason.KickedFromLobby));
        }

        [Fact]
        public void LobbyMembersAreFoundByIdAndTheHostByRole()
        {
            var lobby = new LobbyDto
            {
                Members = { new LobbyMemberDto { Id = "guest", Role = LobbyMemberRole.Participant }, new LobbyMemberDto { Id = "host", Role = LobbyMemberRole.Host } }
            };

            // The index is the member's position in Members: guest is 0, host is 1, and an unknown
            // id gives -1.
            Assert.Equal(1, lobby.GetMemberIndex("host"));
            Assert.Equal(-1, lobby.GetMemberIndex("gone"));
            // Called on a null lobby it still returns -1 instead of throwing.
            Assert.Equal(-1, ((LobbyDto)null).GetMemberIndex("host"));
            Assert.True(lobby.TryGetHostMemberDto(out LobbyMemberDto host));
            Assert.Equal("host", host.Id);
            // Removing the host leaves only a participant, so no member holds the host role.
            lobby.Members.RemoveAt(1);
            Assert.False(lobby.TryGetHostMemberDto(out host));
        }
    }
}
