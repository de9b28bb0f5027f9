/*
 * Decides when a networked object's transform has changed enough to send, builds snapshots for the
 * send delegates, and applies received snapshots to either a Rigidbody or a plain Transform. On
 * the sending side, ConsiderTransformReplication compares CurrentTransformData with the last
 * transmitted baseline using fixed tolerances and tracks a manual sleep state for objects that are
 * not dynamic Rigidbodies. DoReplicateTransform then builds and validates a snapshot, sends it as
 * a full snapshot when sleeping or as a delta with an optional exclusion list otherwise, and
 * RecordSend makes the sent values the new baseline. On the receiving side, ReceiveTransformData
 * either teleports or blends toward the received state. Update must run each frame so the rate
 * averages advance.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common {
    // Shared Transform logic used by both MIVAREXNetObject and MIVAREXMultiplayerPlayer.  This does the
    // tracking of what's actually changed so that we only send out updates when necessary.
    // NB: Ideally This would be a struct but we're unable to set things as refs in memory
    // because Unity doesn't support that.  We could set it as a ref to a pointer, but that would be
    // confusing.
    public class MIVAREXNetTransform {
        /// <summary>
        /// Owning network object; it supplies CachedTransform, NetID, GameState, authority and send
        /// permission for every path below.
        /// </summary>
        private readonly MIVAREXNetObject _pNetObj = null;
        /// <summary>
        /// Rigidbody looked up once on the same GameObject in the constructor; _hasRB caches the
        /// null check so each method can pick the Rigidbody or Transform path.
        /// </summary>
        private readonly Rigidbody    _pRB     = null;
        private          bool         _hasRB   = false;

        /// <summary>
        /// Set once by DetermineRotationOptimisations. Each flag needs a different exact constraint
        /// mask, so at most one of the three can be true.
        /// </summary>
        private bool _onlyRotatesAroundX = false;
        private bool _onlyRotatesAroundY = false;
        private bool _onlyRotatesAroundZ = false;
        /// <summary>
        /// When true, every outgoing snapshot gets IncludeScale so receivers copy localScale.
        /// </summary>
        private bool _sendScaleUpdates;

        // What was the last sent values?
        private TransformData  _lastTransmittedTransform = new TransformData();
        /// <summary>
        /// Only the IsSleeping bit is ever set here. It is set by a sleep send and cleared by any
        /// normal send, which lets the code detect sleep-state changes and avoid repeating sleep
        /// sends.
        /// </summary>
        private TransformFlags _lastTransmittedFlags     = TransformFlags.None;
        /// <summary>
        /// Blended player velocity before CurrentPhysicsMultiplierVelocity scaled it; the next
        /// player blend uses it as the current velocity while _lastVelocityWasOverridden is true.
        /// </summary>
        private Vector3        _lastTargetVel            = Vector3.zero;
        private bool           _lastVelocityWasOverridden = false;

        // What was the last time we sent a transform?
        private float _unscaledTimeOfLastActualSend = float.NegativeInfinity;

        // Action to call to send out the actual message for this transform update.
        public delegate void SendTransformSnapshot(MIVAREXNetTransformSnapshot snapshot,
                                                   FG_NetworkID[]          excludedRecipients,
                                                   int                     amountExcluded);

        /// <summary>
        /// Raised after every send that got past the integrity check, with the owning object.
        /// </summary>
        public delegate void HandleTransformSent(MIVAREXNetObject pNetObj);
        public event HandleTransformSent                    TransformSentEvent;

        // Analytics.
        private readonly AveragedCountAccumulator _sendRate    = new AveragedCountAccumulator();
        /// <summary>
        /// Each accumulator counts RecordEvent calls and is advanced by Update: _callRate counts
        /// ConsiderTransformReplication calls, _processRate counts received snapshots, and
        /// _sendRate counts actual sends.
        /// </summary>
        private readonly AveragedCountAccumulator _callRate    = new AveragedCountAccumulator();
        private readonly AveragedCountAccumulator _processRate = new AveragedCountAccumulator();
        /// <summary>
        /// Largest unscaled gap between consecutive sends, measured only while the game is playing
        /// and simulation time is past 0.04 s.
        /// </summary>
        private          float                    _largestTimeBetweenSends = float.NegativeInfinity;
        
        
        /// <summary>
        /// Returns the recipients to leave out of a delta send, with their count in amountExcluded;
        /// inverted is passed as true for the catch-up send to the players left out last time.
        /// </summary>
        public delegate FG_NetworkID[] GetNetworkExclusionArray(MIVAREXNetID objectNetID, out int amountExcluded, bool inverted = false);

        /// <summary>
        /// Enabled exactly when the constructor receives an exclusion delegate.
        /// </summary>
        private bool _performNetworkLOD = false;

        /// <summary>
        /// True if this tick is going to be sent to the group of players that were excluded for network
        /// performance in the previous snapshot.  We need to flag this so that we can detect not doing
        /// a general snapshot update.
        /// </summary>
        private bool _shouldSendToPreviouslyExcluded = false; 
        /// <summary>
        /// Consecutive calls with no change while excluded players are still owed an update; reset
        /// whenever anything is sent.
        /// </summary>
        private byte _unchangedSnapshotCount = 0;
        /// <summary>
        /// With a value of 3, the third consecutive unchanged call after an excluding send triggers
        /// the catch-up send.
        /// </summary>
        private const float RequiredUnchangedSnapshotsToUpdateExcluded = 3; // This is the number of snapshots an object has to not change before we'll handle snapping it to somewhere else.


        public delegate void SendFullTransformSnapshot(MIVAREXNetTransformSnapshot snapshot, TransformFlags flags);
        private SendTransformSnapshot     _transformSnapshotSender;
        private SendFullTransformSnapshot _fullTransformSnapshotSender;
        private GetNetworkExclusionArray  _getNetworkExclusionArray;


        public delegate void HandleTransformOverride(MIVAREXNetObject pNetObj, Vector3 newPos, Quaternion newRot);
        // Subscribing to this event allows for last-minute 'teleport' overrides.
        // The last handler subscribed to this event wins.
        public event HandleTransformOverride PreTransformTeleportEvent;
        public event HandleTransformOverride PostTransformTeleportEvent;

        // Subscribing to this event alls for last-minute adjustments to the Pos and Rot
        public delegate void HandleTransformAdapted(Vector3 prevPos, Quaternion prevRot,
                                                    Vector3 newPos,  Quaternion newRot);
        // Subscribing to this event alls for last-minute adjustments to the Pos and Rot
        public event HandleTransformAdapted PostTransformAdaptedEvent;

        // Movement tolerances.
        private const float POSITION_MOVEMENT_TOLERANCE    = 0.025f;
        /// <summary>
        /// Rotation tolerance is in degrees because it is compared with Quaternion.Angle. The
        /// position and velocity tolerances are compared as squared distances.
        /// </summary>
        private const float ROTATION_MOVEMENT_TOLERANCE    = 0.0445f;
        private const float VELOCITY_MOVEMENT_TOLERANCE    = 0.02f;
        private const float ANGULAR_VELOCITY_TOLERANCE     = 0.00375f;
        /// <summary>
        /// Used both as the idle time before manual sleep and as the divisor that turns position
        /// error into velocity in VelocityBlending.
        /// </summary>
        private const float InactivityThresholdForManualSleepInSeconds = 0.2f;
        
        //predictive behaviours--
        //all of the following make the client simulation stray further from the server simulation in order to make it look like less time is passing between server snapshots
        
        private float CurrentPhysicsMultiplierVelocity
        {
            // The getter has a side effect: it records whether the 0.1 factor applied, so the next
            // VelocityBlending knows to use _lastTargetVel instead of the Rigidbody's scaled-down
            // velocity.
            get
            {
                _lastVelocityWasOverridden = _pNetObj.ConsiderLocalPlayerInteraction;
                return _pNetObj.ConsiderLocalPlayerInteraction ? 0.1f : 1.0f;
            }
        }

        #region public API
        /// <summary>
        /// Builds a fresh copy of the live state. Position, rotation and velocities come from the
        /// Rigidbody when there is one; otherwise they come from the Transform, with velocities
        /// reported as zero. Scale always comes from localScale.
        /// </summary>
        public TransformData CurrentTransformData {
            get {
                TransformData current = new TransformData();
                if (_hasRB) {
                    current.position        = _pRB.position;
                    current.rotation        = _pRB.rotation;
                    current.velocity        = _pRB.velocity;
                    current.angularVelocity = _pRB.angularVelocity;
                } else {
                    current.position        = _pNetObj.CachedTransform.position;
                    current.rotation        = _pNetObj.CachedTransform.rotation;
                    current.velocity        = Vector3.zero;
                    current.angularVelocity = Vector3.zero;
                }
                current.scale = _pNetObj.CachedTransform.localScale;

                return current;
            }
        }

        /// <summary>
        /// Stored before any early return in ReceiveTransformData, so authoritative objects still
        /// record what they were sent.
        /// </summary>
        public TransformData LastReceivedTransform { get; private set; } = new TransformData ();
        public float         SendRatePerSecondAvg    => _sendRate.Average;
        public float         CallRatePerSecondAvg    => _callRate.Average;
        public float         ProcessRatePerSecondAvg => _processRate.Average;

        public float LargestTimeBetweenSends { get => _largestTimeBetweenSends; }

        public bool HasRigidBody => _hasRB;
        /// <summary>
        /// False for objects without a Rigidbody.
        /// </summary>
        public bool IsKinematic => _hasRB && _pRB.isKinematic;

        internal bool OnlyRotates => _onlyRotatesAroundX || _onlyRotatesAroundY || _onlyRotatesAroundZ;


        /// <summary>
        /// The Rigidbody lookup must happen before DetermineRotationOptimisations, which reads
        /// _pRB. The baseline is then seeded from the current state, so the first call only sends
        /// if the object has moved from where it was created.
        /// </summary>
        public MIVAREXNetTransform(MIVAREXNetObject                pNetObj,
                               SendTransformSnapshot       transformSnapshotSender,
                               SendFullTransformSnapshot   fullTransformSnapshotSender,
                               GetNetworkExclusionArray    getNetworkExclusionArray,
                               bool syncScale,
                               float predictionRatio = 1.0f)
        {
            GDbg.assert(pNetObj != null);
            this._pNetObj = pNetObj;
            this._pRB = pNetObj.GetComponent<Rigidbody>();
            _hasRB    = (_pRB != null);
            _sendScaleUpdates = syncScale;

            DetermineRotationOptimisations();
            SetSnapshotSenders(transformSnapshotSender, fullTransformSnapshotSender);
            _getNetworkExclusionArray = getNetworkExclusionArray;
            // Network LOD is active only when an exclusion delegate was given.
            _performNetworkLOD        = _getNetworkExclusionArray != null;

            _lastTransmittedTransform.position = pNetObj.CachedTransform.position;
            _lastTransmittedTransform.rotation = pNetObj.CachedTransform.rotation;
            _lastTransmittedTransform.velocity = _hasRB ? _pRB.velocity : Vector3.zero;
            _lastTransmittedTransform.angularVelocity = _hasRB ? _pRB.angularVelocity : Vector3.zero;

            _lastTransmittedFlags = TransformFlags.None;

            // Only a root Rigidbody is driven here; a Rigidbody on a child is ignored apart from
            // this warning.
            if (!_hasRB) {
                Rigidbody childRB = pNetObj.GetComponentInChildren<Rigidbody>();
                if (childRB != null) {
                    Debug.LogWarning("Rigidbody found in child for object:" + pNetObj.CachedGameObject.name + " Network Transforms will NOT work correctly!  Move the Rigidbody to the root!");
                }
            }
        }

        /// <summary>
        /// Does nothing for objects without a Rigidbody.
        /// </summary>
        internal void SetDefaultCollisionDetection(CollisionDetectionMode mode)
        {
            if (_hasRB)
            {
                _pRB.collisionDetectionMode = mode;
            }
        }

        /// <summary>
        /// Evaluated once, from the rotation and constraints at construction; later changes are not
        /// picked up. An axis qualifies only when the constraints exactly equal the mask freezing
        /// all positions and the other two rotation axes, and the quaternion's other two components
        /// are about zero. For example, a body with that mask for X and a rotation of (0.38, 0, 0,
        /// 0.92) gets _onlyRotatesAroundX.
        /// </summary>
        private void DetermineRotationOptimisations()
        {
            _onlyRotatesAroundX = _hasRB && MathUtils.PhysicsApproximately(_pRB.rotation.y, 0)
                                         && MathUtils.PhysicsApproximately(_pRB.rotation.z, 0)
                                         && _pRB.constraints == (RigidbodyConstraints.FreezePositionX
                                                              | RigidbodyConstraints.FreezePositionY
                                                              | RigidbodyConstraints.FreezePositionZ
                                                              | RigidbodyConstraints.FreezeRotationY
                                                              | RigidbodyConstraints.FreezeRotationZ);
            
            _onlyRotatesAroundY = _hasRB && MathUtils.PhysicsApproximately(_pRB.rotation.x, 0)
                                         && MathUtils.PhysicsApproximately(_pRB.rotation.z, 0)
                                         && _pRB.constraints == (RigidbodyConstraints.FreezePositionX
                                                                 | RigidbodyConstraints.FreezePositionY
                                                                 | RigidbodyConstraints.FreezePositionZ
                                                                 | RigidbodyConstraints.FreezeRotationX
                                                                 | RigidbodyConstraints.FreezeRotationZ);
            
            _onlyRotatesAroundZ = _hasRB && MathUtils.PhysicsApproximately(_pRB.rotation.x, 0)
                                         && MathUtils.PhysicsApproximately(_pRB.rotation.y, 0)
                                         && _pRB.constraints == (RigidbodyConstraints.FreezePositionX
                                                                 | RigidbodyConstraints.FreezePositionY
                                                                 | RigidbodyConstraints.FreezePositionZ
                                                                 | RigidbodyConstraints.FreezeRotationX
                                                                 | RigidbodyConstraints.FreezeRotationY);
        }

        /// <summary>
        /// Either sender may be null. In that case the snapshot is not sent, but
        /// DoReplicateTransform still records it as sent.
        /// </summary>
        public void SetSnapshotSenders(SendTransformSnapshot transformSnapshotSender,
                                       SendFullTransformSnapshot fullTransformSnapshotSender)
        {
            _transformSnapshotSender     = transformSnapshotSender;
            _fullTransformSnapshotSender = fullTransformSnapshotSender;
        }

        /// <summary>
        /// Must run every frame with unscaled time, or the averages behind the three rate
        /// properties stop moving.
        /// </summary>
        internal void Update()
        {
            _callRate.Update(Time.unscaledDeltaTime);
            _processRate.Update(Time.unscaledDeltaTime);
            _sendRate.Update(Time.unscaledDeltaTime);
        }

        /// <summary>
        /// Counts the call, then checks change and manual sleep once for non-dynamic or manually
        /// sleeping objects. It returns early when a sleep has already been sent. Otherwise it
        /// sends if the transform changed beyond tolerance or the sleep state flipped. If neither
        /// happened and excluded players are owed an update, it sends only to them after enough
        /// unchanged calls.
        /// </summary>
        public void ConsiderTransformReplication()
        {
            _callRate.RecordEvent();

            bool canSend = _pNetObj.CanSend();

            // Acts as a flag so the change test runs at most once per call; 1 means hasChanged
            // already holds the result.
            float hasEvaluatedChanged = 0;
            bool hasChanged = false;
            if (canSend && ShouldRefreshManualSleepState())
            {
                hasChanged = TransformChangedSufficientlyToMeritReplication();
                hasEvaluatedChanged = 1;
                RefreshManualSleepState(hasChanged);
            }

            // If we're manually sleeping and have already been told directly to sleep, make sure that we
            // don't spam the network with sleep commands, especially when in terrible network conditions.
            bool serverSaidWeShouldSleep = IsSleeping && (_lastTransmittedFlags & TransformFlags.IsSleeping) != 0;
            if (serverSaidWeShouldSleep) {
                return;
            }

            float timeNow = Time.unscaledTime;

            bool normalSend = false;
            bool networkLODSend = false;
            if (canSend) {
                bool hasTransformChanged = (hasEvaluatedChanged == 0) ? TransformChangedSufficientlyToMeritReplication() : hasChanged;
                normalSend = hasTransformChanged || HasChangedSleepState();
                // The counter only advances while _shouldSendToPreviouslyExcluded is true, because
                // && stops short. For example, after a send that excluded some players, three
                // unchanged calls take the count to 1, 2, then 3, and the third sets
                // networkLODSend.
                if (!normalSend && _shouldSendToPreviouslyExcluded && (++_unchangedSnapshotCount) >= RequiredUnchangedSnapshotsToUpdateExcluded) {
                    networkLODSend = true;
                }
            }

            if (normalSend || networkLODSend) {
                // Exclusive by construction, since networkLODSend is only set when normalSend is
                // false.
                GDbg.assert(!networkLODSend || !normalSend, "SendToExcluded can only be performed if we don't want to perform a normal send");
                _unchangedSnapshotCount = 0; //the delta is going out so even if this is network lod send the clients will be updating
                DoReplicateTransform(timeNow, networkLODSend);
            }
        }

        /// <summary>
        /// InstantReposition teleports even an authoritative object and skips the scale update. Any
        /// other update is ignored by the authority. For Rigidbody objects, the sleep flag first
        /// puts the body to sleep or wakes it. Then blendDuration picks between snapping (0), the
        /// default blend (negative) or a given blend, and the object type picks Transform,
        /// kinematic or velocity replication.
        /// </summary>
        public void ReceiveTransformData(ref TransformData transformData, TransformFlags flags, float blendDuration = -1.0f, float blendDeltaTime = -1.0f, bool isPlayer = false) {
            
            GDbg.assert(_pNetObj    != null);

            LastReceivedTransform = transformData;
            
            Vector3 pos        = transformData.position;
            Quaternion rot     = transformData.rotation;
            Vector3 vel        = transformData.velocity;
            Vector3 angularVel = transformData.angularVelocity;
            Vector3 desiredScale = transformData.scale;

            _processRate.RecordEvent();

            bool repositionImmediately = (flags & TransformFlags.InstantReposition) != 0;
            if (repositionImmediately) {
                if (_logVerboseTeleports)
                {
                    Debug.LogFormat("[MIVAREXNetTransform] Frame {5}::  Immediate reposition of transform for {0}, new pos: {1}  new rot: {2}  new vel: {3}  new angVel: {4}",
                                        _pNetObj.name, 
                                        pos.ToString("F2"),
                                        rot.ToString("F2"),
                                        vel.ToString("F2"),
                                        angularVel.ToString("F2"),
                                        Time.frameCount);

                    Debug.Log("[MIVAREXNetTransform] Previous position was " + CurrentTransformData.position);
                }

                RepositionObjectImmediately(pos, rot, vel, angularVel);
            } else {
                // The authoritative side is the source of these snapshots, so non-teleport updates
                // are dropped here.
                if (_pNetObj.IsAuthoritative()) {
                    return;
                }

                bool isSleeping = (flags & TransformFlags.IsSleeping) != 0;
                if (_hasRB) {
                    if (isSleeping) {
                        var goCurrent      = _pNetObj.gameObject;
                        // Compared against the GameObject's Transform rather than the Rigidbody,
                        // with the same tolerances the sender uses.
                        bool isMovedByPosition = IsBeyondTolerance(goCurrent.transform.position, pos, POSITION_MOVEMENT_TOLERANCE);
                        bool isMovedByRotation = Mathf.Abs(Quaternion.Angle(goCurrent.transform.rotation, rot)) > ROTATION_MOVEMENT_TOLERANCE;
                        bool isMoved = isMovedByPosition || isMovedByRotation;
                        if (!isMoved)
                        {
                            // We're considered no-op, so go ahead and force sleep for sanity.
                            if (!_pRB.IsSleeping())
                            {
                                // Forcing sleep does not return: the received pose is still
                                // applied below, so a body at rest settles exactly on the sender's
                                // values.
                                _pRB.Sleep();
                            } else {
                            // We're still at rest, but we're already sleeping, so don't bother resetting velocities.
                                return;
                            }
                        }
                    } else {
                        if (_pRB.IsSleeping()) {
                            _pRB.WakeUp();
                        }
                    }
                }

                // Zero means snap straight to the received values. The default of -1 makes the
                // blend helpers fall back to DefaultBlendingTime and Time.fixedDeltaTime.
                bool blendingRequired = blendDuration != 0.0f;

                if (!_hasRB) {
                    if (blendingRequired) {
                        TransformBlending(ref pos, ref rot, blendDuration, blendDeltaTime);
                    }
                    _pNetObj.CachedTransform.SetPositionAndRotation(pos, rot);
                } else if (isSleeping) {
                    if (blendingRequired) {
                        TransformBlending(ref pos, ref rot, blendDuration, blendDeltaTime);
                    }
                    KinematicReplication(pos, rot, vel, angularVel); // just so it has something to blend to if it wakes up
                } else if (_pRB.isKinematic) {
                    //we do VelocityReplication if not kinematic, but if it is kinematic it doesn't care as things will be set elsewhere later
                    if (blendingRequired) {
                        VelocityBlending(ref pos, ref rot, ref vel, ref angularVel, blendDuration, blendDeltaTime, isPlayer);
                    }

                    KinematicReplication(pos, rot, vel, angularVel);
                } else {
                    //not kinematic, client sim behaves with VelocityReplication
                    if (blendingRequired) {
                        VelocityBlending(ref pos, ref rot, ref vel, ref angularVel, blendDuration, blendDeltaTime, isPlayer);
                    }
                    VelocityReplication(pos, rot, vel, angularVel);
                }

                // Scale is only applied when the sender set IncludeScale; otherwise localScale is
                // left as it is.
                if ((flags & TransformFlags.IncludeScale) != 0)
                {
                    if (_pNetObj.CachedTransform.localScale != desiredScale)
                    {
                        //Scale updates do not get blended as they're only related to special cases.
                        _pNetObj.CachedTransform.localScale = desiredScale;
                    }
                }
            }
        }
        #endregion


        #region helpers
        /// <summary>
        /// Blend time in seconds used when the caller passes a negative blendDuration.
        /// </summary>
        private const float DefaultBlendingTime = 0.08f;

        /// <summary>
        /// Moves pos and rot only part of the way from the current Transform toward the received
        /// values. For example, a delta time of 0.02 over a duration of 0.08 gives a ratio of 0.25,
        /// so the object covers a quarter of the gap and slerps a quarter of the rotation. A delta
        /// at or above the duration clamps to 1 and snaps.
        /// </summary>
        private void TransformBlending(ref Vector3 pos, ref Quaternion rot, float blendDuration, float blendDeltaTime) {
            if (blendDuration < 0.0f) {
                blendDuration = DefaultBlendingTime;
            }

            if (blendDeltaTime < 0.0f) {
                blendDeltaTime = Time.fixedDeltaTime;
            }

            float blendDurationRatio = Mathf.Clamp01(blendDeltaTime / blendDuration);

                Vector3 startPos = _pNetObj.CachedTransform.position;
                rot = Quaternion.Slerp(_pNetObj.CachedTransform.rotation, rot, blendDurationRatio);
                Vector3 netDelta = pos - startPos;
                pos      = startPos + netDelta * blendDurationRatio;
        }

        /// <summary>
        /// Rewrites the received state into values for this step. Velocity moves toward the
        /// received velocity plus a term that closes the position gap. Players may also get a
        /// sideways steering term. Angular velocity is derived from the blended rotation. For
        /// dynamic bodies, pos and rot are reset to near the current pose, so motion comes from the
        /// velocities alone.
        /// </summary>
        private void VelocityBlending(ref Vector3 pos, ref Quaternion rot, ref Vector3 vel, ref Vector3 angVel, float blendDuration, float blendDeltaTime, bool isPlayer = false)
        {
            if (blendDuration < 0.0f)
            {
                blendDuration = DefaultBlendingTime;
            }

            if (blendDeltaTime < 0.0f)
            {
                blendDeltaTime = Time.fixedDeltaTime;
            }

            float blendDurationRatio = Mathf.Clamp01(blendDeltaTime / blendDuration);
            
            Vector3 curPos  = _pRB.position;
            Quaternion curRot = _pRB.rotation;
            Vector3 curVel = _pRB.velocity;

            // For players whose velocity was scaled down on the previous blend, the unscaled
            // target is used as the baseline so the 0.1 factor does not compound. For example,
            // with a stored target of 5 and a Rigidbody velocity of 0.5, the blend starts from 5.
            if (isPlayer)
            {
                if (_lastVelocityWasOverridden) 
                {
                    curVel = _lastTargetVel;
                }
            }
             
            
            Vector3 velDelta = vel - curVel;
            
            //we'll only take velocity  updates seriously if we're blending because they get bigger than the snaps we get from the server at times 
            Vector3 netDelta = pos - curPos;
            // Position error becomes the velocity that would close it in 0.2 s. For example, with
            // both velocities at 0 and a 0.1 unit gap, velDelta is 0.5, and at a ratio of 0.25 the
            // new velocity is 0.125.
            velDelta += (netDelta)/InactivityThresholdForManualSleepInSeconds;
            vel       = curVel + velDelta * blendDurationRatio;

            
            //predictive client behaviours--
            
            
            //local player interation attempt
            //if we're close to the local player and the networked player is travelling towards them, make them speed up
            if (_pNetObj.ConsiderLocalPlayerInteraction && CMSGlobalSettings.RemoteInteractionSteeringEnabled)
            {
                Vector3 toLocalPlayer = MIVAREXNetObject.LocalPlayerPosition - curPos; //predicting heading towards local player
                Vector3 netObjRelativeVel = vel - MIVAREXNetObject.LocalPlayerVelocity;

                float angle = Vector3.SignedAngle(netObjRelativeVel, toLocalPlayer, Vector3.up);
                if (angle < 90 && angle > -90)
                {
                    Vector3 boostVelocityDirection = Vector3.Cross(toLocalPlayer, Vector3.up).normalized;
                    if (angle < 0)
                    {
                        boostVelocityDirection = -boostVelocityDirection;
                    }

                    Vector3 targetBoostImpulse = boostVelocityDirection * (netObjRelativeVel.magnitude * 0.5f);

                    
                    // Removing the projection keeps only the part of the boost perpendicular to
                    // the relative velocity, so it changes heading rather than adding straight
                    // along it.
                    Vector3 targetDelta = targetBoostImpulse - Vector3.Project(targetBoostImpulse, netObjRelativeVel);

                    vel += targetDelta;
                }
            }
            
            Quaternion rotDelta;
            float offsetAngle;
            Vector3 offsetAxis;
            
            // ToAngleAxis returns degrees, so the step angle is divided by blendDeltaTime and
            // converted to radians per second. For example, 3 degrees over 0.02 s gives 150 deg/s,
            // about 2.62 rad/s.
            rot      = Quaternion.Slerp(curRot, rot, blendDurationRatio);
            rotDelta = rot * Quaternion.Inverse(curRot);
            rotDelta.ToAngleAxis(out offsetAngle, out offsetAxis);
            angVel = offsetAxis * ((offsetAngle / blendDeltaTime) * Mathf.Deg2Rad);


            
            // Constraints are literally just a bitmask of locked (locked if 1) things, so we can do this all very quickly.
            // bit 1 is X, 2 is Y and so on.
            if (isPlayer)
            {
                //3danim runners should be affected by velocity constraints, but not players
            } else if (_pRB.constraints != RigidbodyConstraints.None) {
                // Each frozen position or rotation axis has its velocity component zeroed, so the
                // value written to the Rigidbody matches its constraints.
                if ((_pRB.constraints & RigidbodyConstraints.FreezePositionX) != 0) {
                    vel.x = 0f;
                }

                if ((_pRB.constraints & RigidbodyConstraints.FreezePositionY) != 0) {
                    vel.y = 0f;
                }

                if ((_pRB.constraints & RigidbodyConstraints.FreezePositionZ) != 0) {
                    vel.z = 0f;
                }

                if ((_pRB.constraints & RigidbodyConstraints.FreezeRotationX) != 0) {
                    angVel.x = 0f;
                }

                if ((_pRB.constraints & RigidbodyConstraints.FreezeRotationY) != 0) {
                    angVel.y = 0f;
                }

                if ((_pRB.constraints & RigidbodyConstraints.FreezeRotationZ) != 0) {
                    angVel.z = 0f;
                }
            }
            
            // For dynamic bodies, rot is reset to the current rotation so VelocityReplication
            // leaves the pose alone and only the velocities steer it.
            if (!_pRB.isKinematic) {

                if (isPlayer) {
                    // Reading the property here also stores whether the override applied, which
                    // the next blend relies on.
                    float multiplier = CurrentPhysicsMultiplierVelocity;
                    float extraMovement = 1.0f - multiplier;
            
                    // For example, with a multiplier of 0.1, a delta time of 0.02 and a velocity
                    // of 5, the body moves 0.09 units now, keeps 0.5 as its velocity and stores 5
                    // in _lastTargetVel. With a multiplier of 1, extraMovement is 0, so the
                    // position stays put and the velocity is unchanged.
                    pos = curPos + blendDeltaTime * extraMovement * vel; //move it a smaller amount to make it feel like the server actually updated it at this time
                    _lastTargetVel = vel;
                    vel = vel * multiplier; //set the velocity so it does the scaled down movement for a frame before the server sends an update on its actual position
                } else {
                    pos            = curPos;
                }
                
                rot            = curRot;
             
                //not kinematic, blend this off its current path so it doesn't do what looks like unnatural changes.  Rely on the velocities to interpolate it later
                //it's changing velocities in VelocityReplication if it's not kinematic
            } else {
                //kinematic, poke it part of the way between points
                pos = curPos + netDelta * blendDurationRatio; //it doesn't get to where the server thought it was until it has caught up next
            }
        }
        
        /// <summary>
        /// Writes the Transform and, when present, the Rigidbody, so neither lags the other.
        /// Velocities are overwritten too.
        /// </summary>
        internal void RepositionObjectImmediately(Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) {
            _pNetObj.CachedTransform.SetPositionAndRotation(pos, rot);
            if (_hasRB) {
                _pRB.position        = pos;
                _pRB.rotation        = rot;
                _pRB.velocity        = vel;
                _pRB.angularVelocity = angVel;
            }
        }

        /// <summary>
        /// The previous pose is captured only when PostTransformAdaptedEvent has subscribers.
        /// Handlers run after the new pose is written to the Rigidbody but before the velocities
        /// are.
        /// </summary>
        private void VelocityReplication(Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) {
            bool letExternalsOverride = PostTransformAdaptedEvent != null;
            
            // Capacity for external overriding of proposed transform, this allows for subclasses to make tweaks to the proposed transform.
            Vector3 netPrevPos = Vector3.zero;
            Quaternion netPrevRot = Quaternion.identity;
            if (letExternalsOverride) {
                netPrevPos = _pRB.position;
                netPrevRot = _pRB.rotation;
            }
            
            _pRB.position        = pos;
            _pRB.rotation        = rot;

            if (letExternalsOverride) {
                PostTransformAdaptedEvent.Invoke(netPrevPos, netPrevRot, pos, rot);
            }
            
            _pRB.velocity        = vel;
            _pRB.angularVelocity = angVel;
        }

        /// <summary>
        /// Places the body one fixed step behind the target along its velocity, then calls
        /// MovePosition to the target, so the physics step sees the movement. For example, a
        /// velocity of (5,0,0) with a step of 0.02 starts 0.1 units back. Rotation is rewound the
        /// same way before MoveRotation, and the velocities are then set directly.
        /// </summary>
        private void KinematicReplication(Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) {
            if (vel.sqrMagnitude > Mathf.Epsilon)
            {
                _pRB.position = pos - vel * Time.fixedDeltaTime;
                _pRB.MovePosition(pos);
            }
            else
            {
                // Velocity is so small it's not worth computing.
                _pRB.position = pos;
            }

            if (angVel.sqrMagnitude > Mathf.Epsilon)
            {
                // AngleAxis takes degrees, hence the Rad2Deg conversion. For example, π rad/s over
                // 0.02 s rewinds 3.6 degrees.
                Vector3 axis     = (angVel * Mathf.Rad2Deg).normalized;
                float   magnitude = (angVel * Mathf.Rad2Deg).magnitude;
                Quaternion offset = Quaternion.AngleAxis(magnitude * Time.fixedDeltaTime, axis);
                _pRB.rotation = Quaternion.Inverse(offset) * rot;
                _pRB.MoveRotation(rot);
            }
            else
            {
                // Angular Velocity is so small it's not worth computing.
                _pRB.rotation = rot;
            }

            _pRB.velocity = vel;
            _pRB.angularVelocity = angVel;
        }

        /// <summary>
        /// Does nothing without a Rigidbody.
        /// </summary>
        public void ClearVelocities()
        {
            if (HasRigidBody)
            {
                _pRB.velocity        = Vector3.zero;
                _pRB.angularVelocity = Vector3.zero;
            }
        }

        /// <summary>
        /// True when the current IsSleeping differs from the IsSleeping bit of the last send. The
        /// bit is cleared by every normal send, so any sleep after motion counts as a change.
        /// </summary>
        private bool HasChangedSleepState()
        {
            bool wasSleeping = (_lastTransmittedFlags & TransformFlags.IsSleeping) != 0;
            bool hasChangedSleepState = !IsSleeping == wasSleeping;
            return hasChangedSleepState;
        }

        /// <summary>
        /// Checks position, velocity, angular velocity and rotation in that order against the last
        /// sent baseline, and returns on the first one beyond tolerance. For example, a 0.03 unit
        /// move gives 0.0009 &gt; 0.000625, so it returns true at once. Rotation uses &gt;=, while
        /// the others use a strict &gt;.
        /// </summary>
        private bool TransformChangedSufficientlyToMeritReplication()
        {
            try
            {
                TransformData currTransformData = CurrentTransformData;

                // Do movement check first since movement is most important.
                bool isMoved = IsBeyondTolerance(currTransformData.position, _lastTransmittedTransform.position,
                                                 POSITION_MOVEMENT_TOLERANCE);
                if (isMoved)
                {
                    return true;
                }
            
                bool isAccelerated = IsBeyondTolerance(currTransformData.velocity, _lastTransmittedTransform.velocity,
                                                 VELOCITY_MOVEMENT_TOLERANCE);
                if (isAccelerated)
                {
                    return true;
                }
            
                bool isSpun = IsBeyondTolerance(currTransformData.angularVelocity, _lastTransmittedTransform.angularVelocity,
                                                 ANGULAR_VELOCITY_TOLERANCE);

                if (isSpun)
                {
                    return true;
                }
            
                bool isRotated = Quaternion.Angle(currTransformData.rotation, _lastTransmittedTransform.rotation) >= ROTATION_MOVEMENT_TOLERANCE;
                if (isRotated)
                {
                    return true;
                }
            
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Compares squared lengths to avoid a square root; a distance exactly equal to the
        /// tolerance does not count as beyond it.
        /// </summary>
        private static bool IsBeyondTolerance(Vector3 value, Vector3 baseline, float tolerance)
        {
            float maxToleranceSquared = tolerance*tolerance;
            float sqrDistance = (value-baseline).sqrMagnitude;
            bool movedBeyondTolerance = sqrDistance > maxToleranceSquared;
            return movedBeyondTolerance;
        }

        /// <summary>
        /// Sleep tracked in code for objects without a dynamic Rigidbody, based on 0.2 s without a
        /// detected change.
        /// </summary>
        private bool _isManuallySleeping = false;
        /// <summary>
        /// Starts at negative infinity, so an object that has never woken is put to manual sleep on
        /// its first unchanged check.
        /// </summary>
        private float _unscaledTimeOfLastMovementActivityForManualSleep = float.NegativeInfinity;

        /// <summary>
        /// True for objects with no Rigidbody or a kinematic one, and for any object already
        /// manually sleeping, so a body that has since become dynamic gets its manual sleep
        /// cleared.
        /// </summary>
        private bool ShouldRefreshManualSleepState()
        {
            return !(_hasRB && !_pRB.isKinematic) || _isManuallySleeping;
        }

        /// <summary>
        /// The timestamp is only set when waking, so the 0.2 s is measured from the wake, not from
        /// the last change. For example, after waking at 10.0, an unchanged check at 10.1 stays
        /// awake and one at 10.2 or later sleeps.
        /// </summary>
        private void RefreshManualSleepState(bool hasDetectedTransformChanges)
        {
            if (!_hasRB || _pRB.isKinematic)
            {
                if (hasDetectedTransformChanges && _isManuallySleeping)
                {
                    _unscaledTimeOfLastMovementActivityForManualSleep = Time.unscaledTime;
                    _isManuallySleeping = false;
                }
                else if (!hasDetectedTransformChanges && !_isManuallySleeping)
                {
                    _isManuallySleeping = (Time.unscaledTime - _unscaledTimeOfLastMovementActivityForManualSleep) >= InactivityThresholdForManualSleepInSeconds;
                }
            }
            else
            {
                // Dynamic bodies rely on the Rigidbody's own sleep state instead.
                _isManuallySleeping = false;
            }
        }

         /// <summary>
         /// True when either the manual state or the Rigidbody's own state is asleep.
         /// </summary>
         internal bool IsSleeping => _isManuallySleeping || (_hasRB && _pRB.IsSleeping());
         
        /// <summary>
        /// Builds flags and a snapshot stamped with simulation fixed time, then validates it; a
        /// failed check repairs the object and returns without recording a send. When sleeping, it
        /// sends a full snapshot and sets the sleep bit. Otherwise it sends a delta, possibly with
        /// exclusions, and updates the catch-up flag. Either way it then updates stats, raises
        /// TransformSentEvent and stores the sent values as the baseline.
        /// </summary>
        private void DoReplicateTransform(float timeNow, bool sendToPreviouslyExcluded = false) {
            float simTime = _pNetObj.GameState.SimulationFixedTime;

                TransformFlags flags = TransformFlags.None;
                if (IsSleeping) {
                    flags |= TransformFlags.IsSleeping;
                }

                if (_sendScaleUpdates) {
                    flags |= TransformFlags.IncludeScale;
                }

                TransformData currTransformData = CurrentTransformData;
                // Rotation-only objects send a JustXRotation, JustYRotation or JustZRotation flag.
                // Debug.Break pauses the editor if such an object reports velocity.
                if (_onlyRotatesAroundX) {
                    flags |= TransformFlags.JustXRotation;
                    if (currTransformData.velocity != Vector3.zero)
                    {
                        Debug.Break();
                    }
                } else if (_onlyRotatesAroundY) {
                    flags |= TransformFlags.JustYRotation;
                    if (currTransformData.velocity != Vector3.zero)
                    {
                        Debug.Break();
                    }
                } else if (_onlyRotatesAroundZ) {
                    flags |= TransformFlags.JustZRotation;
                    if (currTransformData.velocity != Vector3.zero)
                    {
                        Debug.Break();
                    }
                }

                MIVAREXNetTransformSnapshot netSnapshot = new MIVAREXNetTransformSnapshot(simTime, _pNetObj.NetID, flags, currTransformData);
                // CheckIntegrity throws ArgumentOutOfRangeException for an invalid ID or invalid
                // data.
                try {
                    netSnapshot.CheckIntegrity();
                } catch (ArgumentOutOfRangeException ex) {
                    string msg = $"NetObject {_pNetObj.NetID} wanted to send an invalid transform! {ex}";
                    Debug.LogError(msg, _pNetObj);
                    GDbg.assert(false, msg, _pNetObj);
                    
                    // The early return skips RecordSend, so the baseline stays as it was and later
                    // calls test the repaired state against it.
                    AttemptToFixInvalidTransform();
                    return;
                }

                // The assert holds because ConsiderTransformReplication returns early while asleep
                // once the sleep bit has been sent.
                if (IsSleeping) {
                    // If we have to go to sleep to send our last update, fully sleeping isn't really an extra
                    // transmission but it does increase reliability.
                    GDbg.assert((_lastTransmittedFlags & TransformFlags.IsSleeping) == 0);
                    _lastTransmittedFlags |= TransformFlags.IsSleeping;

                    // The flags passed along are the accumulated sent flags, which at this point
                    // are just IsSleeping.
                    _fullTransformSnapshotSender?.Invoke(netSnapshot, _lastTransmittedFlags);
                } else {
                    FG_NetworkID[] excludedRecipients = null;
                    int amountExcluded = 0;
                    if (_performNetworkLOD) {
                        // The third argument is true for a catch-up send, asking for the inverted
                        // set.
                        excludedRecipients = _getNetworkExclusionArray.Invoke(netSnapshot._netID, out amountExcluded, sendToPreviouslyExcluded);
                    }
                    _transformSnapshotSender?.Invoke(netSnapshot, excludedRecipients, amountExcluded);
                    // Clearing the sleep bit makes the next sleep show up as a change in
                    // HasChangedSleepState.
                    _lastTransmittedFlags = TransformFlags.None;
                    _shouldSendToPreviouslyExcluded = false;
                    // After a normal send that left players out, the next unchanged calls owe them
                    // an update; a catch-up send leaves the flag cleared.
                    if (!sendToPreviouslyExcluded && amountExcluded > 0) {
                        _shouldSendToPreviouslyExcluded = true; //next loop we'll send it to the excluded players
                    }

                }

                if (_pNetObj.GameState.IsGamePlaying && _pNetObj.GameState.SimulationTime > 0.04f) {
                    float timeBetweenSends = timeNow - _unscaledTimeOfLastActualSend;
                    if (timeBetweenSends > _largestTimeBetweenSends) {
                        _largestTimeBetweenSends = timeBetweenSends;
                    }
                }


            // The baseline is taken from the data just sent, not re-read, so it matches exactly
            // what receivers got.
            _sendRate.RecordEvent();
            TransformSentEvent?.Invoke(_pNetObj);
            RecordSend(currTransformData.position, currTransformData.rotation, currTransformData.velocity, currTransformData.angularVelocity);
        }
        /// <summary>
        /// Non-finite position and velocity components become 0, and rotation is reset to identity
        /// instead of being cleaned. The result is written with RepositionObjectImmediately, so
        /// Transform and Rigidbody agree.
        /// </summary>
        private void AttemptToFixInvalidTransform()
        {
            Debug.LogWarning("[MIVAREXNetTransform] Attempting to fix invalid transform");

            TransformData transformData = CurrentTransformData;

            Vector3 pos = RemoveInvalidComponents(transformData.position);
            Quaternion rot = Quaternion.identity;
            Vector3 vel = RemoveInvalidComponents(transformData.velocity);
            Vector3 angVel = RemoveInvalidComponents( transformData.angularVelocity);

            RepositionObjectImmediately(pos, rot, vel, angVel);
        }
        
        /// <summary>
        /// For example, (NaN, 2, Infinity) becomes (0, 2, 0).
        /// </summary>
        private Vector3 RemoveInvalidComponents(Vector3 input)
        {
            // Rigidbodies snap invalid values to max and min ranges.  Snap to 0 instead.
            return new Vector3(float.IsInfinity(input.x) || float.IsNaN(input.x) ? 0f : input.x,
                float.IsInfinity(input.y) || float.IsNaN(input.y) ? 0f : input.y,
                float.IsInfinity(input.z) || float.IsNaN(input.z) ? 0f : input.z);
        }

        /// <summary>
        /// Scale is not stored, since the change test never compares it.
        /// </summary>
        private void RecordSend(Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) {
            _unscaledTimeOfLastActualSend             = Time.unscaledTime;
            _lastTransmittedTransform.position        = pos;
            _lastTransmittedTransform.rotation        = rot;
            _lastTransmittedTransform.velocity        = vel;
            _lastTransmittedTransform.angularVelocity = angVel;
        }

        private bool _logVerboseTeleports = false;
#endregion
    }
    
    // A helper struct to make it easy to track snapshot sending and receiving.  This doesn't save space on its own
    // but does greatly improve readability.
    public struct MIVAREXNetTransformSnapshot : IEquatable<MIVAREXNetTransformSnapshot> {
        /// <summary>
        /// Exact comparison of all four fields; ApproximatelyEqual is the tolerant version.
        /// </summary>
        public bool Equals(MIVAREXNetTransformSnapshot other) {
            return _timestamp.Equals(other._timestamp) && _netID.Equals(other._netID) && _flags.Equals(other._flags) &&
                   _transformData.Equals(other._transformData);
        }

        public override string ToString() {
            return
                $"<t={_timestamp._timestamp} pos={_transformData.position} rot={_transformData.rotation} vel={_transformData.velocity} avel={_transformData.angularVelocity} flags={_flags}>";
        }

        /// <summary>
        /// The float time is cast to Timestamp.
        /// </summary>
        public MIVAREXNetTransformSnapshot(float timestamp, MIVAREXNetID netID, TransformFlags flags, TransformData transformData) {
            _timestamp     = (Timestamp)timestamp;
            _netID         = netID;
            _flags         = flags;
            _transformData = transformData;
        }

        public override bool Equals(object obj) {
            return obj is MIVAREXNetTransformSnapshot snapshot && Equals(snapshot);
        }

        /// <summary>
        /// Combines the field hashes with the factor 397; unchecked lets overflow wrap instead of
        /// throwing.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = _timestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ _netID.GetHashCode();
                hashCode = (hashCode * 397) ^ _flags.GetHashCode();
                hashCode = (hashCode * 397) ^ _transformData.GetHashCode();
                return hashCode;
            }
        }

        public Timestamp _timestamp;
        public MIVAREXNetID _netID;
        public TransformFlags _flags;
        public TransformData _transformData;

        /// <summary>
        /// Resets every field to an empty value so the instance can be reused.
        /// </summary>
        public void Refurbish() {
            _timestamp     = (Timestamp)(0f);
            _netID         = new MIVAREXNetID();
            _flags         = TransformFlags.None;
            _transformData = new TransformData();
        }

        /// <summary>
        /// Reads the fields in the same order Serialize writes them. Flags are read before the data
        /// because the data layout depends on them. Flags travel as a single byte.
        /// </summary>
        public void Deserialize(UnityEngine.Networking.NetworkReader reader) {
            _timestamp.Deserialize(reader);
            _netID.Deserialise(reader);
            _flags = (TransformFlags)reader.ReadByte();
            _transformData.Deserialize(reader, _flags);
        }

        /// <summary>
        /// Asserts a valid ID, then writes timestamp, ID, flags byte and flag-dependent data. A
        /// data failure is logged with the object ID and rethrown.
        /// </summary>
        public void Serialize(UnityEngine.Networking.NetworkWriter writer) {
            GDbg.assert(_netID.IsValid());

            _timestamp.Serialize(writer);
            _netID.Serialise(writer);
            writer.Write((byte)_flags);

            try {
                _transformData.Serialize(writer, _flags);
            } catch (ArgumentException e) {
                Debug.LogAssertion(e.Message + " on object " + _netID);
                throw;
            }
        }

        /// <summary>
        /// An invalid ID throws ArgumentOutOfRangeException; the data check may also throw, and
        /// DoReplicateTransform catches that type.
        /// </summary>
        public void CheckIntegrity() {
            if (!_netID.IsValid()) {
                throw new ArgumentOutOfRangeException("snapshot._netID");
            }

            _transformData.CheckIntegrity();
        }

        /// <summary>
        /// Returns false when other equals a default snapshot. Otherwise it needs an exact
        /// timestamp and ID match, while the transform data only has to match within its own
        /// tolerance. Flags are not compared.
        /// </summary>
        public bool ApproximatelyEqual(MIVAREXNetTransformSnapshot other) {
            if (Equals(default(MIVAREXNetTransformSnapshot), other)) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }
            
            if (_timestamp._timestamp != other._timestamp._timestamp) {
                return false;
            }

            if (_netID != other._netID) {
                return false;
            }

            if (!_transformData.ApproximatelyEqual(other._transformData)) {
                return false;
            }

            return true;
        }
    }
}
