/*
 * Builds a scrolling strip of obstacle segments from the chosen tier prefabs, then moves it
 * through its Rigidbody toward a computed endpoint and destroys it there. HandleInitialSetup
 * records the start point, picks a server or client start delay and works out the end offset.
 * Start launches a coroutine that spawns the segments end to end as children, broadcasting each
 * segment's bot waypoints. FixedUpdate waits out the delay and then moves the strip at a speed
 * taken from a curve of how far it has travelled.
 */
using System.Collections;
using Events;
using FG.Common;
using FG.Common.AI;
using Levels.ProceduralGeneration;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

namespace Levels.BlockParty
{
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_ScrollingSceneRandomiser : COMMON_RandomSegmentGeneration
    {
        [FormerlySerializedAs("minSpeed")] public float _minSpeed = 1.5f;
        [FormerlySerializedAs("maxSpeed")] public float _maxSpeed = 1.5f;

        [FormerlySerializedAs("speedOverTime")] public AnimationCurve _speedOverTime;

        public float _startDelayServer = 2f;
        public float _startDelayClient = 2f;

        private Vector3 startPoint;
        private Vector3 targetPoint;

        private Rigidbody rigid;
        /// <summary>
        /// Seconds left before scrolling starts, counted down by the simulation fixed step only
        /// while the game is playing.
        /// </summary>
        private float delayRemaining;

        private Vector3 _relativeEndpoint;
        /// <summary>
        /// Recomputed from startPoint on each read. FixedUpdate compares targetPoint with it to
        /// decide when to destroy the strip.
        /// </summary>
        private Vector3 endPoint => startPoint + _relativeEndpoint;

        /// <summary>
        /// Carries the waypoints of each newly spawned segment. The value is null when a segment
        /// has no BotAIWaypoints among its children.
        /// </summary>
        public class ScrollingSectionCreatedEvent : IEvent
        {
            public BotAIWaypoints Waypoints;

            public ScrollingSectionCreatedEvent(BotAIWaypoints waypoints)
            {
                Waypoints = waypoints;
            }
        }

        // position of back edge of the platform that is about to spawn us after a small startup delay
        private const float PlatformBackEdgeZ = -45f;

        /// <summary>
        /// The constant is true, so every LogVerbose call writes to the log.
        /// </summary>
        private const bool logVerbose = true;


        public override NASType ComponentType => NASType.ScrollingSceneRandomiser;

        protected override void Awake()
        {
            rigid = gameObject.GetComponent<Rigidbody>();
            base.Awake();
        }

        private void Start()
        {
            HandleSetupFromData();
        }

        protected override void HandleInitialSetup()
        {
            startPoint = rigid.position;
            delayRemaining = GameState.IsGameServer ? _startDelayServer : _startDelayClient;

            _relativeEndpoint = DetermineRelativeEndpoint();
            targetPoint = endPoint;
        }

        private void HandleSetupFromData()
        {
            LogVerbose("HandleSetupFromData");

            StartCoroutine(CreateScrollingSectionFromTiersConfig());
        }

        // designers require that the end position be sometime after the back edge of the platform, and will spawn more segments
        // as needed to go that far
        private Vector3 DetermineRelativeEndpoint()
        {
            Vector3 pos = Vector3.zero;

            for (int i = 0; i < _tiersPrefabIndeces.Count; ++i)
            {
                int index = _tiersPrefabIndeces[i];
                // Uses the same tier and index lookups as the spawning coroutine, so the summed
                // lengths match the segments actually created.
                ObstacleSegment segment = randomObjectTiersConfig.GetObject<GameObject>(i, index)
                    .GetComponent<ObstacleSegment>();
                pos.z -= segment.SegmentLength;
            }

            // Worked example: segments of 20 and 30 with the body at z = 10 give −50, then −(10 −
            // (−45)) = −105. A strip facing +z spans 10..60 and ends at −95..−45, so its far end
            // stops on the platform's back edge.
            pos.z -= rigid.position.z - PlatformBackEdgeZ;
            return pos;
        }

        private IEnumerator CreateScrollingSectionFromTiersConfig()
        {
            // Spawning is deferred by one frame after Start.
            yield return null;

            var pos = CachedTransform.position;

            for (int i = 0; i < _tiersPrefabIndeces.Count; ++i)
            {
                int index = _tiersPrefabIndeces[i];
                GameObject prefab = randomObjectTiersConfig.GetObject<GameObject>(i, index);

                LogVerbose(
                    $"Prefab: {prefab != null} " +
                    $", Rigid: {rigid != null}" +
                    $", Transform: {transform != null}");
                // Each segment is parented to this object, so it moves with the Rigidbody.
                var newPrefab = Instantiate(prefab, pos, rigid.rotation, transform);
                LogVerbose($"Segment position = {newPrefab.transform.localPosition}");

                ObstacleSegment ws = newPrefab.GetComponent<ObstacleSegment>();

                if (ws != null)
                {
                    Broadcaster.Instance.Broadcast(
                        new ScrollingSectionCreatedEvent(ws.GetComponentInChildren<BotAIWaypoints>()));
                    // pos advances only for segments that have ObstacleSegment. A prefab without
                    // it is still spawned, and the next segment lands at the same spot.
                    pos += rigid.transform.forward * ws.SegmentLength;
                }
                else
                {
                    Debug.LogWarning("[ScrollingSceneRandomiser] When creating " +
                                     "sections a prefab did not have a WallsSegment component.");
                }
            }
        }

        private void FixedUpdate()
        {
            // Neither the delay nor the movement advances until gameplay is running.
            if (!GameState.IsGamePlaying)
            {
                return;
            }

            delayRemaining -= GameState.SimulationFixedDeltaTime;

            if (delayRemaining > 0f)
            {
                return;
            }

            // Fraction of the total path already covered. Example: 21 units of a 105-unit path
            // gives 0.2 as the curve input.
            float progress = (startPoint - CachedTransform.position).magnitude / (startPoint - targetPoint).magnitude;
            float speedCurveValue = _speedOverTime.Evaluate(progress);
            // Lerp clamps the curve value to 0..1. With both speeds at the default 1.5, the curve
            // has no effect.
            float speed = Mathf.Lerp(_minSpeed, _maxSpeed, speedCurveValue);
            float distanceToMove = speed * GameState.SimulationFixedDeltaTime;
            Vector3 pos = Vector3.MoveTowards(CachedTransform.position, targetPoint, distanceToMove);

            if (pos == targetPoint && targetPoint == endPoint)
            {
                // Destroy takes effect at the end of the frame, so MovePosition below still runs
                // this step.
                Destroy(gameObject);
            }

            rigid.MovePosition(pos);
        }

        public override void NetDeserialise(NetworkReader reader)
        {
            base.NetDeserialise(reader);
        }

        private void LogVerbose(string message)
        {
            if (logVerbose)
            {
                Debug.LogFormat("[{0}] {1}", "ScrollingSceneRandomiser", message);
            }
        }
    }
}
