/*
 * Holds one lap's timing. ElapsedTime lists per-split durations whose last element is the split
 * now running, so the lap time is their sum. Update adds frame time to that last element only
 * while the lap is in progress. It first uses up any PauseTime, which lets time bonuses stop the
 * clock.
 */
using System.Collections.Generic;
using System.Linq;

namespace FG.Common
{
    public class TimeAttackLapData
    {
        public TimeAttackLapState           LapState                    { get; set; }
        public List<float>                  ElapsedTime                 { get; set; }   = new List<float>();
        public List<float>                  Deductions                  { get; set; }   = new List<float>();
        public float                        PauseTime                   { get; set; }   = 0f;
        public float                        LapStartTime                { get; set; }   = 0f;
        public float                        LapEndTime                  { get; set; }   = 0f;
        public float                        LapRestTime                 { get; set; }   = 0f;
        public ushort                       CurrentLapIndex             { get; set; }
        
        public IGameStateView               GameState                   => GameStateView.Instance;
        
        public float GetSplitTime(int idx) => ElapsedTime[idx];

        public float CurrentLapTime => ElapsedTime.Sum();
        /// <summary>
        /// For ElapsedTime [12, 8, 3], split 1 gives 20.
        /// </summary>
        public float CurrentLapTimeUpToSplit(int split) => ElapsedTime.Take(split + 1).Sum();

        public void Update(float deltaTime)
        {
            switch (LapState)
            {
                case TimeAttackLapState.InProgress:
                {
                        if (PauseTime > 0f)
                        {
                            // With PauseTime 0.5 and deltaTime 0.8, PauseTime drops to -0.3, and
                            // that 0.3 of the frame after the pause ended is added below.
                            PauseTime -= deltaTime;
                            if (PauseTime < 0)
                            {
                                ElapsedTime[ElapsedTime.Count - 1] += (-PauseTime);
                                PauseTime = 0f;
                            }
                        }
                        else
                        {
                            // Needs at least one element, since an empty list makes Count - 1
                            // invalid.
                            ElapsedTime[ElapsedTime.Count - 1] += deltaTime;
                        }
                    }
                    break;
                case TimeAttackLapState.NotStarted:
                case TimeAttackLapState.Finished:
                    // Do nothing
                    break;
            }
        }
    }
}
