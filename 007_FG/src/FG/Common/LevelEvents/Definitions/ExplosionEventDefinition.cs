/*
 * Defines an explosion as a reusable level event asset: given a position and a game state, it
 * plays a pooled particle effect, notifies explosion detectors in range, pushes bodies and
 * characters away from the centre, and then plays impact audio when the listener is close enough.
 * HandleExplosionOutcomes runs the steps in a fixed order: detection, then forces, then audio. The
 * collider buffer, the per-explosion hit set and the recent-hit list are static, so every instance
 * and subclass shares them. The recent-hit list lets a character get the extra upward push only
 * once while it keeps being hit within a short window, and Close empties that list.
 */
using FG.Common.Fraggle;
using LiveOps.Challenges;
using MIVAREX.Utility;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    [CreateAssetMenu(fileName = "ExplosionLevelEventSO", menuName = MenuPath + "Explosion")]
    [System.Serializable]
    public class ExplosionEventDefinition : LevelEventDefinition
    {
        public float ExplosionRadius => _explosionRadius;
        protected float TargetVerticalOffset => _targetVerticalOffset;
        protected ExplosionType ExplosionType => _explosionType;
        /// <summary>
        /// Holds the characters pushed by the most recent explosion; it is cleared at the start of
        /// each HandleExplosionOutcomes call.
        /// </summary>
        protected static HashSet<FallGuysCharacterController> CharactersHit => _charactersHit;
        protected static List<ExplosionHitData> RecentHitData => _recentHitData;

        [SerializeField] private ExplosionType _explosionType = ExplosionType.None;
        [SerializeField] private ParticleSystemPool _vfxPool;
        [SerializeField] private float _explosionRadius;
        [SerializeField] private float _explosionForce;
        [SerializeField] private float _additionalUpwardForce;
        [SerializeField] private float _targetVerticalOffset;
        [SerializeField] private LayerMaskScriptableObject _layerMask;
        [SerializeField] private LayerMaskScriptableObject _explosionDetectionLayerMask;

        [SerializeField, AudioEvent] private string _onImpactAudioEvent = default;
        [SerializeField] private AudioEvent2D3DPairSO _onFallguyImpactAudio = default;
        [SerializeField] private bool _playFallguyVO = false;
        [SerializeField] private float _maxDistanceToListenerToPlaySound = 60;

        /// <summary>
        /// Length of the recent-hit window, in gameplay seconds.
        /// </summary>
        private const float _recentHitTime = 0.2f;
        private static List<ExplosionHitData> _recentHitData = new List<ExplosionHitData>();
        private static HashSet<FallGuysCharacterController> _charactersHit = new HashSet<FallGuysCharacterController>();

        protected List<string> _avoidList = new List<string>();

        /// <summary>
        /// A shared buffer for the non-allocating overlap queries, so at most 64 colliders are
        /// handled per query.
        /// </summary>
        protected static Collider[] _collisionBuffer = new Collider[64];
        /// <summary>
        /// Filled with the buffer indices 0 to count-1 of the latest force query.
        /// </summary>
        protected List<int> _forcesOverlapIndexes = new List<int>();

        public override void Execute(LevelEventDefinitionData data)
        {
            // Any other data type is ignored without effect.
            ExplosionEventDefinitionData explosionData = data as ExplosionEventDefinitionData;
            if (explosionData != null)
            {
                ApplyVFX(explosionData.Position);
                HandleExplosionOutcomes(explosionData.GameState, explosionData.Position);
            }
        }

        /// <summary>
        /// Returns the played instance so a subclass can adjust it, for example by tinting it.
        /// Returns null when no pool is set or the pool has nothing free.
        /// </summary>
        protected ParticleSystem ApplyVFX(Vector3 position)
        {
            if (_vfxPool != null)
            {
                ParticleSystemPool particleSystemPool = ObjectPoolManager.Instance.GetPool(_vfxPool);
                if (particleSystemPool.TryGet(out ParticleSystem particleSystem))
                {
                    particleSystemPool.PlayOneShotWithInstance(particleSystem, true, true, position);
                    return particleSystem;
                }
            }

            return null;
        }

        protected void HandleExplosionOutcomes(IGameStateView gameState, Vector3 position, bool ignoreLocalPlayer = false, bool ignoreExplosionDetection = false)
        {
            // Clearing the set here makes the duplicate check in ApplyForce per explosion, so a
            // ragdoll with many colliders is pushed once.
            _charactersHit.Clear();
            Vector3 additionalUpwardForce = _additionalUpwardForce * Vector3.up;

            bool hitAtLeastOnePlayer = false;

            int count;
            // Both queries write into the same buffer, so the detection loop has to finish before
            // the force query overwrites the results.
            if (ignoreExplosionDetection == false)
            {
                count = Physics.OverlapSphereNonAlloc(position, _explosionRadius, _collisionBuffer, _explosionDetectionLayerMask.layerMask.value);

                for (int i = 0; i < count; i++)
                {
                    ApplyExplosionDetection(_collisionBuffer[i].gameObject);
                }
            }

            count = Physics.OverlapSphereNonAlloc(position, _explosionRadius, _collisionBuffer, _layerMask.layerMask.value);

            Debug.Assert(count <= _collisionBuffer.Length, $"{nameof(ExplosionEventDefinition)} - There has been more overlaps than the collision buffer size so uncalculated forces may exist.");

            _forcesOverlapIndexes.Clear();

            for (int i = 0; i < count; i++)
            {
                _forcesOverlapIndexes.Add(i);
                ApplyForce(_collisionBuffer[i], gameState, position, additionalUpwardForce, ref hitAtLeastOnePlayer, ignoreLocalPlayer);
            }

            ApplyForcesAudio(hitAtLeastOnePlayer, position);
        }

        protected bool ApplyExplosionDetection(GameObject overlappedObject)
        {
            if (Singleton<PhysicsManager>.Instance.TryGetExplosionDetection(overlappedObject, out ExplosionDetection explosionDetection))
            {
                explosionDetection.ExplosionDetected();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pushes a character through its controller, or any other non-kinematic body that accepts
        /// external forces. The force has magnitude _explosionForce and points from the centre to
        /// the body's target point, and hitAtLeastOnePlayer is set for any character found.
        /// </summary>
        protected virtual void ApplyForce(Collider overlappedCollider, IGameStateView gameState, Vector3 position, Vector3 upwardForce, ref bool hitAtLeastOnePlayer, bool ignoreLocalPlayer = false)
        {
            bool isPlayerOrRagdoll = gameState.IsForceReceptivePlayerOrRagdollCollider(overlappedCollider, out FallGuysCharacterController fgcc);
            Rigidbody rb = isPlayerOrRagdoll ? fgcc.RigidBody : overlappedCollider.attachedRigidbody;

            if (rb != null)
            {
                if (fgcc != null && _charactersHit.Contains(fgcc))
                    return;

                if (fgcc == null && (rb.isKinematic || rb.CanReceiveGenericExternalForce() == false))
                    return;

                // Example with centre (0,0,0), body at (3,0,4), zero centre of mass and zero
                // offset: direction is (0.6,0,0.8) and force is 0.6 and 0.8 times _explosionForce
                // on x and z. With offset 1 the target becomes (3,1,4).
                Vector3 targetPosition = rb.transform.position + rb.centerOfMass + (Vector3.up * _targetVerticalOffset);
                Vector3 direction = (targetPosition - position).normalized;
                Vector3 force = _explosionForce * direction;

                if (fgcc != null)
                {
                    // Only characters that are not remote on this client are pushed, and none when
                    // ignoreLocalPlayer is set. hitAtLeastOnePlayer is still set, so the
                    // player-hit audio plays.
                    if (fgcc.IsRemoteCharacterOnClient == false && ignoreLocalPlayer == false)
                    {
                        // The upward boost applies only when the character has no hit within the
                        // window. HasRecentHitData also refreshes the stored timestamp, so
                        // repeated hits keep suppressing the boost.
                        if (HasRecentHitData(gameState, fgcc) == false)
                        {
                            force += upwardForce;
                            _recentHitData.Add(new ExplosionHitData() { FGCC = fgcc, Timestamp = gameState.GameplayTimeElapsed });
                        }

                        fgcc.ApplyExternalForce(direction, force, targetPosition, null, true, ForceMode.Impulse);
                        _charactersHit.Add(fgcc);

                        if (fgcc.IsLocalPlayer)
                        {
                            Events.Broadcaster.Instance.RaiseEvent(new LocalPlayerHitByExplosionTotalEvent(_explosionType));
                        }
                    }

                    hitAtLeastOnePlayer = true;
                }
                else if (gameState.IsGameServer || (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor))
                {
                    rb.AddForceMT(force + upwardForce, ForceMode.Impulse);

                    _recentHitData.Add(new ExplosionHitData() { ID = int.MaxValue, Timestamp = gameState.GameplayTimeElapsed });
                }
            }
        }

        /// <summary>
        /// Plays nothing beyond _maxDistanceToListenerToPlaySound (60 by default). With no
        /// character in range it plays the generic impact. Otherwise it plays the character pair,
        /// choosing the local variant when this client pushed at least one character and the other
        /// variant when only unpushed characters were in range.
        /// </summary>
        private void ApplyForcesAudio(bool hitAtLeastOnePlayer, Vector3 position)
        {
            FMODUnity.StudioListener listener = AudioManager.Instance.Listener;
            float distance = (listener.transform.position - position).magnitude;
            if (distance <= _maxDistanceToListenerToPlaySound)
            {
                if (hitAtLeastOnePlayer == false)
                {
                    AudioManager.PlayOneShot(_onImpactAudioEvent, position);
                }
                else if (_onFallguyImpactAudio != null)
                {
                    bool local = _charactersHit.Count > 0;
                    if (_onFallguyImpactAudio != null)
                    {
                        AudioManager.PlayOneShot(_onFallguyImpactAudio.GetAudioEvent(local), position);
                    }
                    if (_playFallguyVO)
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.VO_Hit.GetAudioEvent(local), position);
                    }
                }
            }
        }

        public override void Close()
        {
            // The list is static, so this clears recent hits for every explosion definition.
            _recentHitData.Clear();
        }

        public override void DrawGizmoPreview(Transform transform)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, _explosionRadius);
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip entries, and prunes hits older than the window
        /// while it searches. For example, a hit stamped 1.0 is kept and restamped when queried at
        /// 1.15, but is removed when queried at 1.3 because 1.2 &lt; 1.3. Matching by id happens
        /// only when id is not int.MaxValue.
        /// </summary>
        protected bool HasRecentHitData(IGameStateView gameState, FallGuysCharacterController fgcc = null, int id = int.MaxValue)
        {
            for (int i = _recentHitData.Count - 1; i >= 0; i--)
            {
                ExplosionHitData explosionHitData = _recentHitData[i];
                if (explosionHitData.Timestamp + _recentHitTime < gameState.GameplayTimeElapsed)
                {
                    // It's an old hit
                    _recentHitData.RemoveAt(i);
                    continue;
                }

                if (fgcc != null && explosionHitData.FGCC == fgcc)
                {
                    // ExplosionHitData is a class, so this timestamp update changes the stored
                    // entry.
                    explosionHitData.Timestamp = gameState.GameplayTimeElapsed;
                    return true;
                }
                else if (id != int.MaxValue && explosionHitData.ID == id)
                {
                    explosionHitData.Timestamp = gameState.GameplayTimeElapsed;
                    return true;
                }

            }

            return false;
        }
    }
}
