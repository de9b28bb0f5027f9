using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common;
using Levels.TimeAttack;
using LiveOps.TimeAttack;

namespace BrisaRa
{
	/// <summary>
	/// Thin client-side wrapper over TimeAttackManager. Every query returns a neutral default
	/// (null, 0, Easy) until SetTimeAttackManager has been given a time attack game mode.
	/// </summary>
	public class TimeAttackScoreManager
	{
		// Time attack items
		private int _lastQualifyPosition = 0;

		private TimeAttackManager _timeAttackManager = null;
		private GameRules _gameRules = null;

		public uint LocalPlayer
		{
			get
			{
				if (Singleton<GlobalGameStateClient>.Instance?.ClientPlayerManager?.LocalPlayer_ReadOnly != null)
				{
			  		return Singleton<GlobalGameStateClient>.Instance.ClientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID;
				}
				return 0;
			}
		}

		/// <summary>
		/// Both lists are reused between calls, so callers must not hold on to a returned list
		/// across calls. Keys are zero-based positions in the sorted scores.
		/// </summary>
		private readonly SortedList<int, TimeAttackUI.TimeAttackEntryUI> _allTimeAttackTimes = new SortedList<int, TimeAttackUI.TimeAttackEntryUI>(5);
		private readonly SortedList<int, TimeAttackUI.TimeAttackEntryUI> _playerFilterTimeAttackTimes = new SortedList<int, TimeAttackUI.TimeAttackEntryUI>(5);

		public void SetTimeAttackManager(TimeAttackManager tam, GameRules gameRules)
		{
			GDbg.DebugLog($"TimeAttackScoreManager.SetTimeAttackManager");
			// In any other game mode both references keep their previous values, so the guards in
			// CreatePlayer, RemovePlayer and RegisterTime still see the old rules until Reset.
			if (gameRules.IsTimeAttackGameMode)
			{
				_timeAttackManager = tam;
				_gameRules = gameRules;
				if (!_timeAttackManager)
				{
					GDbg.DebugLogError($"TimeAttackScoreManager.SetTimeAttackManager - TimeAttackManager is null");
				}
			}
		}

		public void CreatePlayer(MIVAREXNetObject pNetObject, NetworkPlayerDataClient clientPlayerData)
		{
			if (_timeAttackManager == null || _gameRules == null || !_gameRules.IsTimeAttackGameMode)
			{
				return;
			}

			//add participant with the fgcc back from the client player data object
			_timeAttackManager.OnParticipantAdded(clientPlayerData.remotePlayerID, clientPlayerData.fgcc, null);
			if (clientPlayerData.isLocalPlayer)
			{
				_timeAttackManager.TimeAttackItemManager.LocalPlayer = pNetObject;
			}
		}

		public void RemovePlayer(uint remoteId)
		{
			if (_timeAttackManager == null || _gameRules == null || !_gameRules.IsTimeAttackGameMode)
			{
				return;
			}
			
			_timeAttackManager.OnParticipantRemoved(remoteId);
			Events.Broadcaster.Instance.Broadcast(new TimeAttackOnParticipantRemoved());
		}

		public void Reset()
		{
			// Only the rules are dropped. The manager reference stays set, so GetPlayerStats and
			// the other getters still answer from the old manager after Reset.
			_gameRules = null;
			_allTimeAttackTimes.Clear();
			_playerFilterTimeAttackTimes.Clear();
		}
		public void RegisterTime(uint focusedRemoteId, uint remoteId, TimeAttackLapState lapState, TimeAttackUpdateType type, ushort lapIndex, float[] elapsedTimes, float[] deductions, float pauseTime)
		{
			if (_timeAttackManager == null || _gameRules == null || !_gameRules.IsTimeAttackGameMode)
			{
				return;
			}
			
			bool isRemoteFocused = focusedRemoteId == remoteId;
			// This tests whether the focused player is the local one, not whether the updated
			// player is. Combined with isRemoteFocused it means the update is the local player's
			// own.
			bool isLocalPlayer = focusedRemoteId == LocalPlayer;
			
			{
				//Update score 
				_timeAttackManager.TryRegisterTime(remoteId, lapState, type, lapIndex, elapsedTimes, deductions, pauseTime, isRemoteFocused);

				if (isRemoteFocused)
				{
					if (type == TimeAttackUpdateType.Bubble)
					{
						Events.Broadcaster.Instance.Broadcast<TimeAttackItemCollectedEvent>(new TimeAttackItemCollectedEvent {
							// The deductions array holds the pause time in its last index, so we can
							// just pass the value directly to this event (KTF-48295)...
							pauseTime = deductions[deductions.Length - 1]
						});
					}
					
					if (type == TimeAttackUpdateType.Split && lapState == TimeAttackLapState.Finished)
					{
						// A lap time is the sum of its split times. For example splits of 10.5 and
						// 12.25 give 22.75.
						float lapTime = elapsedTimes.Sum();
						float? bestLapTime = GetPlayerStats(remoteId).GetBestLapTime;

						// A null best lap, meaning no completed lap yet, always plays the plain
						// stop sound. A time equal to the best still counts as a best time.
						if(bestLapTime != null && lapTime <= bestLapTime)
						{
							AudioManager.PlayOneShot(AudioManager.EventMasterData.TimeAttackBestTime, Vector3.zero);
						}
						else
						{
							AudioManager.PlayOneShot(AudioManager.EventMasterData.TimeAttackTimeStop, Vector3.zero);
						}
					}

					// A single elapsed entry marks the first start of the run, so the audio
					// parameters reset only once and not on every later lap start.
					if(type == TimeAttackUpdateType.Split && lapState == TimeAttackLapState.InProgress && elapsedTimes.Length == 1)
					{
						FG.Common.Audio.AudioMixing.Instance.ResetTimeAttackParams();
						AudioManager.PlayOneShot(AudioManager.EventMasterData.TimeAttackTimeStart, Vector3.zero);
					}

					// If the score updated is local player then notify the lap state
					if (isLocalPlayer)
					{
						Events.Broadcaster.Instance.Broadcast<TimeAttackLapStateUpdated>(new TimeAttackLapStateUpdated { 
							LapState = lapState
						});
						
						// Update the player's race time when they finish a lap by using the last 
						// value of the elapsed race time.
						if (lapState == TimeAttackLapState.Finished)
						{
							Events.Broadcaster.Instance.RaiseEvent(new OnLocalPlayerTimeAttackResetRequest());

							float? time = GetTimeAttackTime(remoteId);
							if (time != null)
							{
								Events.Broadcaster.Instance.Broadcast(new TimeAttackRegisterTimeEvent
								{
									TimeAttackTime = (int) System.Math.Ceiling(time.Value),
								});
							}

							// When a lap is completed, analytics are captured and broadcasted
							TimeAttackPlayerStats playerStats = GetPlayerStats(remoteId);
							if (playerStats != null)
							{
								Events.Broadcaster.Instance.Broadcast(new TimeAttackAnalyticsLapFinished 
								{
									LapStartTime = playerStats.GetCurrentLap.LapStartTime,
									LapEndTime = playerStats.GetCurrentLap.LapEndTime,
									LapRestTime = playerStats.GetCurrentLap.LapRestTime,
									LapIndex = lapIndex,
									Deductions = deductions,
									ElapsedTimes = elapsedTimes,
								});
							}
						}
					}
				}

				//broadcast message to update overall player positions - Or not just for the local player as we show everyone in nametags
				if (type != TimeAttackUpdateType.Restart && lapState == TimeAttackLapState.Finished)
				{
					// This uses the local player's ranking even when another player's time
					// arrived, and it is skipped if the local player has no stats.
					TimeAttackPlayerStats localPlayerStats = GetPlayerStats(LocalPlayer);
					if (localPlayerStats != null)
					{
						Events.Broadcaster.Instance.Broadcast<TimeAttackRankingUpdated>(new TimeAttackRankingUpdated { LocalPlayerRank = localPlayerStats.Ranking });
					}
				}
			}
		}

		public void UpdateQualificationCount(int updatedRequiredQualifierCount)
		{
			_lastQualifyPosition = updatedRequiredQualifierCount;
		}

		public TimeAttackPlayerStats GetPlayerStats(uint remoteId)
		{
			if (_timeAttackManager == null)
			{
				return null;
			}
			return _timeAttackManager.GetPlayerStats(remoteId);
		}

		public float? GetTimeAttackTime(uint remoteId)
		{
			if (_timeAttackManager == null)
			{
				return null;
			}
			return _timeAttackManager.GetTimeAttackTime(remoteId);
		}

		public int GetPlayerRanking(uint remoteId)
		{
			if (_timeAttackManager == null)
			{
				return 0;
			}
			return _timeAttackManager.GetPlayerRanking(remoteId);
		}

		public TimeAttackDifficulty GetTimeAttackItemDifficulty(float value)
		{
			if (_timeAttackManager == null)
			{
				return TimeAttackDifficulty.Easy;
			}
			return _timeAttackManager.GetTimeAttackItemDifficulty(value);
		}

		public SortedList<int, TimeAttackUI.TimeAttackEntryUI> GetAllTimeAttackScoresForUI()
		{
			if (_timeAttackManager == null)
			{
				return null;
			}
			return GetAllTimeAttackScoresForUI(_timeAttackManager.SortedScores);
		}

		public SortedList<int, TimeAttackUI.TimeAttackEntryUI> GetAllTimeAttackScoresForUI(List<TimeAttackTimes> timeAttackOrderedScores)
		{
			_allTimeAttackTimes.Clear();

			var lastSplit = -1f;
			var tiedPositionText = "";
			// _lastQualifyPosition is a count and this is a zero-based index. For example 3
			// qualifiers give index 2, and a count of 0 clamps to index 0.
			var lastQualifyPosition = Mathf.Max(0, _lastQualifyPosition - 1);
			var lastQualifyPositionTime = -1f;

			for (var i = 0; i < timeAttackOrderedScores.Count; i++)
			{
				var time = GetTimeAttackTime(timeAttackOrderedScores[i].remoteId);

				if (time == null)
				{
					// "Racing | Racing For Last | Racing to be eliminated | Racing Tied. Still Racing"
					tiedPositionText = $"={GetLocalisedString(timeAttackOrderedScores.Count)}";
				}
				else if (TimeAttackManager.IsTimeZero(time.Value - lastSplit))
				{
					// "Tied with 1st Place | Tied with 46th Place", for example
					tiedPositionText = (tiedPositionText.StartsWith("=")) ? tiedPositionText : ($"={tiedPositionText}");
					// This rewrites the earlier entry so both tied rows show the "=" label. It
					// relies on i-1 having been added, which holds because entry 0 can never match
					// the -1 start value.
					_allTimeAttackTimes[i - 1].positionString = tiedPositionText;
				}
				else
				{
					// "1st Place", for example
					tiedPositionText = GetLocalisedString(i + 1);
				}

				_allTimeAttackTimes.Add(i, new TimeAttackUI.TimeAttackEntryUI
				{
					remoteId = timeAttackOrderedScores[i].remoteId,
					positionString = tiedPositionText,
					position = i,
					time = time,
					isInDangerPosition = i > lastQualifyPosition || time == null
				});

				lastSplit = time == null ? -1f : time.Value;
				if (i == lastQualifyPosition)
					lastQualifyPositionTime = time == null ? -1f : time.Value;
			}

			// Detect and mark ties at the danger position
			bool isDangerPositionATie = false;
			foreach (var kvp in _allTimeAttackTimes)
			{
				// Anyone behind the cutoff whose time equals the last qualifier's time is shown as
				// tie-eliminated rather than in danger.
				if (kvp.Key > lastQualifyPosition && kvp.Value.time != null && TimeAttackManager.IsTimeZero(lastQualifyPositionTime - kvp.Value.time.Value))
				{
					kvp.Value.isInTieEliminatedPosition = true;
					kvp.Value.isInDangerPosition = false;
					isDangerPositionATie = true;
				}
			}
			if (isDangerPositionATie)
			{
				// Clear the danger position if the left alive position is tied to the last qualifier position
				_allTimeAttackTimes[lastQualifyPosition].isInDangerPosition = false;
				_allTimeAttackTimes[lastQualifyPosition].isInTieEliminatedPosition = true;
			}
				
			return _allTimeAttackTimes;
		}		

		// Returns at most 5 players
		// - The ones directly above and below the UserId one
		// - The first place and the of the list to all qualified and not qualified ones

		public SortedList<int, TimeAttackUI.TimeAttackEntryUI> GetTimeAttackFilteredScores(SortedList<int, TimeAttackUI.TimeAttackEntryUI> allTimeAttackTimes, uint remoteId)
		{
			// Five is the dashboard size. When the list already fits, it is returned as is, not
			// copied.
			if (allTimeAttackTimes.Count <= 5)
			{
				// There is no need to filter, as all players can fit in the Dashboard
				return allTimeAttackTimes;
			}

			_playerFilterTimeAttackTimes.Clear();

			var index_UserId = -1;
			var index_firstNotQualifiedPosition = -1;
			for (var i = 0; i < allTimeAttackTimes.Count; i++)
			{
				if (allTimeAttackTimes[i].remoteId == remoteId && index_UserId == -1)
				{
					index_UserId = i;
				}
				
				if (allTimeAttackTimes[i].isInDangerPosition && index_firstNotQualifiedPosition == -1)
				{
					// minus one because we added the front racer first
					index_firstNotQualifiedPosition = i - 1;
				}
			}

			// Add the leader
			_playerFilterTimeAttackTimes.Add(0, allTimeAttackTimes[0]);

			// Add the user's position if it is not the leader
			if (index_UserId > 0)
			{
				_playerFilterTimeAttackTimes.Add(index_UserId, allTimeAttackTimes[index_UserId]);
			}

			// Add the ones before and after the user's position
			if (index_UserId > 1 && allTimeAttackTimes.ContainsKey(index_UserId - 1))
			{
				// If there is space, add the user's above
				_playerFilterTimeAttackTimes.Add(index_UserId - 1, allTimeAttackTimes[index_UserId - 1]);
			}
			// When remoteId is not found, index_UserId is -1, so no neighbours are added and the
			// first fill loop does nothing. The second loop then fills from index 1.
			if (index_UserId >= 0 && allTimeAttackTimes.ContainsKey(index_UserId + 1))
			{
				// If there is space, add the user's below
				_playerFilterTimeAttackTimes.Add(index_UserId + 1, allTimeAttackTimes[index_UserId + 1]);
			}

			// Add the last qualified position if special
			if (index_firstNotQualifiedPosition > 0 && !_playerFilterTimeAttackTimes.ContainsKey(index_firstNotQualifiedPosition))
			{
				_playerFilterTimeAttackTimes.Add(index_firstNotQualifiedPosition, allTimeAttackTimes[index_firstNotQualifiedPosition]);
			}

			// The entries added so far can number at most 4: the leader, the user, two neighbours
			// and the last qualifier, with overlaps removed. Because of that spaceLeft is never
			// below 1 here.
			var spaceLeft = 5 - _playerFilterTimeAttackTimes.Count;

			// The fill works upward from two places above the user towards the leader, then
			// downward below the user. Slots go to players nearest the user first.
			for (var i = index_UserId - 2; i > 0 && spaceLeft > 0; i--)
			{
				if (!_playerFilterTimeAttackTimes.ContainsKey(i))
				{
					_playerFilterTimeAttackTimes.Add(i, allTimeAttackTimes[i]);
					spaceLeft--;
				}
			}

			for (var i = index_UserId + 2; i < allTimeAttackTimes.Count && spaceLeft > 0; i++)
			{
				if (!_playerFilterTimeAttackTimes.ContainsKey(i))
				{
					_playerFilterTimeAttackTimes.Add(i, allTimeAttackTimes[i]);
					spaceLeft--;
				}
			}

			return _playerFilterTimeAttackTimes;
		}

		// Returns: TimeAttackEntryUI or Null
		public TimeAttackUI.TimeAttackEntryUI GetTimeAttackScoreEntryUI(uint remoteId)
		{
			foreach (var kvp in _allTimeAttackTimes)
			{
				if (kvp.Value.remoteId == remoteId)
				{
					return kvp.Value;
				}
			}
			// We can't find the data for the user
			GDbg.DebugLogWarning($"[TimeAttackClientManager:GetTimeAttackScoreEntryUI] - No scores for the remoteId:{remoteId}");
			return null;
		}	

		private LocalisedStrings _localisedStrings;
		public void SetLocalisedStrings(LocalisedStrings localisedStrings)
		{
			_localisedStrings = localisedStrings;
		}

		private string GetLocalisedString(int position)
		{
			if (_localisedStrings == null)
			{
				// This fallback text shows when no localisation table has been set, instead of
				// throwing.
				return $"Err {position}";
			}
			return _localisedStrings.GetString($"squads_position_{position}");
		}		
	}
}
