/*
 * Keeps a fixed-capacity, densely packed list of ILODAware subscribers and works out a visual and
 * a logical LOD level for each one in a parallel job. ScheduleLODCalculations copies subscriber
 * positions and extents into persistent native arrays, sets camera and player data on the job and
 * schedules it. UpdateLODs then completes that job, caps how many subscribers may stay at the
 * highest level, pushes the levels to the subscribers and by default schedules the next round, so
 * each call applies results computed on the previous call. Native memory is released by Dispose or
 * the finalizer, after any pending job completes.
 */
using System;
using MIVAREX.Utility;
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

namespace FG.Common.LODs
{
    public sealed class LodJobsManager : IDisposable
    {
        /// <summary>
        /// Capacity of the subscriber array and of every native buffer; Subscribe refuses new
        /// entries once this many are active.
        /// </summary>
        public const int LODSubscribersCountLimit = 500;
        private const  int MinCpuCores = 2;
        private const  int MinJobBatchSize = 4;

        /// <summary>
        /// Slots 0 to _activeSubscribers-1 are always filled, and a subscriber's slot equals its
        /// LODSubscribeIndex and its index in the native arrays.
        /// </summary>
        private readonly   ILODAware[]       _subscribers;
        /// <summary>
        /// The four native buffers are handed to _job in the constructor, so the job reads
        /// positions and extents and writes results at the same index as the subscriber slot.
        /// </summary>
        private            NativeArray<float3>  entityPositions;
        private            NativeArray<float3>  entityExtents;
        private            NativeArray<byte>    lodResult;
        private            NativeArray<byte>    logicalLodResult;

        private LodCalculationJob _job;
        private JobHandle         jobHandle;
        /// <summary>
        /// True from scheduling until completion; it gates both UpdateLODs applying results and the
        /// Complete call before release.
        /// </summary>
        private bool              calculationScheduled;
        private int               _activeSubscribers = 0;
        private readonly int       _maxSubscribers    = 0;
        /// <summary>
        /// A value of 0 means no cap, as handled in UpdateLODs.
        /// </summary>
        private int               _maxHighLods              = 0;
        private int               _maxHighLogicalLods       = 0;

        private Transform _cameraTransform;
        private Transform _playerTransform;
        private int       _cpuCoresCount;

        /// <summary>
        /// Byte levels the job writes and that are cast to LodLevel; 0 is the highest quality and 1
        /// is the level that over-cap entries are lowered to.
        /// </summary>
        private const byte highLod = 0;
        private const byte medLod  = 1;
        /// <summary>
        /// Forces all LODs to use highest possible quality
        /// </summary>
        public bool ForceHighLod { get; set; } = false;
        public bool HasCamera => _cameraTransform != null;
        

        public LodJobsManager(float mediumDistance, float lowDistance, float offDistance, float logicalMedium, float logicalLow, float logicalOff)
        {
            _subscribers = new ILODAware[LODSubscribersCountLimit];
            _maxSubscribers    = LODSubscribersCountLimit;

            entityPositions = new NativeArray<float3>(LODSubscribersCountLimit, Allocator.Persistent);
            entityExtents   = new NativeArray<float3>(LODSubscribersCountLimit, Allocator.Persistent);
            lodResult       = new NativeArray<byte>(LODSubscribersCountLimit, Allocator.Persistent);
            logicalLodResult = new NativeArray<byte>(LODSubscribersCountLimit, Allocator.Persistent);
            _job  = new LodCalculationJob();

            SetDistances(mediumDistance, lowDistance, offDistance, logicalMedium, logicalLow, logicalOff);
            _job.cameraPos = float3.zero;
            _job.cameraDir = float3.zero;
            _job.playerPos = float3.zero;
            _job.entityPositions = entityPositions;
            _job.entityExtents = entityExtents;
            _job.lodResult = lodResult;
            _job.logicalLodResult = logicalLodResult;
            // Clamped to at least two so the batch-size division in ScheduleLODCalculations has a
            // sane divisor even if the platform reports one core.
            _cpuCoresCount = math.max(MinCpuCores, SystemInfo.processorCount);
        }

        /// <summary>
        /// Distances are stored squared so the job can compare against squared distances, e.g.
        /// medium 20 is kept as 400; changes take effect from the next schedule.
        /// </summary>
        public void SetDistances(float medium, float low, float off, float logicalMedium, float logicalLow, float logicalOff)
        {
            _job.mediumDistanceSqd = medium * medium;
            _job.lowDistanceSqd    = low * low;
            _job.offDistanceSqd    = off * off;

            _job.logicalMediumDistanceSqd = logicalMedium * logicalMedium;
            _job.logicalLowDistanceSqd    = logicalLow * logicalLow;
            _job.logicalOffDistanceSqd    = logicalOff * logicalOff;
        }

        /// <summary>
        /// Passing 0 for either limit turns that cap off.
        /// </summary>
        public void SetMaxLods(int maxHighLods, int maxHighLogicalLods)
        {
            _maxHighLods              = maxHighLods;
            _maxHighLogicalLods       = maxHighLogicalLods;
        }

        public void SetCameraTransform(Transform cameraTransform)
        {
            _cameraTransform = cameraTransform;
        }
        
        public void SetPlayerTransform(Transform playerTransform)
        {
            _playerTransform = playerTransform;
        }

        /// <summary>
        /// The capacity check runs before the duplicate check, and a subscriber is added only if
        /// its LODSubscribeIndex is -1; any other value counts as already subscribed.
        /// </summary>
        public void Subscribe(ILODAware subscriber)
        {
            if(_activeSubscribers == _maxSubscribers)
            {
                GDbg.DebugLogWarning($"[LodJobsManager] Trying to Subscribe() {subscriber} when hit the limit already {_maxSubscribers}");
                return;
            }
            
            //if not already subscribed
            if (subscriber.LODSubscribeIndex != -1) return;

            // Appending at the end keeps the active range packed without gaps.
            _subscribers[_activeSubscribers] = subscriber;
            subscriber.LODSubscribeIndex = _activeSubscribers;
            _activeSubscribers++;
        }

        public void Unsubscribe(ILODAware subscriber)
        {
            //if not subscribed
            if (subscriber.LODSubscribeIndex == -1) return;

            //if not last one swap with last
            if (_activeSubscribers > 1)
            {
                int index   = subscriber.LODSubscribeIndex;
                var lastOne = _subscribers[_activeSubscribers-1];
                lastOne.LODSubscribeIndex = index;
                _subscribers[index] = lastOne;
                _subscribers[_activeSubscribers-1] = null;
                _activeSubscribers--;
            }
            else
            {
                _subscribers[0] = null;
                _activeSubscribers = 0;
            }

            subscriber.LODSubscribeIndex = -1;
        }

        /// <summary>
        /// Inputs are copied into the native arrays on the main thread because the job reads only
        /// those arrays, not the subscriber objects.
        /// </summary>
        public void ScheduleLODCalculations()
        {
            for (var i = 0; i < _activeSubscribers; i++)
            {
                var subscriber = _subscribers[i];
                if (subscriber == null) continue;
                entityPositions[i] = subscriber.LODPosition;
                entityExtents[i]   = subscriber.LODExtents;
            }
            // Without a camera nothing is scheduled and calculationScheduled stays false, so the
            // next UpdateLODs applies nothing.
            if (null != _cameraTransform)
            {
                _job.cameraPos   = _cameraTransform.position;
                _job.cameraDir   = _cameraTransform.forward;
                // When there is no player transform, the camera position is used as the player
                // position.
                if (null != _playerTransform)
                   _job.playerPos = _playerTransform.position;
                else
                   _job.playerPos   = _cameraTransform.position;
                // Spreads the work over the cores with a batch of at least 4: 100 subscribers on 8
                // cores gives 13, while 10 on 8 cores gives 2 and is raised to 4.
                int jobBatch     = Mathf.CeilToInt((float)_activeSubscribers / _cpuCoresCount);
                jobHandle        = _job.Schedule(_activeSubscribers, math.max(MinJobBatchSize, jobBatch));
                // Flushes the scheduled job to the worker threads right away so it can run while
                // the main thread continues.
                JobHandle.ScheduleBatchedJobs();
                calculationScheduled = true;
            }
        }

        /// <summary>
        /// Blocks until the pending job finishes; the first call after construction, or any call
        /// with no pending job, only schedules.
        /// </summary>
        public void UpdateLODs(bool scheduleNextUpdate = true)
        {
            bool done = EnsureLODCalculationsCompleted();

            if (done)
            {
                int   iSubscribe = 0;
                byte  lod;
                byte  logicalLod;
                int   highLodsCount = 0;
                int   highLogicalLodsCount = 0;
                int maxHighLods           = _maxHighLods;
                int maxHighLogicalLods     = _maxHighLogicalLods;

                //If limit is 0, the limit is shut off (all can be high LOD)
                if (0 == _maxHighLods) maxHighLods = _activeSubscribers;
                if (0 == _maxHighLogicalLods) maxHighLogicalLods = _activeSubscribers;

                // The high-level cap is first come by slot order: with maxHighLods 2 and three
                // subscribers at level 0, the one in the highest slot is lowered to level 1, and
                // the lowered value is also written back into lodResult.
                for (int i = 0; i < _activeSubscribers; i++)
                {
                    // iSubscribe advances in step with i, so it always indexes the same slot.
                    lod = lodResult[iSubscribe];
                    //Force only max LODs lower than max setting
                    if (lod == highLod)
                    {
                        //increment and overide if max high lod count reached
                        if (highLodsCount >= maxHighLods)
                        {
                            lod = medLod;
                            lodResult[iSubscribe] = medLod;
                        }
                        else
                        {
                            highLodsCount++;
                        }
                    }

                    logicalLod = logicalLodResult[iSubscribe];
                    //Force only max LODs lower than max setting
                    if (logicalLod == highLod)
                    {
                        //increment and overide if max high lod count reached
                        if (highLogicalLodsCount >= maxHighLogicalLods)
                        {
                            logicalLod = medLod;
                            logicalLodResult[iSubscribe] = medLod;
                        }
                        else
                        {
                            highLogicalLodsCount++;
                        }
                    }
                    
                    // ForceHighLod is applied after the counting, so the caps are ignored for the
                    // subscribers while the native arrays keep the capped values.
                    if (ForceHighLod)
                    {
                        lod = highLod;
                        logicalLod = highLod;
                    }

                    var subscriber = _subscribers[i];
                    subscriber.SetLod((LodLevel)lod);
                    subscriber.SetLogicalLod((LodLevel)logicalLod);
                    iSubscribe++;
                }
            }

            if (scheduleNextUpdate)
            {
                ScheduleLODCalculations();
            }
        }

        /// <summary>
        /// Returns false when no job is pending, which tells UpdateLODs there are no fresh results
        /// to apply.
        /// </summary>
        private bool EnsureLODCalculationsCompleted()
        {
            if (calculationScheduled)
            {
                jobHandle.Complete();
                calculationScheduled = false;
                return true;
            }

            return false;
        }

        private void ReleaseUnmanagedResources()
        {
            // ensure jobs havent been started or already been completed
            if(calculationScheduled) jobHandle.Complete();
            // The job holds these arrays, so it is completed above before disposal, and IsCreated
            // stops a second Dispose from freeing them twice.
            if (entityPositions.IsCreated) entityPositions.Dispose();
            if (entityExtents.IsCreated) entityExtents.Dispose();
            if (lodResult.IsCreated) lodResult.Dispose();
            if (logicalLodResult.IsCreated) logicalLodResult.Dispose();
        }

        /// <summary>
        /// Both the explicit path and the finalizer path release the native memory, since it is not
        /// managed by the garbage collector.
        /// </summary>
        private void Dispose(bool disposing)
        {
            ReleaseUnmanagedResources();
            if (disposing)
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~LodJobsManager()
        {
            Dispose(false);
        }
    }
}
