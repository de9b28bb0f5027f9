/*
 * Builds analytics events for moments in a round: a player exiting, a player finishing, a respawn,
 * the round starting, an error, and round feedback. Each event class reuses instances from
 * CatapultAnalytics.EventPools. A static TrackEvent takes an instance from the pool, fills it from
 * AnalyticsUtilsClient, AnalyticsUtils and the caller's arguments, and passes it to
 * CatapultAnalytics.TrackEvent. RoundErrorEvent.CreateEvent instead returns the filled event to
 * its caller. ToDictionary later flattens an event's properties into camelCase string keys, and
 * Clear puts an instance back to default values. In time-attack mode, the exit, finish and error
 * events turn per-lap records into the same list of run dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FallGuys.Lobby.Protocol.Common;
using BrisaRa;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using UnityEngine;

public partial class CatapultAnalyticsClient {
	#region Round Classes

	public partial class Round {
		#region Exit Event

		/// <summary>
		/// Payload for "round:exit". Unlike the finish event, it carries the previous round's id
		/// and number and has no score, position or result fields.
		/// </summary>
		public class RoundExitEvent : IPooledAnalyticsEvent {
			public string EventType => "round:exit";
			public EventPriority Priority => EventPriority.Normal;

			public string MatchId { get; private set; }
			public string RoundId { get; private set; }
			public string PreviousRoundId { get; private set; }
			public string LevelName { get; private set; }
			public string ModeName { get; private set; }
			public string LevelType { get; private set; }
			public int ParticipantIndex { get; private set; }
			public string DirectorId { get; private set; }
			public string LobbyType { get; private set; }
			public string SeasonId { get; private set; }
			public int RoundNumber { get; private set; }
			public int PreviousRoundNumber { get; private set; }
			public float ElapsedRoundTime { get; private set; }
			public int TimeAttackRank { get; private set; }
			public float TimeAttackBestTime { get; private set; }
			/// <summary>
			/// Holds one Dictionary&lt;string, object&gt; per time-attack lap record. It is typed
			/// as List&lt;object&gt; so it can go straight into the flat event dictionary.
			/// </summary>
			public List<object> TimeAttackRuns { get; private set; }
			public string EOSLobbyType { get; private set; }
			public string GameManagerSpawnType { get; private set; }
			public bool IsFinal { get; private set; }
			public bool IsCreativeModeLevel { get; private set; }
			/// <summary>
			/// Filled from GetLevelDetails only in creative-mode levels; otherwise it keeps the
			/// value Clear gave it.
			/// </summary>
			public AnalyticsLevelDetails LevelDetails { get; private set; }
			public bool IsFavouritedByPlayer { get; private set; }
			public bool PlayerIsCreator { get; private set; }

			/// <summary>
			/// A static constructor runs once before the type is first used, so the pool is asked
			/// for two ready instances before the first Get.
			/// </summary>
			static RoundExitEvent() {
				CatapultAnalytics.EventPools.Prepool<RoundExitEvent>(2);
			}

			/// <summary>
			/// Returns each property to its default so a pooled instance starts empty.
			/// TimeAttackRuns is nulled here and replaced with a new list on every TrackEvent.
			/// </summary>
			public void Clear() {
				MatchId = null;
				RoundId = null;
				PreviousRoundId = null;
				LevelName = null;
				ModeName = null;
				LevelType = null;
				ParticipantIndex = 0;
				DirectorId = null;
				TimeAttackRuns = null;
				LobbyType = null;
				SeasonId = null;
				RoundNumber = 0;
				PreviousRoundNumber = 0;
				ElapsedRoundTime = 0f;
				EOSLobbyType = null;
				GameManagerSpawnType = null;
				IsFinal = false;
				IsCreativeModeLevel = false;
				TimeAttackRank = 0;
				TimeAttackBestTime = 0.0f;
				TimeAttackRuns = null;
				LevelDetails = new AnalyticsLevelDetails();
				IsFavouritedByPlayer = false;
				PlayerIsCreator = false;
			}

			/// <summary>
			/// Reads the round id once and uses it for both the mode name and the level type, so
			/// both come from the same round. The three trailing parameters matter only when the
			/// global game state is in time-attack mode.
			/// </summary>
			public static void TrackEvent(int roundNumber, string eosLobbyType, int timeAttackRank, Dictionary<ushort, TimeAttackAnalyticsLapFinished> timeAttackAnalytics) {
				var levelInfo = AnalyticsUtils.GetLevelInfo();
				var roundId = AnalyticsUtilsClient.GetRoundId();

				// TimeAttackRank, TimeAttackBestTime and LevelDetails are set only under
				// conditions below. In other cases they keep whatever the pooled instance holds,
				// which is the Clear default after a reset.
				var ev = CatapultAnalytics.EventPools.Get<RoundExitEvent>();

				ev.MatchId = AnalyticsUtilsClient.GetEpisodeId();
				ev.RoundId = roundId;
				ev.PreviousRoundId = AnalyticsUtilsClient.GetPreviousRoundId();
				ev.LevelName = levelInfo.LevelId;
				ev.ModeName = AnalyticsUtilsClient.GetGameModeFromRoundId(roundId);
				ev.LevelType = AnalyticsUtilsClient.GetLevelTypeFromRoundId(roundId);
				ev.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
				ev.DirectorId = AnalyticsUtilsClient.GetDirectorId();
				// Always a new empty list, so outside time attack, or with no lap records,
				// ToDictionary sends an empty list rather than null.
				ev.TimeAttackRuns = new List<object>();
				ev.LobbyType = AnalyticsUtilsClient.GetLobbyType();
				ev.SeasonId = AnalyticsUtilsClient.GetSeasonId();
				ev.RoundNumber = roundNumber;
				ev.PreviousRoundNumber = AnalyticsUtilsClient.GetPreviousRoundNumber();
				ev.ElapsedRoundTime = AnalyticsUtilsClient.GetElapsedRoundTime();
				ev.EOSLobbyType = eosLobbyType;
				ev.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
				ev.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();
				ev.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

				// Both checks are needed: Enumerable.Min throws InvalidOperationException on an
				// empty sequence, and a null dictionary would throw before that.
				if (GlobalGameStateClient.Instance.IsTimeAttackGameMode) {
					if (timeAttackAnalytics != null && timeAttackAnalytics.Count > 0) {
						ev.TimeAttackRank = timeAttackRank;
						// The best time is the smallest total across lap records. For example,
						// ElapsedTimes of [10, 12] and [9, 11] sum to 22 and 20, so 20 is stored.
						ev.TimeAttackBestTime = timeAttackAnalytics.Min(x => x.Value.ElapsedTimes.Sum());

						// Adds one run dictionary per lap record, in the dictionary's enumeration
						// order; the ushort key itself is not sent.
						foreach (KeyValuePair<ushort, TimeAttackAnalyticsLapFinished> limit in timeAttackAnalytics) {
							// bubblesCollected is the count of Deductions, and
							// timerSecondsToFinish is the same per-record sum used for the best
							// time. lastCheckpoint is the last index of ElapsedTimes: three times
							// give 2, and an empty array gives -1.
							var runDict = new Dictionary<string, object> {
								{ "runIndex", limit.Value.LapIndex },
								{ "startedAt", limit.Value.LapStartTime },
								{ "finishedAt", limit.Value.LapEndTime },
								{ "restartAt", limit.Value.LapRestTime },
								{ "bubblesCollected", limit.Value.Deductions.Length },
								{ "timerSecondsToFinish", limit.Value.ElapsedTimes.Sum() },
								{ "lastCheckpoint", limit.Value.ElapsedTimes.Length - 1 }
							};

							ev.TimeAttackRuns.Add(runDict);
						}
					}
				}

				// Level details are fetched only for creative-mode levels; elsewhere the empty
				// value from Clear is sent.
				if (ev.IsCreativeModeLevel) {
					ev.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
				}

				// Submits the filled event; this method does not touch ev after this point.
				CatapultAnalytics.TrackEvent(ev);
			}

			/// <summary>
			/// Uses Dictionary.Add, so dict must not already hold any of these keys or Add throws
			/// ArgumentException. TimeAttackRank goes out under the key "timeAttackRoundRank", and
			/// TimeAttackBestTime under "timeAttackBestTimeSeconds".
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict) {
				dict.Add("matchId", MatchId);
				dict.Add("roundId", RoundId);
				dict.Add("previousRoundId", PreviousRoundId);
				dict.Add("levelName", LevelName);
				dict.Add("modeName", ModeName);
				dict.Add("levelType", LevelType);
				dict.Add("participantIndex", ParticipantIndex);
				dict.Add("directorId", DirectorId);
				dict.Add("lobbyType", LobbyType);
				dict.Add("seasonId", SeasonId);
				dict.Add("roundNumber", RoundNumber);
				dict.Add("previousRoundNumber", PreviousRoundNumber);
				dict.Add("elapsedRoundTime", ElapsedRoundTime);
				dict.Add("timeAttackRoundRank", TimeAttackRank);
				dict.Add("timeAttackBestTimeSeconds", TimeAttackBestTime);
				dict.Add("timeAttackRuns", TimeAttackRuns);
				dict.Add("eosLobbyType", EOSLobbyType);
				dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
				// The creative-mode flag and its related fields are passed together, and
				// CreativeMode.PopulateCreativeMode decides which keys to add.
				CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
			}
		}

		#endregion

		#region Player Finished Event

		/// <summary>
		/// Payload for "round:finish". On top of the shared round fields, it adds the show id, the
		/// player's position, scores, squad rank, distance run and a win/lose result.
		/// </summary>
		public class RoundPlayerFinishedEvent : IPooledAnalyticsEvent {
			public string EventType => "round:finish";
			public EventPriority Priority => EventPriority.Normal;

			public string MatchId { get; private set; }
			public string RoundId { get; private set; }
			public string ShowId { get; private set; }
			public string LevelName { get; private set; }
			public string ModeName { get; private set; }
			public string LevelType { get; private set; }
			public int ParticipantIndex { get; private set; }
			public string DirectorId { get; private set; }
			public string SeasonId { get; private set; }
			public int RoundNumber { get; private set; }
			public string LobbyType { get; private set; }
			public float ElapsedRoundTime { get; private set; }
			public int TimeAttackRank { get; private set; }
			public float TimeAttackBestTime { get; private set; }
			public List<object> TimeAttackRuns { get; private set; }
			
			/// <summary>
			/// Vector3 is a value type, so the position is captured at track time and later player
			/// movement does not change it.
			/// </summary>
			public Vector3 Position { get; private set; } // 3 floats
			public int PlayerScore { get; private set; }
			public int SquadScore { get; private set; }
			public int SquadRank { get; private set; }
			public long RoundFinishTimestamp { get; private set; } // 1 long - Date and time when the round finished
			public int DistanceRun { get; private set; }
			/// <summary>
			/// Only two outcomes exist; Clear resets this to win, the first enum member.
			/// </summary>
			public RoundResult Result { get; private set; }
			public string EOSLobbyType { get; private set; }
			public string GameManagerSpawnType { get; private set; }
			public bool IsFinal { get; private set; }
			public bool IsCreativeModeLevel { get; private set; }
			public AnalyticsLevelDetails LevelDetails { get; private set; }
			public bool IsFavouritedByPlayer { get; private set; }
			public bool PlayerIsCreator { get; private set; }

			static RoundPlayerFinishedEvent() {
				CatapultAnalytics.EventPools.Prepool<RoundPlayerFinishedEvent>(2);
			}

			public void Clear() {
				MatchId = null;
				RoundId = null;
				ShowId = null;
				LevelName = null;
				ModeName = null;
				LevelType = null;
				ParticipantIndex = 0;
				DirectorId = null;
				SeasonId = null;
				RoundNumber = 0;
				TimeAttackRuns = null;
				LobbyType = null;
				ElapsedRoundTime = 0f;
				Position = new Vector3();
				PlayerScore = 0;
				SquadScore = 0;
				SquadRank = 0;
				RoundFinishTimestamp = 0;
				DistanceRun = 0;
				// An empty instance therefore reads as a win until TrackEvent sets the real
				// result.
				Result = RoundResult.win;
				EOSLobbyType = null;
				GameManagerSpawnType = null;
				IsFinal = false;
				IsCreativeModeLevel = false;
				TimeAttackRank = 0;
				TimeAttackBestTime = 0.0f;
				LevelDetails = new AnalyticsLevelDetails();
				IsFavouritedByPlayer = false;
				PlayerIsCreator = false;
			}

			/// <summary>
			/// Internal, so only code in the same assembly can send this event. playerWasSuccessful
			/// becomes the win/lose result; totalDistanceRun is stored as given. The time-attack
			/// parameters behave as in the exit event.
			/// </summary>
			internal static void TrackEvent(Vector3 playerPosition, int roundNumber, bool playerWasSuccessful, string eosLobbyType, int totalDistanceRun, int timeAttackRank, Dictionary<ushort, TimeAttackAnalyticsLapFinished> timeAttackAnalytics) {
				var levelInfo = AnalyticsUtils.GetLevelInfo();
				var roundId = AnalyticsUtilsClient.GetRoundId();

				// true maps to win and false to lose; no other outcome can be produced here.
				var result = playerWasSuccessful ? RoundResult.win : RoundResult.lose;

				var ev = CatapultAnalytics.EventPools.Get<RoundPlayerFinishedEvent>();

				ev.MatchId = AnalyticsUtilsClient.GetEpisodeId();
				ev.RoundId = roundId;
				ev.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
				ev.LevelName = levelInfo.LevelId;
				ev.ModeName = AnalyticsUtilsClient.GetGameModeFromRoundId(roundId);
				ev.LevelType = AnalyticsUtilsClient.GetLevelTypeFromRoundId(roundId);
				ev.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
				ev.DirectorId = AnalyticsUtilsClient.GetDirectorId();
				ev.SeasonId = AnalyticsUtilsClient.GetSeasonId();
				ev.RoundNumber = roundNumber;
				ev.TimeAttackRuns = new List<object>();
				ev.LobbyType = AnalyticsUtilsClient.GetLobbyType();
				ev.ElapsedRoundTime = AnalyticsUtilsClient.GetElapsedRoundTime();
				ev.Position = playerPosition;
				// The player score, squad score and squad rank are read from client state at call
				// time, not passed in by the caller.
				ev.PlayerScore = AnalyticsUtilsClient.GetLocalSoloScore();
				ev.SquadScore = AnalyticsUtilsClient.GetSquadScore();
				ev.SquadRank = AnalyticsUtilsClient.GetSquadRank();
				// Stamped from the UTC clock at the moment of tracking, so it marks when this call
				// ran rather than a time reported by the round.
				ev.RoundFinishTimestamp = DateTime.UtcNow.ConvertToUnixTimestamp();
				ev.DistanceRun = totalDistanceRun;
				ev.Result = result;
				ev.EOSLobbyType = eosLobbyType;
				ev.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
				ev.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();
				ev.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

				// This time-attack block is the same as the one in RoundExitEvent.TrackEvent, so
				// both events report runs with the same keys and meaning.
				if (GlobalGameStateClient.Instance.IsTimeAttackGameMode) {
					if (timeAttackAnalytics != null && timeAttackAnalytics.Count > 0) {
						ev.TimeAttackRank = timeAttackRank;
						ev.TimeAttackBestTime = timeAttackAnalytics.Min(x => x.Value.ElapsedTimes.Sum());

						foreach (KeyValuePair<ushort, TimeAttackAnalyticsLapFinished> limit in timeAttackAnalytics) {
							var runDict = new Dictionary<string, object> {
								{ "runIndex", limit.Value.LapIndex },
								{ "startedAt", limit.Value.LapStartTime },
								{ "finishedAt", limit.Value.LapEndTime },
								{ "restartAt", limit.Value.LapRestTime },
								{ "bubblesCollected", limit.Value.Deductions.Length },
								{ "timerSecondsToFinish", limit.Value.ElapsedTimes.Sum() },
								{ "lastCheckpoint", limit.Value.ElapsedTimes.Length - 1 }
							};

							ev.TimeAttackRuns.Add(runDict);
						}
					}
				}
				
				if (ev.IsCreativeModeLevel) {
					ev.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
				}

				CatapultAnalytics.TrackEvent(ev);
			}

			/// <summary>
			/// Key order matches no order the dictionary enforces. As in the exit event, Add throws
			/// if a key is already present.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict) {
				dict.Add("matchId", MatchId);
				dict.Add("roundId", RoundId);
				dict.Add("showId", ShowId);
				dict.Add("levelName", LevelName);
				dict.Add("modeName", ModeName);
				dict.Add("levelType", LevelType);
				dict.Add("participantIndex", ParticipantIndex);
				dict.Add("directorId", DirectorId);
				dict.Add("seasonId", SeasonId);
				dict.Add("roundNumber", RoundNumber);
				dict.Add("lobbyType", LobbyType);
				dict.Add("elapsedRoundTime", ElapsedRoundTime);
				// The Vector3 and the Result enum are stored as objects, not converted to strings
				// or numbers here. How they are written out depends on the consumer of dict.
				dict.Add("position", Position);
				dict.Add("playerScore", PlayerScore);
				dict.Add("squadScore", SquadScore);
				dict.Add("squadRank", SquadRank);
				dict.Add("roundFinishTimestamp", RoundFinishTimestamp);
				dict.Add("distanceRun", DistanceRun);
				dict.Add("result", Result);
				dict.Add("timeAttackRoundRank", TimeAttackRank);
				dict.Add("timeAttackBestTimeSeconds", TimeAttackBestTime);
				dict.Add("timeAttackRuns", TimeAttackRuns);
				dict.Add("eosLobbyType", EOSLobbyType);
				dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
				CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
			}

			/// <summary>
			/// Member names are lowercase, so an enum turned into a string reads as "win" or
			/// "lose".
			/// </summary>
			public enum RoundResult {
				win,
				lose
			}
		}

		#endregion

		#region Respawn Event

		/// <summary>
		/// Payload for "round:respawn". It records where the player was before and after the
		/// respawn, plus level and timing context. It has no participant, season, lobby or
		/// time-attack fields.
		/// </summary>
		public class RoundRespawnEvent : IPooledAnalyticsEvent {
			public string EventType => "round:respawn";
			public EventPriority Priority => EventPriority.Normal;

			public string MatchId { get; private set; }
			public string RoundId { get; private set; }
			public string LevelName { get; private set; }
			public string ModeName { get; private set; }
			public string LevelType { get; private set; }
			public Vector3 PrePosition { get; private set; }
			public Vector3 PostPosition { get; private set; }
			public float ElapsedRoundTime { get; private set; }
			public string GameManagerSpawnType { get; private set; }
			public bool IsFinal { get; private set; }
			public bool IsCreativeModeLevel { get; private set; }
			public AnalyticsLevelDetails LevelDetails { get; private set; }
			public bool IsFavouritedByPlayer { get; private set; }
			public bool PlayerIsCreator { get; private set; }

			static RoundRespawnEvent() {
				CatapultAnalytics.EventPools.Prepool<RoundRespawnEvent>(2);
			}

			public void Clear() {
				MatchId = null;
				RoundId = null;
				LevelName = null;
				ModeName = null;
				LevelType = null;
				PrePosition = new Vector3();
				PostPosition = new Vector3();
				ElapsedRoundTime = 0f;
				GameManagerSpawnType = null;
				IsFinal = false;
				IsCreativeModeLevel = false;
				LevelDetails = new AnalyticsLevelDetails();
				IsFavouritedByPlayer = false;
				PlayerIsCreator = false;
			}

			/// <summary>
			/// Takes both positions from the caller. Mode and level type come from the same round
			/// id read once at the start.
			/// </summary>
			public static void TrackEvent(Vector3 prePosition, Vector3 postPosition) {
				var levelInfo = AnalyticsUtils.GetLevelInfo();
				var roundId = AnalyticsUtilsClient.GetRoundId();

				var ev = CatapultAnalytics.EventPools.Get<RoundRespawnEvent>();

				ev.MatchId = AnalyticsUtilsClient.GetEpisodeId();
				ev.RoundId = roundId;
				ev.LevelName = levelInfo.LevelId;
				ev.ModeName = AnalyticsUtilsClient.GetGameModeFromRoundId(roundId);
				ev.LevelType = AnalyticsUtilsClient.GetLevelTypeFromRoundId(roundId);
				ev.PrePosition = prePosition;
				ev.PostPosition = postPosition;
				ev.ElapsedRoundTime = AnalyticsUtilsClient.GetElapsedRoundTime();
				ev.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
				ev.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();
				ev.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

				// As in the other events, creative level details are fetched only when the level
				// is a creative one.
				if (ev.IsCreativeModeLevel)
				{
					ev.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
				}

				CatapultAnalytics.TrackEvent(ev);
			}

			/// <summary>
			/// Writes the pre- and post-respawn positions as separate keys so consumers can compare
			/// the two points.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict) {
				dict.Add("matchId", MatchId);
				dict.Add("roundId", RoundId);
				dict.Add("levelName", LevelName);
				dict.Add("modeName", ModeName);
				dict.Add("levelType", LevelType);
				dict.Add("prePosition", PrePosition);
				dict.Add("postPosition", PostPosition);
				dict.Add("elapsedRoundTime", ElapsedRoundTime);
				dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
				CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
			}
		}

		#endregion

		#region Start Event

		public partial class RoundStartEvent : IPooledAnalyticsEvent {
			/// <summary>
			/// Event type for the round-start payload. These properties hold the counts of players,
			/// party members, squads and squad players still in the round.
			/// </summary>
			public string EventType => "round:start";
			public EventPriority Priority => EventPriority.Normal;

			public string MatchId { get; private set; }
			public string RoundId { get; private set; }
			public string ShowId { get; private set; }
			public string LevelName { get; private set; }
			public string ModeName { get; private set; }
			public string LevelType { get; private set; }
			public int ParticipantIndex { get; private set; }
			public string LobbyType { get; private set; }
			public string DirectorId { get; private set; }
			public string SeasonId { get; private set; }
			public int RoundNumber { get; private set; }
			/// <summary>
			/// These counts describe how many participants remain when the round starts, split by
			/// player, party, squad and players in squads.
			/// </summary>
			public int PlayersRemaining { get; private set; }
			public int PlayersInPartyRemaining { get; private set; }
			public int SquadsRemaining { get; private set; }
			public int PlayersInSquadsRemaining { get; private set; }
		}

		#endregion

		#region Error Event

		public partial class RoundErrorEvent : IPooledAnalyticsEvent {
			/// <summary>
			/// Unlike the other events, this one returns the filled instance instead of submitting
			/// it, so the caller decides when to track it. errorType is stored as given. The
			/// time-attack and creative-mode handling matches the exit event.
			/// </summary>
			public static RoundErrorEvent CreateEvent(int roundNumber, string errorType, string eosLobbyType, int timeAttackRank, Dictionary<ushort, TimeAttackAnalyticsLapFinished> timeAttackAnalytics) {
				var ev = CatapultAnalytics.EventPools.Get<RoundErrorEvent>();
				ev.MatchId = AnalyticsUtilsClient.GetEpisodeId();
				ev.RoundId = AnalyticsUtilsClient.GetRoundId();
				ev.PreviousRoundId = AnalyticsUtilsClient.GetPreviousRoundId();
				ev.RoundNumber = roundNumber;
				ev.PreviousRoundNumber = AnalyticsUtilsClient.GetPreviousRoundNumber();
				ev.ElapsedRoundTime = AnalyticsUtilsClient.GetElapsedRoundTime();
				ev.ErrorType = errorType;
				ev.TimeAttackRuns = new List<object>();
				ev.LobbyType = AnalyticsUtilsClient.GetLobbyType();
				ev.ControllerType = AnalyticsUtilsClient.GetControllerType();
				// Time.time is Unity's seconds since the game started, so TimeCreated is relative
				// to the session, not a wall-clock time.
				ev.TimeCreated = Time.time;
				ev.EOSLobbyType = eosLobbyType;
				ev.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
				ev.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();
				ev.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

				// This builds the same run list as the exit and finish events, with the same guard
				// against an empty or null dictionary before Min.
				if (GlobalGameStateClient.Instance.IsTimeAttackGameMode) {
					if (timeAttackAnalytics != null && timeAttackAnalytics.Count > 0) {
						ev.TimeAttackRank = timeAttackRank;
						ev.TimeAttackBestTime = timeAttackAnalytics.Min(x => x.Value.ElapsedTimes.Sum());

						foreach (KeyValuePair<ushort, TimeAttackAnalyticsLapFinished> limit in timeAttackAnalytics) {
							var runDict = new Dictionary<string, object>
							{
								{ "runIndex", limit.Value.LapIndex },
								{ "startedAt", limit.Value.LapStartTime },
								{ "finishedAt", limit.Value.LapEndTime },
								{ "restartAt", limit.Value.LapRestTime },
								{ "bubblesCollected", limit.Value.Deductions.Length },
								{ "timerSecondsToFinish", limit.Value.ElapsedTimes.Sum() },
								{ "lastCheckpoint", limit.Value.ElapsedTimes.Length - 1 }
							};

							ev.TimeAttackRuns.Add(runDict);
						}
					}
				}

				if (ev.IsCreativeModeLevel) {
					ev.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
				}

				return ev;
			}

			/// <summary>
			/// Along with the shared round fields, it sends errorType and controllerType; it has no
			/// level name, mode or level type keys.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict) {
				dict.Add("matchId", MatchId);
				dict.Add("roundId", RoundId);
				dict.Add("previousRoundId", PreviousRoundId);
				dict.Add("roundNumber", RoundNumber);
				dict.Add("previousRoundNumber", PreviousRoundNumber);
				dict.Add("elapsedRoundTime", ElapsedRoundTime);
				dict.Add("errorType", ErrorType);
				dict.Add("lobbyType", LobbyType);
				dict.Add("controllerType", ControllerType);
				dict.Add("timeAttackRoundRank", TimeAttackRank);
				dict.Add("timeAttackBestTimeSeconds", TimeAttackBestTime);
				dict.Add("timeAttackRuns", TimeAttackRuns);
				dict.Add("eosLobbyType", EOSLobbyType);
				dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
				CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
			}
		}

		#endregion

		#region Feedback

		/// <summary>
		/// Payload for "round:feedback". It carries a rating given by the player together with the
		/// level info, season and round number.
		/// </summary>
		public class RoundFeedbackEvent : IPooledAnalyticsEvent {
			public string EventType => "round:feedback";
			public EventPriority Priority => EventPriority.Normal;

			public AnalyticsLevelInfo AnalyticsLevelInfo { get; private set; }
			public string SeasonId { get; private set; }
			public int RoundNumber { get; private set; }
			public int RatingGiven { get; private set; }

			static RoundFeedbackEvent() {
				CatapultAnalytics.EventPools.Prepool<RoundFeedbackEvent>(2);
			}

			/// <summary>
			/// A new AnalyticsLevelInfo replaces the previous one, so no level data from an earlier
			/// use carries over.
			/// </summary>
			public void Clear() {
				AnalyticsLevelInfo = new AnalyticsLevelInfo();
				SeasonId = null;
				RoundNumber = 0;
				RatingGiven = 0;
			}

			public static void TrackEvent(int ratingGiven, int roundNumber) {

				var feedbackEvent = CatapultAnalytics.EventPools.Get<RoundFeedbackEvent>();

				// The whole level-info object is stored; it is turned into its own dictionary only
				// in ToDictionary.
				feedbackEvent.AnalyticsLevelInfo = AnalyticsUtils.GetLevelInfo();
				feedbackEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
				feedbackEvent.RoundNumber = roundNumber;
				feedbackEvent.RatingGiven = ratingGiven;

				CatapultAnalytics.TrackEvent(feedbackEvent);
			}

			public void ToDictionary(Dictionary<string, object> dict) {

				// Level info is nested as a separate dictionary under "levelInfo" rather than
				// flattened into top-level keys like the other events.
				dict.Add("levelInfo", AnalyticsLevelInfo.ToDictionary());
				dict.Add("seasonId", SeasonId);
				dict.Add("roundNumber", RoundNumber);
				dict.Add("ratingGiven", RatingGiven);
			}
		}

		#endregion
	}

	#endregion

}
