/*
 * Applies a blast-ball explosion: the exploding ball's id goes into an avoid list, VFX play, and
 * the base class's outcome handling calls ApplyForce for the colliders it overlaps. The impact
 * strength is read from a mass-tiered table and falls off linearly to zero at ExplosionRadius.
 * Each character is pushed once per explosion. Other non-kinematic bodies are pushed only on the
 * host or in the level editor, and blast balls also get HandlePushByExplosion. An extra upward
 * force is added only when HasRecentHitData reports no recent entry for that character or ball.
 */
using FG.Common.Fraggle;
using LiveOps.Challenges;
using MIVAREX.Utility;
using Levels.Obstacles;
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    [CreateAssetMenu(menuName = "Fall Guys/Levels/Events/BlastBallExplosion", fileName = "BlastBallExplosionLevelEventSO")]
    public class BlastBallExplosionEventDefinition : ExplosionEventDefinition
    {
        // The same BB has multi contact points with colliders (bowl(s) bottom, stalk and ball).
        // We only want to apply a force once per BB instance, as subsequent gets will simply add again each time.

        [SerializeField, Header("Enter values in ascending values for mass")] private ImpactMassThreshold[] _impactMassThresholds;

        public override void Execute(LevelEventDefinitionData data)
        {
            if (data is not BlastBallExplosionEventDefinitionData ebData)
                return;

            // The avoid list is rebuilt for each explosion, so it holds only this explosion's
            // UniqueId.
            _avoidList.Clear();
            _avoidList.Add(ebData.UniqueId);

            ApplyVFX(ebData.Position);
            HandleExplosionOutcomes(ebData.GameState, ebData.Position, false, false);
        }

        protected override void ApplyForce(Collider overlappedCollider, IGameStateView gameState, Vector3 position,
            Vector3 upwardForce, ref bool hitAtLeastOnePlayer, bool ignoreLocalPlayer = false)
        {
            Rigidbody rb;

            if (gameState.IsForceReceptivePlayerOrRagdollCollider(overlappedCollider, out FallGuysCharacterController fgcc))
                rb = fgcc.RigidBody;
            else
                rb = overlappedCollider.attachedRigidbody;

            // Characters already in CharactersHit are skipped. Bodies that are not characters need
            // to be non-kinematic to receive force.
            if (rb != null &&
                ((fgcc != null && !CharactersHit.Contains(fgcc)) || fgcc == null && !rb.isKinematic))
            {
                var targetPosition = rb.transform.position + rb.centerOfMass + Vector3.up * TargetVerticalOffset;

                var delta = (targetPosition - position);
                Vector3 direction = delta.normalized;
                var distance = delta.magnitude;

                float impactForce = GetImpactForceForMass(rb.mass);
                // Example: with an impact force of 20, a radius of 10 and a distance of 4, the
                // force is 20 × 0.6 = 12 along the direction. At or beyond the radius it is zero.
                var force = impactForce * (1 - Mathf.Clamp01(distance / ExplosionRadius)) * direction;

                if (fgcc != null)
                {
                    // handle fgcc forces (explosion-like)
                    if (!fgcc.IsRemoteCharacterOnClient && !ignoreLocalPlayer)
                    {
                        if (!HasRecentHitData(gameState, fgcc, int.MaxValue))
                        {
                            force += upwardForce;
                            // Records the hit with the current gameplay time, the entry that later
                            // HasRecentHitData checks look at.
                            RecentHitData.Add(new ExplosionHitData{ FGCC = fgcc, Timestamp = gameState.GameplayTimeElapsed});
                        }

                        fgcc.ApplyExternalForce(direction, force, targetPosition, null, true, ForceMode.VelocityChange, true);
                        CharactersHit.Add(fgcc);
                        if (fgcc.IsLocalPlayer)
                        {
                            Events.Broadcaster.Instance.RaiseEvent(new LocalPlayerHitByExplosionTotalEvent(ExplosionType));
                        }
                    }

                    hitAtLeastOnePlayer = true;
                }
                //Always execute on host, or client in the case of level editor for instant visual feedback
                else if (gameState.IsGameServer ||
                         FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
                {
                    bool shouldAddForce = true;
                    // int.MaxValue marks a body that is not a blast ball. For such bodies the
                    // recent-hit check is skipped and the upward force is always added.
                    int id = int.MaxValue;
                    if (rb.TryGetComponent(out COMMON_BlastBall bb))
                    {
                        id = bb.BlastBallID;
                        // A ball whose BlastBallID, as a string, matches this explosion's UniqueId
                        // gets neither the push callback nor any force.
                        shouldAddForce = !_avoidList.Contains(id.ToString());
                        if (shouldAddForce)
                        {
                            bb.HandlePushByExplosion();
                        }
                    }

                    if (shouldAddForce)
                    {
                        if (id != int.MaxValue && HasRecentHitData(gameState, null, id))
                        {
                            rb.AddForceMT(force, ForceMode.VelocityChange);
                        }
                        else
                        {
                            rb.AddForceMT(force + upwardForce, ForceMode.VelocityChange);
                            RecentHitData.Add(new ExplosionHitData{ ID = id, Timestamp = gameState.GameplayTimeElapsed});
                        }
                    }
                }
            }
        }

        private float GetImpactForceForMass(float mass)
        {
            // Returns the force of the first tier whose threshold exceeds the mass, which is why
            // the tiers must be in ascending order. The last tier's threshold is never read; that
            // tier catches every heavier mass. Example: tiers (1,10), (5,20), (∞,30) give 20 for
            // mass 3 and 30 for mass 100.
            for (int i = 0; i < _impactMassThresholds.Length - 1; i++)
            {
                if (mass < _impactMassThresholds[i].massThreshold)
                {
                    return _impactMassThresholds[i].impactForce;
                }
            }

            return _impactMassThresholds[^1].impactForce;
        }

        [System.Serializable]
        public struct ImpactMassThreshold
        {
            public float massThreshold;
            public float impactForce;
        }
    }

    /// <summary>
    /// Payload passed from the handler to Execute.
    /// </summary>
    public class BlastBallExplosionEventDefinitionData : LevelEventDefinitionData
    {
        public IGameStateView GameState { get; set; }
        public Vector3 Position { get; set; }
        public string UniqueId { get; set; }
    }
}
