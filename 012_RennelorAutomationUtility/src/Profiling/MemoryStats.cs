/*
 * Tracks peak allocated and reserved memory, in bytes, from Unity's Profiler. Constructing it with
 * tracking enabled records the current totals as a baseline. Each later Track call raises either
 * value when the live total is higher. Clear drops both to zero without stopping tracking, so the
 * next Track adopts the current totals.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace Rennelor.Automation.Utility.Profiling
{
    public class MemoryStats
    {
        private bool isTracking = false;
        private long _allocatedMemory = 0;
        public long AllocatedMemory { get { return _allocatedMemory; } }

        private long _reservedMemory = 0;
        public long ReservedMemory { get { return _reservedMemory; } }

        public MemoryStats(bool isEnabled = true)
        {
            if (isEnabled)
            {
                StartTracking();
            }
        }

        public void TakeSnapshot()
        {
            long allocatedMemory = Profiler.GetTotalAllocatedMemoryLong();
            long reservedMemory = Profiler.GetTotalReservedMemoryLong();

            _allocatedMemory = allocatedMemory;
            _reservedMemory = reservedMemory;

            // Bytes are divided by 1024*1024 for the log, so 52428800 bytes reads as 50.00MB.
            Debug.Log("Total Allocated Memory: " + (AllocatedMemory / (1024f * 1024f)).ToString("0.00")
                + "MB, Total Reserved Memory: " + (ReservedMemory / (1024f * 1024f)).ToString("0.00") + "MB, ");
        }

        public void StartTracking()
        {
            Debug.Log("Started Tracking Memory");
            TakeSnapshot();
            isTracking = true;
        }

        public void Track()
        {
            // Until StartTracking has run, Track leaves both values untouched.
            if(isTracking)
            {
                UpdatePeakValues();
            }
        }

        public void UpdatePeakValues()
        {
            // Values only rise here; lowering them takes Clear or TakeSnapshot.
            if(Profiler.GetTotalAllocatedMemoryLong() > _allocatedMemory)
            {
                _allocatedMemory = Profiler.GetTotalAllocatedMemoryLong();
            }
            if(Profiler.GetTotalReservedMemoryLong() > _reservedMemory)
            {
                _reservedMemory = Profiler.GetTotalReservedMemoryLong();
            }
        }

        public void Clear()
        {
            _allocatedMemory = 0;
            _reservedMemory = 0;
        }
    }
}
