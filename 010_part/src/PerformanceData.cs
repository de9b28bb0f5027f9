/*
 * Samples frame rate and keeps a record of profiling sessions, as an editor-creatable asset.
 * ResetPerformanceVars must run before sampling begins. UpdatePerformanceVars is then called each
 * frame and, once per delay interval, folds that frame's FPS into a running average, minimum and
 * maximum. Results are nested as SessionData holding DataPerLevel entries, which hold DataInstance
 * snapshots, all collected in _infoDump.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "QuickPlay Profiling/Performance Data")]
public class PerformanceData : ScriptableObject
{
    public struct Stats
    {
        public float _currentFPS;
        public float _avgFPS;
        public float _highestFPS;
        public float _lowestFPS;
        public int _totalFrames;
        public int _avgBatches;
        public int _totalBatches;
        public int _avgDrawCalls;
        public int _totalDrawCalls;
    }
    public Stats _stats;
    public List<SessionData> _infoDump = new List<SessionData>();
    public float _delayTime = 0.5f;
    float _delayTimer = 0f;

    void CalculateAverageFPS()
    {
        _stats._totalFrames++;
        // This is an incremental mean. With an average of 60 over one frame, a second sample of 30
        // gives 60 + (30 - 60) / 2 = 45.
        _stats._avgFPS += (_stats._currentFPS - _stats._avgFPS) / _stats._totalFrames;
    }

    public void ResetPerformanceVars()
    {
        // Starting the timer at the delay makes the next update take a sample straight away.
        _delayTimer = _delayTime;
        _stats._totalFrames = 0;
        _stats._currentFPS = 1.0f / Time.unscaledDeltaTime;
        // With the count at zero, the first sample's divisor is 1, so that sample replaces this
        // seed completely.
        _stats._avgFPS = _stats._currentFPS;
        _stats._highestFPS = 0.0f;
        // These extreme starting values make the first sample both the highest and the lowest.
        _stats._lowestFPS = float.MaxValue;
        _stats._totalBatches = 0;
        _stats._totalDrawCalls = 0;
        _stats._avgBatches = 0;
        _stats._avgDrawCalls = 0;
    }

    public void UpdatePerformanceVars()
    {
        _delayTimer += Time.unscaledDeltaTime;
        if (_delayTimer > _delayTime)
        {
            // Uses only the current frame's time, not an average over the interval.
            _stats._currentFPS = 1.0f / Time.unscaledDeltaTime;
            CalculateAverageFPS();
            if (_stats._highestFPS < _stats._currentFPS)
            {
                _stats._highestFPS = _stats._currentFPS;
            }
            if (_stats._lowestFPS > _stats._currentFPS)
            {
                _stats._lowestFPS = _stats._currentFPS;
            }
            _delayTimer = 0.0f;
        }
    }

    public void SavePerformanceData(SessionData data)
    {
        _infoDump.Add(data);
    }

    [System.Serializable]
    public class DataPerLevel
    {
        [SerializeField]
        string _levelName;
        public List<DataInstance> data = new List<DataInstance>();

        public DataPerLevel(string name)
        {
            _levelName = name;
        }

        public string GetLevelName()
        {
            return _levelName;
        }
    }

    [System.Serializable]
    public struct DataInstance
    {
        [SerializeField] public float _avgFPS;
        [SerializeField] public float _lowestFPS;
        [SerializeField] public float _highestFPS;
        [SerializeField] int _batches;
        [SerializeField] public int _drawCalls;

        public DataInstance(float avg, float lowest, float highest, int batches, int draws)
        {
            _avgFPS = avg;
            _lowestFPS = lowest;
            _highestFPS = highest;
            _batches = batches;
            _drawCalls = draws;
        }

        /// <summary>
        /// Copies the averaged batch and draw-call figures, not the totals.
        /// </summary>
        public DataInstance(Stats stats)
        {
            _avgFPS = stats._avgFPS;
            _lowestFPS = stats._lowestFPS;
            _highestFPS = stats._highestFPS;
            _batches = stats._avgBatches;
            _drawCalls = stats._avgDrawCalls;
        }
    }

    [System.Serializable]
    public class SessionData
    {
        public int _numPlayers;
        public bool _randCostumesOn;
        public List<DataPerLevel> data = new List<DataPerLevel>();

        public SessionData(int players, bool costumes)
        {
            _numPlayers = players;
            _randCostumesOn = costumes;
        }
    }
}
