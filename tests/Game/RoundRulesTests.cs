using System.Collections.Generic;
using System.Reflection;
using FG.Common.Character;
using FG.Common;
using Levels.Progression;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class RoundRulesTests
    {
        [Fact]
        public void TeamObjectScoresByProgressTowardsItsZoneAndReportsReachingIt()
        {
            var zone = new GameObject("zone").AddComponent<BoxCollider>();
            zone.transform.position = new Vector3(0f, 0f, 10f);
            zone.size = new Vector3(4f, 4f, 2f);

            var ball = new GameObject("ball");
            var body = ball.AddComponent<Rigidbody>();
            body.position = new Vector3(0f, 0f, 1f);
            var teamObject = ball.AddComponent<COMMON_TeamQualificationObject>();
            teamObject.TeamId = 1;
            var reached = new List<int>();
            // Only the distance along z to the zone's near face (z 9) counts: 8 units.
            teamObject.SetData(zone, true, true, false, o => reached.Add(o.TeamId));

            body.position = new Vector3(5f, 3f, 5f);
            Assert.Equal(0.5f, teamObject.GetProgressPercentage(), 3);
            body.position = new Vector3(0f, 0f, 12f);
            Assert.Equal(1f, teamObject.GetProgressPercentage());
            body.position = new Vector3(0f, 0f, -3f);
            Assert.Equal(0f, teamObject.GetProgressPercentage());
            Assert.Empty(reached);

            teamObject.QualificationAreaReached(zone);
            Assert.Equal(new[] { 1 }, reached);
        }

        [Fact]
        public void TeamObjectStartingInsideItsZoneCountsAsFullProgress()
        {
            var zone = new GameObject("zone").AddComponent<BoxCollider>();
            zone.size = new Vector3(4f, 4f, 4f);
            var ball = new GameObject("ball");
            ball.AddComponent<Rigidbody>().position = new Vector3(1f, 0f, 1f);
            var teamObject = ball.AddComponent<COMMON_TeamQualificationObject>();
            teamObject.SetData(zone, false, false, false, null);

            Assert.Equal(1f, teamObject.GetProgressPercentage());
        }

        // A player falling out of the arena enters the kill volume under it: the client shows the elimination on the
        // character and, for its own character, forces the next motor snapshot to carry the transform to the server.
        [Fact]
        public void PlayerFallingIntoTheEliminationVolumeIsShownEliminatedAndSendsItsPosition()
        {
            var character = MotorTests.MakeCharacter(out _);
            var volume = new GameObject("kill volume");
            volume.SetActive(false);
            var box = volume.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(100f, 4f, 100f);
            var elimination = volume.AddComponent<COMMON_PlayerEliminationVolume>();
            typeof(COMMON_PlayerEliminationVolume).GetField("_collisionVolume", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(elimination, box);
            volume.SetActive(true);
            EngineLoop.RunFrames(2);
            elimination.SetCollisionVolumeYPosition(-20f);
            Assert.Equal(-22f, box.transform.position.y);

            var shown = new List<Vector3>();
            character.CharacterEventSystem.Register<VfxEliminationEvent>(e => shown.Add(e.ContactPoint));
            character.transform.position = new Vector3(3f, -21f, 4f);
            typeof(COMMON_PlayerEliminationVolume).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(elimination, new object[] { character.Collider });

            Assert.Equal(new[] { new Vector3(3f, -21f, 4f) }, shown);
            Assert.True(character.MotorAgent.ReadAndResetForceApplyTransform());
            Assert.False(character.MotorAgent.ReadAndResetForceApplyTransform());
        }

        // A mover's tween along a straight path with a quarter turn about the vertical set as its rotation path ends at the
        // path's end, turned.
        [Fact]
        public void TweenWithARotationPathTurnsTheTransformAsItMoves()
        {
            var platform = new GameObject("platform");
            var path = new Tween_Machine.LinearChoreography(Vector3.zero, new Vector3(10f, 0f, 0f), 5f);
            path.SetRotationChoreography(new Tween_Machine.RotationChoreography(new Tween_Machine.AngleAxis { Angle = 90f }, Quaternion.identity));
            var tween = new Tween_Machine.TweenInstance(platform.transform, path, 0f);

            Assert.True(tween.UpdateAndCheckCompletion(2f));
            Assert.Equal(new Vector3(10f, 0f, 0f), platform.transform.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), platform.transform.rotation) < 0.1f);
        }

        // A single-sided bounce board as a level places it, silent: no audio manager is made.
        private static Levels.COMMON_BounceBoard SingleSidedBounceBoard(out Transform holder, out GameObject left, out GameObject right, out GameObject withJump)
        {
            var go = new GameObject("bounce board");
            go.SetActive(false);
            var board = go.AddComponent<Levels.COMMON_BounceBoard>();
            holder = new GameObject("holder").transform;
            holder.SetParent(go.transform, false);
            holder.localRotation = Quaternion.Euler(0f, 0f, 15f);
            left = new GameObject("left");
            right = new GameObject("right");
            withJump = new GameObject("with jump");
            withJump.transform.position = new Vector3(1f, 0f, 0f);
            var withoutJump = new GameObject("without jump");
            withoutJump.transform.position = new Vector3(-1f, 0f, 0f);
            Tests.UI.Fields.Set(board, "_holder", holder);
            Tests.UI.Fields.Set(board, "_leftModelHolder", left);
            Tests.UI.Fields.Set(board, "_rightModelHolder", right);
            Tests.UI.Fields.Set(board, "_placeWithJumpIndicator", withJump);
            Tests.UI.Fields.Set(board, "_placeWithoutJumpIndicator", withoutJump);
            Tests.UI.Fields.Set(board, "_doubleSided", false);
            Tests.UI.Fields.Set(board, "_colliders", new List<Collider>());
            go.SetActive(true);
            Tests.UI.Fields.Set(board, "_bounceBoardAudio", null);
            return board;
        }

        // Fixed steps of 0.02 s through the flip and the swing back, until the board is primed again.
        private static string StepBounceBoardUntilPrimed(Levels.COMMON_BounceBoard board)
        {
            var elapsed = typeof(Levels.COMMON_BounceBoard).GetField("_elapsedStateDuration", BindingFlags.Instance | BindingFlags.NonPublic);
            var handleState = typeof(Levels.COMMON_BounceBoard).GetMethod("HandleState", BindingFlags.Instance | BindingFlags.NonPublic);
            var state = typeof(Levels.COMMON_BounceBoard).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int step = 0; step < 20 && state.GetValue(board).ToString() != "Primed"; step++)
            {
                elapsed.SetValue(board, (float)elapsed.GetValue(board) + 0.02f);
                handleState.Invoke(board, null);
            }
            return state.GetValue(board).ToString();
        }

        // A single-sided bounce board flips from its right end and swings back: once primed again it shows its right
        // model only, with the jump indicator back where it started.
        [Fact]
        public void SingleSidedBounceBoardSwingsBackToItsStartingModelAndIndicator()
        {
            var board = SingleSidedBounceBoard(out var holder, out var left, out var right, out var withJump);

            board.Flip(0, 10f);

            Assert.Equal("Primed", StepBounceBoardUntilPrimed(board));
            Assert.Equal(15f, holder.localEulerAngles.z, 2);
            Assert.True(right.activeSelf);
            Assert.False(left.activeSelf);
            Assert.Equal(new Vector3(1f, 0f, 0f), withJump.transform.position);
            UnityEngine.Object.DestroyImmediate(board.gameObject);
        }

        // A single-sided bounce board reset (as the level editor resets it when a test run ends) while it swings back is
        // primed with its jump indicator back where it started.
        [Fact]
        public void SingleSidedBounceBoardResetWhileSwingingBackPutsItsIndicatorBack()
        {
            var board = SingleSidedBounceBoard(out _, out _, out _, out var withJump);
            var handleState = typeof(Levels.COMMON_BounceBoard).GetMethod("HandleState", BindingFlags.Instance | BindingFlags.NonPublic);
            board.Flip(0, 10f);
            Tests.UI.Fields.Set(board, "_elapsedStateDuration", 10f);
            handleState.Invoke(board, null);

            board.ResetToPrimed();

            Assert.Equal(new Vector3(1f, 0f, 0f), withJump.transform.position);
            UnityEngine.Object.DestroyImmediate(board.gameObject);
        }

        // A bounce board flipped on a player's request launches with the force the player's mass scores, on the first
        // request and again on one after that flip.
        [Fact]
        public void BounceBoardFlippedOnAPlayersRequestLaunchesWithThePlayersForceEachTime()
        {
            var board = SingleSidedBounceBoard(out _, out _, out _, out _);
            Tests.UI.Fields.Set(board, "_cachedGameStateView", System.Reflection.DispatchProxy.Create<IGameStateView, MotorTests.ClientStateProxy>());
            Tests.UI.Fields.Set(board, "_massBuckets", new[] { new Levels.COMMON_BounceBoard.MassBucket { MassThreshold = 0f, Points = 1 } });
            Tests.UI.Fields.Set(board, "_pointsBuckets", new[]
            {
                new Levels.COMMON_BounceBoard.PointsBucket { PointsThreshold = 2, LaunchForce = 40f },
                new Levels.COMMON_BounceBoard.PointsBucket { PointsThreshold = 1, LaunchForce = 20f },
            });
            var player = MotorTests.MakeCharacter(out _);
            EngineLoop.RunFrames(2);
            var launchForce = typeof(Levels.COMMON_BounceBoard).GetField("_launchForce", BindingFlags.Instance | BindingFlags.NonPublic);

            for (int request = 0; request < 2; request++)
            {
                board.Activate(player, 0f);
                Assert.Equal("Primed", StepBounceBoardUntilPrimed(board));
                Assert.Equal(20f, (float)launchForce.GetValue(board));
            }
            UnityEngine.Object.DestroyImmediate(board.gameObject);
        }

        // The round's end follows its rules: a race ends once its quota has finished, a survival round once no more
        // than its quota remain, a team survival round once no more teams remain than qualify.
        [Fact]
        public void RoundEndsWhenItsQualificationRuleIsMet()
        {
            var race = new GameRules(new NetworkGameOptions { TeamMode = TeamModes.Solo, RoundEndCondition = RoundEndCondition.SuccessQuota, QualificationPercentage = 60 });
            for (uint id = 1; id <= 5; id++)
                race.RecordSuccessfulPlayer(new NetworkPlayerDataCommon { remotePlayerID = id }, null);
            Assert.False(race.CheckConditions(10, 10, 0, 0));
            race.RecordSuccessfulPlayer(new NetworkPlayerDataCommon { remotePlayerID = 6 }, null);
            Assert.True(race.CheckConditions(10, 10, 0, 0));

            var survival = new GameRules(new NetworkGameOptions { TeamMode = TeamModes.Solo, RoundEndCondition = RoundEndCondition.EliminatedQuota, QualificationPercentage = 50 });
            for (uint id = 1; id <= 3; id++)
                survival.RecordEliminatedPlayer(new NetworkPlayerDataCommon { remotePlayerID = id }, null);
            Assert.False(survival.CheckConditions(8, 8, 0, 0));
            survival.RecordEliminatedPlayer(new NetworkPlayerDataCommon { remotePlayerID = 4 }, null);
            Assert.True(survival.CheckConditions(8, 8, 0, 0));
            Assert.True(survival.IsPlayerEliminated(4));

            var teams = new GameRules(new NetworkGameOptions { TeamMode = TeamModes.Teams, TeamCount = 4, RequiredTeamEliminations = 1, RoundEndCondition = RoundEndCondition.EliminatedQuota });
            Assert.False(teams.CheckConditions(8, 8, 4, 0));
            teams.MarkTeamAsEliminated(2);
            Assert.True(teams.CheckConditions(8, 8, 4, 0));
            Assert.True(teams.IsTeamInQualifyingPosition(3, 4));
            Assert.False(teams.IsTeamInQualifyingPosition(4, 4));
        }

        // A new round's solo leaderboard, asked for before anyone scores, lists none of the last round's players.
        [Fact]
        public void NewRoundsSoloLeaderboardListsNoPlayerOfTheLastRound()
        {
            var scores = new SoloScoreManager();
            scores.SetLocalisedStrings(ScriptableObject.CreateInstance<LocalisedStrings>());
            var last = new NetworkPlayerDataCommon { objectNetID = new MIVAREXNetID(1u) };
            scores.CreatePlayer(last);
            scores.AwardSoloPoints(last.objectNetID, 3);
            Assert.Single(scores.GetAllSoloScoresForUI());

            scores.Reset();
            scores.CreatePlayers(new[] { new NetworkPlayerDataCommon { objectNetID = new MIVAREXNetID(2u) } });
            Assert.DoesNotContain(scores.GetAllSoloScoresForUI(), row => row.Value.netId == last.objectNetID);
        }

        // Squads scoring 10, 5, 5 and 0 with two qualifying places: the second and third tie across the cutoff, so
        // both are tie-eliminated, and the last squad's zero score changes nothing of that.
        [Fact]
        public void TieAcrossTheSquadCutoffMarksTheCutoffSquadTiedWhenALowerSquadHasNoPoints()
        {
            var squads = new ClientSquadManager();
            var players = new List<NetworkPlayerDataCommon>();
            var scores = new List<SquadScoreData>();
            foreach ((uint squad, int points) in new[] { (1u, 10), (2u, 5), (3u, 5), (4u, 0) })
            {
                var player = new NetworkPlayerDataCommon { SquadID = squad, remotePlayerID = squad, objectNetID = new MIVAREXNetID(squad) };
                players.Add(player);
                var score = new SquadScoreData(squad, -1);
                score.AddPlayerScore(new PlayerScore(player, points, true));
                scores.Add(score);
            }
            squads.SetupSquadsForThisRound(players);

            var rows = squads.GetAllSquadsScoresForUI(2, scores, ScriptableObject.CreateInstance<LocalisedStrings>());

            Assert.Equal((false, true), (rows[1].isInDangerPosition, rows[1].isInTieEliminatedPosition));
            Assert.Equal((false, true), (rows[2].isInDangerPosition, rows[2].isInTieEliminatedPosition));
            Assert.Equal((true, false), (rows[3].isInDangerPosition, rows[3].isInTieEliminatedPosition));
        }

        // A solo player scoring three points at once, in a scoring round that shows the points scored, is shown the
        // points-scored message with the three, not the squad-qualified label.
        [Fact]
        public void SoloPlayerScoringThreePointsAtOnceIsShownThePointsScoredMessage()
        {
            MotorTests.EnsureGameState();
            var rules = new GameRules(new NetworkGameOptions { TeamMode = TeamModes.Solo, IsScoringGame = true });
            typeof(GameRules).GetProperty(nameof(GameRules.ShowPointsScoredMessageForSoloPlayer)).SetValue(rules, true);
            var game = (BrisaRa.ClientGameManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(BrisaRa.ClientGameManager));
            typeof(BrisaRa.ClientGameManager).GetProperty(nameof(BrisaRa.ClientGameManager.GameRules)).SetValue(game, rules);
            var strings = ScriptableObject.CreateInstance<LocalisedStrings>();
            Tests.UI.Fields.Set(strings, "_localisedStrings", new Dictionary<string, string>
            {
                ["objective_message_points_scored"] = "+{0} points",
                ["status_label_squad_qualified_upper"] = "Squad qualified",
            });
            var go = new GameObject("scoring");
            go.SetActive(false);
            var list = go.AddComponent<SoloScoreListViewModel>();
            Tests.UI.Fields.Set(list, "_canvasGroup", go.AddComponent<CanvasGroup>());
            var rows = new GameObject("solo scores");
            Tests.UI.Fields.Set(list, "_contentUI", rows);
            var scoring = go.AddComponent<BrisaRa.UI.GameplayScoringViewModel>();
            var observed = new MIVAREXNetID(3u);
            Tests.UI.Fields.Set(scoring, "_clientGameManager", game);
            Tests.UI.Fields.Set(scoring, "_localisedStrings", strings);
            Tests.UI.Fields.Set(scoring, "_soloScoreListViewModel", list);
            Tests.UI.Fields.Set(scoring, "_observedNetId", observed);
            var shown = new List<string>();
            var handle = Events.Broadcaster.Instance.Register<ShowLocalUIOverlayMessageEvent>(e => shown.Add(e.Title));
            try
            {
                typeof(BrisaRa.UI.GameplayScoringViewModel).GetMethod("HandleUpdateSoloScore", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(scoring, new object[] { new SoloScoreManager.SetSoloScoreEvent(observed, 3, 3) });
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                UnityEngine.Object.DestroyImmediate(go);
                UnityEngine.Object.DestroyImmediate(rows);
            }

            Assert.Equal(new[] { "+3 points" }, shown);
        }

        // On a testbed level a remote player's character that spawns before the local player's leaves nobody to move:
        // the spawn is taken without a teleport.
        [Fact]
        public void TestbedTakesARemotePlayersSpawnBeforeTheLocalPlayersWithoutATeleport()
        {
            IGameStateView previousView = GameStateView.Instance;
            GameStateView.Instance = DispatchProxy.Create<IGameStateView, MotorTests.ClientStateProxy>();
            var testbed = new GameObject("testbed").AddComponent<Levels.Testbed.TestbedManager>();
            var entry = new GameObject("entry").AddComponent<Levels.Testbed.TestbedEntry>();
            try
            {
                Tests.UI.Fields.Set(entry, "_spawnSections", new List<Levels.Testbed.TestbedEntry.SpawnSection> { new Levels.Testbed.TestbedEntry.SpawnSection { SpawnPoints = new List<Transform> { entry.transform } } });
                Tests.UI.Fields.Set(testbed, "_curatedEntries", new List<Levels.Testbed.TestbedEntry> { entry });
                var remote = new FG_NetworkID(BrisaRa.GlobalGameStateClient.Instance.GetLocalClientNetworkID().NetworkID + 1);
                var remoteBean = new GameObject("remote bean").AddComponent<MIVAREXNetObject>();

                typeof(Levels.Testbed.TestbedManager).GetMethod("OnPlayerSpawned", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(testbed, new object[] { remoteBean, 2u, remote, "account", "platform", "name", "generated name", 0u, 0, "party", 0, false, null });

                UnityEngine.Object.DestroyImmediate(remoteBean.gameObject);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(testbed.gameObject);
                UnityEngine.Object.DestroyImmediate(entry.gameObject);
                GameStateView.Instance = previousView;
            }
        }

        // A player's character unspawned and spawned again (a new net object, the same player id) is listed once, as the
        // new spawn with its team.
        [Fact]
        public void PlayerSpawnedAgainAfterAnUnspawnIsListedOnceWithItsNewTeam()
        {
            var players = new BrisaRa.ClientPlayerManager();
            var first = new GameObject("bean").AddComponent<MIVAREXNetObject>();
            first.NetID = new MIVAREXNetID(1u);
            players.AddPlayer(first, new BrisaRa.NetworkPlayerDataClient { remotePlayerID = 7, objectNetID = first.NetID, TeamID = 1 }, null);
            players.RegisterPlayerUnspawn(first.NetID);

            var again = new GameObject("bean").AddComponent<MIVAREXNetObject>();
            again.NetID = new MIVAREXNetID(2u);
            var respawned = new BrisaRa.NetworkPlayerDataClient { remotePlayerID = 7, objectNetID = again.NetID, TeamID = 2 };
            players.AddPlayer(again, respawned, null);

            Assert.Same(respawned, Assert.Single(players.AllPlayers));
            Assert.True(players.PlayerExistsForNetId(again.NetID));
            Assert.Equal(2, players.GetPlayerMetadataFromPlayerId(7).TeamId);
        }

        // A player's character unspawned through its net object (the server's way, its net id already cleared) leaves the
        // net id index: its old net id finds nobody, and another player spawned on that net id is listed.
        [Fact]
        public void PlayerUnspawnedThroughItsNetObjectFreesItsNetIdForTheNextSpawn()
        {
            var players = new BrisaRa.ClientPlayerManager();
            var first = new GameObject("bean").AddComponent<MIVAREXNetObject>();
            first.NetID = new MIVAREXNetID(1u);
            var character = new GameObject("character");
            character.SetActive(false);
            var controller = character.AddComponent<FallGuysCharacterController>();
            Tests.UI.Fields.Set(controller, "_pNetObject", first);
            players.AddPlayer(first, new BrisaRa.NetworkPlayerDataClient { remotePlayerID = 7, objectNetID = first.NetID, fgcc = controller }, null);
            first.NetID = MIVAREXNetID.Invalid;
            players.RegisterPlayerUnspawnByNetObject(first);

            Assert.False(players.PlayerExistsForNetId(new MIVAREXNetID(1u)));
            var next = new GameObject("bean").AddComponent<MIVAREXNetObject>();
            next.NetID = new MIVAREXNetID(1u);
            var nextPlayer = new BrisaRa.NetworkPlayerDataClient { remotePlayerID = 8, objectNetID = next.NetID };
            players.AddPlayer(next, nextPlayer, null);
            Assert.Same(nextPlayer, players.GetClientPlayerDataForNetId(next.NetID));
            UnityEngine.Object.DestroyImmediate(character);
        }

        // The end-of-run screen of a time attack run is hidden by a press of submit, not by one the player still holds as
        // the screen gains focus.
        [Fact]
        public void TimeAttackEndOfRunScreenIsHiddenByAPressNotByAButtonHeldAsItShows()
        {
            using var pad = new StartPad();
            var screen = new GameObject("end of run");
            screen.SetActive(false);
            var state = screen.AddComponent<BrisaRa.UI.InGameTimeAttackEndOfRunState>();
            Tests.UI.Fields.Set(state, "_gameplayViewModels", new BrisaRa.UI.GameplayViewModel[0]);
            state.Initialise(null);
            int hidden = 0;
            var handle = Events.Broadcaster.Instance.Register<BrisaRa.TimeAttackHideEndOfRunEvent>(_ => hidden++);
            try
            {
                pad.Joystick.SetValue(Start.Pad.SubmitButton, 1f);
                // The pad's menu map, whose submit is its first button, stands for the run-complete map the state makes the
                // active one; it is enabled once the pad is the controller in use, which can set the maps anew.
                Rewired.ReInput.players.GetPlayer(0).controllers.maps.GetMap(pad.Joystick, RewiredConsts.Category.Menu, 0).enabled = true;
                EngineLoop.RunFrames(2);
                screen.SetActive(true);
                state.IsViewOnTop = true;
                EngineLoop.RunFrames(3);
                Assert.True(Rewired.ReInput.players.GetPlayer(0).GetButton(RewiredConsts.Action.Menu_UISubmit));
                Assert.Equal(0, hidden);

                pad.Joystick.SetValue(Start.Pad.SubmitButton, 0f);
                EngineLoop.RunFrames(2);
                pad.Press(Start.Pad.SubmitButton, 3);
                Assert.Equal(1, hidden);
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(screen);
            }
        }

        // The free spectator camera's zoom held out, then in, for a few seconds of frames: its field of view stays one a
        // projection can use.
        [Fact]
        public void FreeSpectatorCameraZoomHeldEitherWayKeepsAFieldOfViewBetweenOneAnd179Degrees()
        {
            var controller = new GameObject("free spectator").AddComponent<FreeSpectatorCameraController>();
            var camera = new GameObject("free camera").AddComponent<Cinemachine.CinemachineVirtualCamera>();
            var native = new GameObject("native camera").AddComponent<Camera>();
            try
            {
                controller.LaunchFreeCamera(camera, controller, native);
                MethodInfo zoom = typeof(FreeSpectatorCameraController).GetMethod("HandleZoomAxis", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (float axis in new[] { -1f, 1f })
                {
                    for (int frame = 0; frame < 200; frame++) zoom.Invoke(controller, new object[] { axis });
                    Assert.InRange(camera.m_Lens.FieldOfView, 1f, 179f);
                }
            }
            finally
            {
                Object.DestroyImmediate(controller.gameObject);
                Object.DestroyImmediate(camera.gameObject);
                Object.DestroyImmediate(native.gameObject);
            }
        }
    }
}
