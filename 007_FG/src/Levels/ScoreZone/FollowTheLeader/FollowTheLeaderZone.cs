/*
 * Moves a circular scoring volume along a point-to-point path and resizes it to the player count.
 * Start picks the starting destination, from the inspector or at random from the manager, and
 * Begin tells every peer to start moving. The manager computes a diameter from a curve keyed by
 * player count, and the network call sets the capsule radius on every peer and the spotlight
 * radius on peers with a game client.
 */
using System;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ScoreZone.FollowTheLeader
{
    public class FollowTheLeaderZone : VolumeZone
    {
        [SerializeField] private FollowTheLeaderManager _ftlManager;
        [SerializeField] private PointToPointMovementSequencer _movementSequencer;
        [SerializeField] private MovementSequencerDestination _forcedStartingPoint;
        [SerializeField] private AnimationCurve _scaleCurve;
        [SerializeField] private VfxScalableSpotlight _spotlightVFX;
        [SerializeField] private CapsuleCollider _triggerCapsule;

        /// <summary>
        /// Length of the capsule's straight section, kept fixed while the radius changes.
        /// </summary>
        private float _triggerHeight;

        private int _updateRadiusNetworkActionIdx;
        private int _startMovementNetworkActionIdx;
        
        protected override void Awake()
        {
            // Example: height 6 and radius 1 give 4.
            _triggerHeight = _triggerCapsule.height - 2f*_triggerCapsule.radius;
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            // Relies on the manager having built its destinations in Awake.
            if (_forcedStartingPoint == null) _forcedStartingPoint = _ftlManager.GetRandomDestination();
            _movementSequencer.Init(_forcedStartingPoint);
        }

        protected override void RegisterRemoteMethods()
        {
            base.RegisterRemoteMethods();
            _updateRadiusNetworkActionIdx = RegisterRemoteMethod("UpdateRadiusNetworkAction", typeof(Action<float>));
            _startMovementNetworkActionIdx = RegisterRemoteMethod("StartMovement", typeof(Action));
            
        }

        public override void Begin()
        {
            base.Begin();
            InvokeMethodEverywhere(_startMovementNetworkActionIdx);
        }

        public void StartMovement()
        {
            _movementSequencer.StartNextJourneySegment(0);
        }

        public void UpdateRadiusWithPlayerCount(int playerCount)
        {
            // The curve maps player count to a diameter, which is halved for the radius.
            var curvedDiameter = _scaleCurve.Evaluate(playerCount);
            GDbg.DebugLog($"Updating scale of Follow The Leader zone [{name}] for {playerCount} players with diameter {curvedDiameter}.");
            InvokeMethodEverywhere(_updateRadiusNetworkActionIdx, curvedDiameter/2);
        }
        
        public void UpdateRadiusNetworkAction(float radius)
        {
            _triggerCapsule.radius = radius;
            // Example: with a straight section of 4 and radius 2 the capsule height becomes 8.
            _triggerCapsule.height = _triggerHeight + radius*2;
            if (GameState.HasGameClient)
                _spotlightVFX.SetRadius(radius);
        }
    }
}
