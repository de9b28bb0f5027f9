/*
 * Keeps one player's time attack laps, with the last lap as the current one. On the server every
 * start, split, lap completion, bubble deduction and restart is passed to the callback given to
 * the constructor, together with the lap's full arrays. On the local client, RegisterTimeUpdate
 * applies those server values to the current lap. For the focused player it also broadcasts a
 * split event compared against the best finished lap. Best and sorted times come only from
 * finished laps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FG.Common
{
    public struct TimeAttackLocalSplitUpdated : Events.IEvent
    {
        public int                  Lap;
        public int                  Split;
        public float?               PrevBestSplit;
        public float                CurrentSplit;

        /// <summary>
        /// Negative means faster; a previous best of 20.0 against a current 19.5 gives -0.5, and no
        /// finished lap gives null.
        /// </summary>
        public float? SplitDif => PrevBestSplit.HasValue
            ? CurrentSplit - PrevBestSplit
            : (float?)null;
    }

    public class TimeAttackPlayerStats
    {
        public IGameStateView                               GameState                   => GameStateView.Instance;

        private uint                                        _remoteId;

        public int                                          Ranking                     { get; set; }   = 1;

        private List<TimeAttackLapData>                     _lapData                    = new List<TimeAttackLapData>();
        /// <summary>
        /// Last() throws on an empty list, but the constructor always adds a first lap.
        /// </summary>
        public TimeAttackLapData                            GetCurrentLap               => _lapData.Last();

        public float? GetBestLapTime
        {
            get
            {
                var lapList = _lapData.Where(t => t.LapState == TimeAttackLapState.Finished);
                // Returns null until a lap has finished.
                if (lapList != null && lapList.Count() > 0) return lapList.Min(x => x.CurrentLapTime);
                else return null;
            }
        }

        public float[] GetLapTimes
        {
            get
            {
                var lapList = _lapData.Where(t => t.LapState == TimeAttackLapState.Finished);
                // Times come in lap order; GetSortedLapTimes orders them fastest first.
                if (lapList != null && lapList.Count() > 0) return lapList.Select(c => c.CurrentLapTime)?.ToArray();
                else return null;
            }
        }

        public float[] GetSortedLapTimes
        {
            get
            {
                float[] lapList = GetLapTimes;
                if (lapList != null) return lapList.OrderBy(x => x).ToArray();
                else return null;
            }
        }

        /// <summary>
        /// Finished laps [10, 5, 0] and [9, 7, 0] give 9 for split 0 and 15 for split 1. A negative
        /// split gives null, and a split past the end counts the whole lap.
        /// </summary>
        public float? GetBestLapTimeWithSplit(int split)
        {
            if (split >= 0)
            {
                var lapList = _lapData
                       .Where(t => t.LapState == TimeAttackLapState.Finished)
                       .ToArray();

                if (lapList != null && lapList.Count() > 0) return lapList.Min(x => x.CurrentLapTimeUpToSplit(split));
            }
            return null;
        }

        /// <summary>
        /// Arguments are remote id, lap state, update type, lap index, elapsed splits, deductions
        /// and pause time.
        /// </summary>
        private Action<uint, TimeAttackLapState, TimeAttackUpdateType, ushort, float[], float[], float>
            OnTimeAttackTimeRegistered = null;

        public TimeAttackPlayerStats
        (
            uint remoteId,
            Action<uint, TimeAttackLapState, TimeAttackUpdateType, ushort, float[], float[], float> action
        )
        {
            _remoteId                   = remoteId;
            OnTimeAttackTimeRegistered  = action;

            // Lap 1 exists from the start and is announced as a Split update.
            AddNewLap(TimeAttackUpdateType.Split);
        }

        public void Update(float deltaTime)
        {
            foreach (var t in _lapData)
            {
                t.Update(deltaTime);
            }
        }

        /// <summary>
        /// Lap indexes start at 1. The single zero entry gives Update a split to add time to.
        /// </summary>
        private void AddNewLap(TimeAttackUpdateType type)
        {
            _lapData.Add
            (
                new TimeAttackLapData
                {
                    LapState         = TimeAttackLapState.NotStarted,
                    CurrentLapIndex  = (ushort)(_lapData.Count + 1),
                    ElapsedTime      = new List<float>() { 0f },
                    Deductions       = new List<float>() { 0f },
                    PauseTime        = 0f
                }
            );

            ServerSendTimeAttackupdate(GetCurrentLap, type);
        }

        /// <summary>
        /// Resets the same lap in place, keeping its index, and records the restart time in
        /// LapRestTime.
        /// </summary>
        private void RestartCurrentLap()
        {
            var lap = GetCurrentLap;
            if (lap != null)
            {
                lap.LapState        = TimeAttackLapState.NotStarted;
                lap.ElapsedTime     = new List<float>() { 0f };
                lap.Deductions      = new List<float>() { 0f };
                lap.PauseTime       = 0f;
                lap.LapRestTime     = GameState.GameplayTimeElapsed;
                ServerSendTimeAttackupdate(lap, TimeAttackUpdateType.Restart);
            }
        }

        /// <summary>
        /// Acts only on a lap that has not started, so repeated start calls are ignored.
        /// </summary>
        public void StartTrackingLap()
        {
            var lap = GetCurrentLap;
            if (lap != null && lap.LapState == TimeAttackLapState.NotStarted)
            {
                lap.LapState        = TimeAttackLapState.InProgress;
                lap.ElapsedTime[0]  = 0f;
                lap.Deductions      = new List<float>() { 0f };
                lap.PauseTime       = 0f;
                ServerSendTimeAttackupdate(lap);
            }
        }

        public void CompleteSplit()
        {
            var lap = GetCurrentLap;
            if (lap != null && lap.LapState == TimeAttackLapState.InProgress)
            {
                // The added zero closes the running split and opens the next one, because Update
                // adds time only to the last element.
                lap.ElapsedTime.Add(0f);
                ServerSendTimeAttackupdate(lap);
            }
        }

        public void CompleteLap()
        {
            var lap = GetCurrentLap;
            if (lap != null && lap.LapState == TimeAttackLapState.InProgress)
            {
                lap.LapState            = TimeAttackLapState.Finished;
                // A finished lap also ends with a zero entry, so a lap with two splits stores
                // three values.
                lap.ElapsedTime.Add(0f);
                lap.PauseTime           = 0f;
                ServerSendTimeAttackupdate(lap);
            }
        }

        public void HandleBubbleTime(float value)
        {
            var lap = GetCurrentLap;
            if (lap != null && lap.LapState == TimeAttackLapState.InProgress)
            {
                // The bonus is logged as a deduction and added to PauseTime, so the clock stops
                // for that long.
                lap.Deductions.Add(value);
                lap.PauseTime += value;
                ServerSendTimeAttackupdate(lap, TimeAttackUpdateType.Bubble);
            }
        }

        private void SetCurrentLapData(TimeAttackLapState lapState, TimeAttackUpdateType updateType, float[] elapsedTimes, float[] deductions, float pauseTime)
        {
            var lap = GetCurrentLap;
            if (lap != null)
            {
                lap.LapState            = lapState;
                // The lists are replaced with copies of the server arrays rather than merged.
                lap.ElapsedTime         = elapsedTimes.ToList();
                lap.Deductions          = deductions.ToList();
                lap.PauseTime           = pauseTime;

                if (updateType == TimeAttackUpdateType.Split)
                {
                    switch (lapState)
                    {
                        case TimeAttackLapState.InProgress:
                        {
                            // A Split update in progress with one element is the start of the lap,
                            // so the lap start time is stamped then.
                            if (elapsedTimes.Length == 1) lap.LapStartTime = GameState.GameplayTimeElapsed;
                        }
                        break;
                        case TimeAttackLapState.Finished:
                        {
                            lap.LapEndTime = GameState.GameplayTimeElapsed;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// An in-progress lap restarts in place, a finished lap is followed by a new lap, and a lap
        /// that has not started is left as it is.
        /// </summary>
        public void ResetPlayer()
        {
            var lap = GetCurrentLap;
            if (lap != null)
            {
                switch (lap.LapState)
                {
                    case TimeAttackLapState.InProgress: RestartCurrentLap(); break;
                    case TimeAttackLapState.Finished:   AddNewLap(TimeAttackUpdateType.Restart); break;
                }
            }
        }

        private void ServerSendTimeAttackupdate(TimeAttackLapData lap, TimeAttackUpdateType updateType = TimeAttackUpdateType.Split)
        {
            // Only the server reports changes, so clients that apply received data do not echo it
            // back.
            if (GameState.IsGameServer)
            {
                OnTimeAttackTimeRegistered?.Invoke(_remoteId, lap.LapState, updateType, lap.CurrentLapIndex, lap.ElapsedTime.ToArray(), lap.Deductions.ToArray(), lap.PauseTime);
            }
        }

        public void RegisterTimeUpdate(TimeAttackLapState nextLapState, TimeAttackUpdateType updateType, ushort lapIndex, float[] elapsedTimes, float[] deductions, float pauseTime, bool isFocused)
        {
            if (GameState.IsLocalGameClient)
            {
                // A restart is rebuilt locally from the current lap state; the arrays sent with it
                // are not used.
                if (updateType == TimeAttackUpdateType.Restart)
                {
                    ResetPlayer();
                }
                else if (updateType == TimeAttackUpdateType.Bubble)
                {
                    SetCurrentLapData(nextLapState, updateType, elapsedTimes, deductions, pauseTime);
                }
                else
                {
                    bool hasNewSplit                = isFocused && nextLapState == TimeAttackLapState.InProgress;

                    float? prevSplit                = null;
                    // The last element is the newly opened split, so [10, 6, 0] makes 1 the index
                    // of the split just crossed.
                    int latestSplitIdx              = elapsedTimes.Length - 2;

                    // The best is read from finished laps before the new data replaces the current
                    // lap.
                    if (hasNewSplit) prevSplit = GetBestLapTimeWithSplit(latestSplitIdx);

                    SetCurrentLapData(nextLapState, updateType, elapsedTimes, deductions, pauseTime);

                    // A start update has one element, which gives -1 here, so no event is sent.
                    // Lap completions are not InProgress, so they send none either.
                    if (hasNewSplit && latestSplitIdx >= 0)
                    {
                        // Sums every value including the trailing zero: [10, 6, 0] gives 16, the
                        // cumulative time compared with the best time up to split 1.
                        float currentSplit = elapsedTimes.Sum();
                        var splitData = new TimeAttackLocalSplitUpdated()
                        {
                            Lap             = lapIndex,
                            Split           = elapsedTimes.Length - 1,
                            PrevBestSplit   = prevSplit,
                            CurrentSplit    = currentSplit
                        };
                        Events.Broadcaster.Instance.Broadcast(splitData);
                    }
                }
            }
        }
    }
}
