/*
 * Runs the scoring for one side of a VolleyFall court as a networked behaviour paired with the
 * controller for the other side. On the server, a ball touching this side's floor awards points to
 * the opposite controller, broadcasts a score event carrying the ball's index in BallData, and has
 * one of the two controllers respawn the ball, alternating sides through a shared index. A
 * respawned ball is teleported, held kinematic for a fixed time and then announced as dropping,
 * and each machine turns these broadcasts into VFX and audio. InitEntityLogic must run, and
 * BallData and Players must be assigned, before balls are initialised or dropped.
 */
namespace Levels.VolleyFall
{
    using FG.Common;
    using FG.Common.Network;
    using MIVAREX.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Rennelor.Tools.Utils;
    using static FG.Common.VsGroup;
    using FG.Common.LODs;

    public class VolleyfallScoreController : RMIBehaviour
    {
        private const string BallTag = "Ball";
        /// <summary>
        /// Indices returned by RegisterRemoteMethods; the remote calls below pass them to select
        /// the method to run.
        /// </summary>
        private int _onBallScoredNetworkActionIdx;
        private int _onBallStartDroppingNetworkActionIdx;

        [SerializeField]
        private float _ballRespawnHoldTime = 3f;
        /// <summary>
        /// Points given to the opposite side each time a ball touches this side's floor.
        /// </summary>
        [SerializeField]
        private int _dropScoreValue = 1;
        [SerializeField]
        private Side _playerSide;
        [SerializeField]
        private List<Transform> _ballSpawnTransform;
        [SerializeField]
        private ColliderEvents _floorColliderEvents;
        [SerializeField]
        private EntitySpawnPositions _entitySpawnPositions;
        /// <summary>
        /// The controller for the other half of the court; it receives this side's points and
        /// shares the respawn alternation.
        /// </summary>
        [SerializeField]
        private VolleyfallScoreController _oppositeController;
        [SerializeField, Header("SFX")]
        private float _maxDistanceToListenerToPlaySound = 45f;

        [SerializeField, Header("VFX")]
        private LodController _lodController;
        [SerializeField]
        private ParticleSystemPool _pointScoredCelebrationVFXPoolPrefab;

        private EntityVsGroupManager _entityVsGroupManager;
        /// <summary>
        /// Either 0 or 1, compared with this controller's Side value; copied to the opposite
        /// controller after each drop so both agree whose turn it is to respawn.
        /// </summary>
        private int _nextSpawnSideIdx = 1;
        private float _maxDistanceToListenerToPlaySoundSqr = 0f;
        private Entity _team;

        private Coroutine _ballFallAudioCoroutine = null;
        private MIVAREXNetObject _cachedPlayerNetObject;

        public bool UseMultiball { get; set; }

        /// <summary>
        /// Looked up by EntityID through the group manager, so InitEntityLogic must run first; a
        /// null result is looked up again on the next access.
        /// </summary>
        public Entity Team
        {
            get
            {
                if (_team == null)
                {
                    _team = _entityVsGroupManager.GetEntityFromId((int)EntityID);
                }
                return _team;
            }
        }

        public List<VolleyfallBallData> BallData { get; set; }
        public List<MIVAREXNetObject> Players { get; set; }
        public uint EntityID { get => _entitySpawnPositions.EntityId; }
        
        /// <summary>
        /// True only when this side's entity belongs to the group the local view is focused on,
        /// which gates the team UI sounds.
        /// </summary>
        private bool ShouldPlayAudioOrVFX => Team != null && _entityVsGroupManager.FocusedVsGroup.ContainsEntity(Team);

        protected override void Awake()
        {
            base.Awake();
            
            // Clients never subscribe, so floor collisions are handled only on the game server;
            // OnDestroy unsubscribes under the same check.
            if (!GameState.IsGameServer)
                return;

            _floorColliderEvents.OnCollisionEnterAction += OnBallDrop;
        }

        private void Start()
        {
            // Squared once so ShouldPlayAudio can compare squared distances without a square root:
            // 45 becomes 2025.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        private void OnDestroy()
        {
            if (!GameState.IsGameServer)
                return;

            _floorColliderEvents.OnCollisionEnterAction -= OnBallDrop;
        }

        public void InitEntityLogic(EntityVsGroupManager entityVsGroupManager)
        {
            _entityVsGroupManager = entityVsGroupManager;
            _team = _entityVsGroupManager.GetEntityFromId((int)EntityID);
        }

        /// <summary>
        /// Starts one hold coroutine per ball; BallData must already be assigned.
        /// </summary>
        public void InitBalls()
        {
            for (int i = 0; i < BallData.Count; i++)
            {
                StartCoroutine(HoldBallOnStart(BallData[i]));
            }
        }
        
        private IEnumerator HoldBallOnStart(VolleyfallBallData ball)
        {
            ball.rigidbody.velocity = Vector3.zero;

            // certain entities don't set the netObjects by the start function being called, need to check again
            if (ball.netObject == null)
            {
                ball.netObject = ball.ballObject.GetComponentInChildren<MIVAREXNetObject>();
            }

            ball.floorIndicator.SetCountdownVisuals(0);
            ball.floorIndicator.OnBallRespawn(_ballRespawnHoldTime);

            // The hold timer starts only once play begins, so the full hold time runs after the
            // round starts.
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
            yield return HoldBallForSeconds(ball, _ballRespawnHoldTime);
        }

        public void OnBallDrop(Collision other)
        {
            if (!GameState.IsGameServer)
                return;
            
            if (other.gameObject.CompareTag(BallTag))
            {
                // index counts up to the matched entry, so it is the ball's position in BallData;
                // receivers resolve it with GetBallFromIndex, which needs every machine to keep
                // the same ball order.
                int index = -1;
                VolleyfallBallData ball = null;
                foreach (VolleyfallBallData data in BallData)
                {
                    index++;
                    if (data.collider == other.collider)
                    {
                        ball = data;
                        break;
                    }
                }

                // The floor belongs to this side, so the point goes to the other controller.
                _oppositeController.ScorePoint(_dropScoreValue);

                if (GameState.IsComboServer)
                {
                    InvokeMethodEverywhere(_onBallScoredNetworkActionIdx, index);
                }
                else
                {
                    InvokeMethodRemotely(_onBallScoredNetworkActionIdx, index);
                }

                // _nextSpawnSideIdx starts at 1, so on the first drop the ball respawns on
                // whichever controller is Team2, whichever floor it hit; the index then flips to 0
                // and the next drop respawns on the Team1 side.
                if ((int)_playerSide == _nextSpawnSideIdx)
                {
                    RespawnBall(ball, index);
                }
                else
                {
                    _oppositeController.RespawnBall(ball, index);
                }
                
                _nextSpawnSideIdx = (_nextSpawnSideIdx + 1) % 2;
                _oppositeController._nextSpawnSideIdx = _nextSpawnSideIdx;
            }
        }

        private void ScorePoint(int score)
        {
            // Cache only when asked
            if (_cachedPlayerNetObject == null)
            {
                // Points are awarded through the first non-null player object of this side.
                _cachedPlayerNetObject = Players.FirstOrDefault(x => x != null);
            }

            // if one of the teams quits, the other player net object will be re-cached 
            if (_cachedPlayerNetObject != null)
            {
                GameStateServerActioner.AwardPoints(_cachedPlayerNetObject, score);
            }
            else
            {
                GDbg.DebugLogError($"[{nameof(VolleyfallScoreController)}] No valid player net objects for EntityID {EntityID} - could not award points.");
            }
        }

        private void RespawnBall(VolleyfallBallData ball, int index)
        {
            ball.rigidbody.velocity = Vector3.zero;

            // certain entities don't set the netObjects by the start function being called, need to check again
            if (ball.netObject == null)
            {
                ball.netObject = ball.ballObject.GetComponentInChildren<MIVAREXNetObject>();
            }

            // Integer Random.Range excludes its upper bound, so every spawn transform can be
            // picked, and the list must not be empty.
            int randomSpawnIndex = UnityEngine.Random.Range(0, _ballSpawnTransform.Count);
            GameStateServerActioner.TeleportNetObject(ball.netObject, _ballSpawnTransform[randomSpawnIndex].position, _ballSpawnTransform[randomSpawnIndex].rotation);

            StartCoroutine(HoldBallOnRespawn(ball, index));
            ball.contactForce.ResetLastEntity();
        }

        private IEnumerator HoldBallForSeconds(VolleyfallBallData ball, float seconds)
        {
            // While kinematic the rigidbody is not moved by physics, so the ball stays where it
            // was teleported until the hold ends.
            ball.rigidbody.isKinematic = true;

            yield return CoroutineUtils.WaitForSeconds.Get(seconds);

            ball.rigidbody.isKinematic = false;
            // Continuous collision detection is set once the ball can move again, lowering the
            // chance of it passing through colliders at speed.
            ball.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }

        private IEnumerator HoldBallOnRespawn(VolleyfallBallData ball, int index)
        {
            ball.floorIndicator.OnBallRespawn(_ballRespawnHoldTime);

            yield return HoldBallForSeconds(ball, _ballRespawnHoldTime);

            // The drop-start event is sent only after the hold, so the falling sound plays when
            // the ball is released.
            if (GameState.IsComboServer)
            {
                InvokeMethodEverywhere(_onBallStartDroppingNetworkActionIdx, index);
            }
            else
            {
                InvokeMethodRemotely(_onBallStartDroppingNetworkActionIdx, index);
            }
        }
        
        /// <summary>
        /// Logs and returns null for a missing list or an out-of-range index; both network handlers
        /// then skip their presentation.
        /// </summary>
        private VolleyfallBallData GetBallFromIndex(int index)
        {
            if (BallData == null)
            {
                GDbg.DebugLogError($"GetBallFromIndex BallData for controller with id {UniqueId} is null! This shouldn't happen!");
                return null;
            }

            if (index < 0 || index >= BallData.Count)
            {
                GDbg.DebugLogError($"[{nameof(VolleyfallScoreController)}] ID: {UniqueId} - ballIndex ({index}) is invalid.");
                return null;
            }

            return BallData[index];
        }

        protected override void RegisterRemoteMethods()
        {
            // Both handlers take the ball index as their single int argument.
            _onBallScoredNetworkActionIdx = RegisterRemoteMethod(nameof(OnBallScoredNetworkAction), typeof(Action<int>));
            _onBallStartDroppingNetworkActionIdx = RegisterRemoteMethod(nameof(OnBallStartDroppingNetworkAction), typeof(Action<int>));
        }

        private void OnBallScoredNetworkAction(int ballIndex)
        {
            // Presentation & UI
            VolleyfallBallData ball = GetBallFromIndex(ballIndex);
            if (ball == null)
            {
                GDbg.DebugLogError($"OnBallScoredNetworkAction ball with index {ballIndex} for controller with id {UniqueId} is null! This shouldn't happen!");
                return;
            }

            // Celebration effect at the ball's collider, played at the LOD level reported by
            // _lodController.
            ObjectPoolManager.Instance.PlayOneShotAndReturn(_pointScoredCelebrationVFXPoolPrefab, ball.collider.transform.position, Quaternion.identity, _lodController.LodLevel);

            ball.floorIndicator.OnBallRespawn(_ballRespawnHoldTime);

            GDbg.DebugLog($"[VF] {UniqueId} - Play ball hit floor audio");

            // Plays only within the listener range set in Start.
            if (ShouldPlayAudio(ball.ballObject.transform.position))
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.VolleyFallExplosion, ball.ballObject.transform.position);
            }

            // The server skips the team UI sounds; clients play them only for the focused group.
            if (!GameState.IsGameServer && ShouldPlayAudioOrVFX)
            {
                // play sfx only from the controller with the same entityId as the local player's one
                if (_entityVsGroupManager.FocusedEntity == Team)
                {
                    // This controller's floor was hit, so a focused entity on this side hears the
                    // point-lost cues and any other focused entity in the group hears point-won.
                    GDbg.DebugLog($"[VF] {UniqueId} - Play team audio");

                    AudioManager.PlayOneShot(AudioManager.EventMasterData.VolleyFallUIPointLost, default);

                    if (!UseMultiball)
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.VolleyFallUIPointLostAnnounce, default);
                    }
                }
                else
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.VolleyFallUIPointWon, default);
                }
            }
        }

        private void OnBallStartDroppingNetworkAction(int ballIndex)
        {
            VolleyfallBallData ball = GetBallFromIndex(ballIndex);
            if (ball == null)
            {
                GDbg.DebugLogError($"OnBallStartDroppingNetworkAction ball with index {ballIndex} for controller with id {UniqueId} is null! This shouldn't happen!");
                return;
            }

            if (ShouldPlayAudio(ball.ballObject.transform.position))
            {
                if (!UseMultiball)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.VolleyFallTurnStart, default);
                }

                AudioManager.PlayOneShotAttached(AudioManager.EventMasterData.VolleyFallStartFalling, ball.ballObject);
            }
        }

        /// <summary>
        /// False when the audio manager blocks level audio; otherwise true when the position is
        /// within _maxDistanceToListenerToPlaySound of the listener, compared as squared distances.
        /// </summary>
        private bool ShouldPlayAudio(Vector3 audioPos)
        {
            if (!AudioManager.CanLevelElementPlayAudio(false))
            {
                return false;
            }

            float distSqr = (AudioManager.Instance.Listener.transform.position - audioPos).sqrMagnitude;
            return distSqr <= _maxDistanceToListenerToPlaySoundSqr;
        }

        /// <summary>
        /// Team1 is 0 and Team2 is 1, the values compared with _nextSpawnSideIdx.
        /// </summary>
        private enum Side
        {
            Team1,
            Team2
        }
    }
}
