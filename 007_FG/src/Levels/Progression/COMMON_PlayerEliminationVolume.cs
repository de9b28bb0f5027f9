using FG.Common;
using FG.Common.CMS;
using FG.Common.Character;
using MIVAREX.Utility;
using Rennelor.Strings;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LiveOps.Challenges;

namespace Levels.Progression
{
    /// <summary>
    /// Kill volume. On clients it only plays elimination effects; players' own controllers are told
    /// when they enter.
    /// </summary>
    public class COMMON_PlayerEliminationVolume : FGBehaviour
    {
        [SerializeField] private Collider _collisionVolume;
        [SerializeField] private bool _affectsBots = true;
        [Tooltip("If the elimination zone behaviour is set to Deplete Lives in the Lives System CMS, this is the exact effect to apply")]
        [SerializeField] private LifeModification _lifeDepletionModification = new LifeModification { Type = LifeModificationType.Remove, Amount = 1, IgnoresInvincibility = true };
        [SerializeField] private ParticleSystemPool _particleSystemPool = null;

        // Used as a limit when checking transforms to verify we're not desynced from the server
        private const int MaxDesyncSquaredDistanceAllowed = 64;

        //These are used to converge on a more consistent end position when checking if the player is actually hitting our volume
        private Queue<FG.Common.MIVAREXNetObject> botsAwaitingElim = new Queue<FG.Common.MIVAREXNetObject>();
        /// <summary>
        /// A float, but it is compared with an int counter, so at most three bots are eliminated
        /// per frame.
        /// </summary>
        private const float MaxBotsToElimPerFrame = 3;

        private int _desyncSquaredDistance;
        private readonly List<GameObject> _playersEligibleForElimination = new List<GameObject>();

        private void Start()
        {
            if(_collisionVolume == null)
            {
                Debug.LogWarningFormat(this, "{0} had no associated collision volume - disabling.", typeof(COMMON_PlayerEliminationVolume).Name);
                enabled = false;
                return;
            }

            // Layer 18 is forced on the volume's object at start so it matches whatever physics
            // setup expects that layer.
            _collisionVolume.gameObject.layer = LayersConsts.PLAYER_DETECT_INT;

            // -1 in the settings means use the default limit. Otherwise the distance is squared to
            // compare with sqrMagnitude, so a setting of 5 gives 25.
            _desyncSquaredDistance = CMSGlobalSettings.EliminationDesyncDistance == -1 
                ? MaxDesyncSquaredDistanceAllowed
                : CMSGlobalSettings.EliminationDesyncDistance * CMSGlobalSettings.EliminationDesyncDistance;

            // Runs for the component's whole life. Stopping it would leave queued bots never
            // eliminated.
            StartCoroutine(ManageQueuedBotsElim());
        }

        private void OnTriggerEnter(Collider other)
        {
            if (GameState.HasGameClient)
            {
                // Don't eliminate anything, we just want the VFX for elimination
                CheckForVFX(other.gameObject);
            }

            // Only the locally controlled character is notified, so each entry is reported once,
            // by its owner.
            if (GameState.IsPlayerCollider(other, out var fgcc))
            {
                if (fgcc.IsControlledLocally)
                {
                    fgcc.OnNetColliderTriggered();
                }
            }
        }

        private void OnTriggerStay(Collider other)
        {
        }

        private void OnTriggerExit(Collider other)
        {
        }

        private void OnCollisionEnter(Collision other)
        {
            if (GameState.HasGameClient)
            {
                // Don't eliminate anything, we just want the VFX for elimination
                CheckForVFX(other.gameObject);
            }
        }

        private void CheckForVFX(GameObject other)
        {
            if (GameState.IsPlayer(other, out var fgcc))
            {
                fgcc.CharacterEventSystem.RaiseEvent<FG.Common.Character.VfxEliminationEvent>(
                    FGEventFactory.GetVfxEliminationEvent(
                        Vector3.up,
                        other.transform.position,
                        _particleSystemPool));
            }
        }

        private IEnumerator ManageQueuedBotsElim()
        {
            while (true)
            {
                if (botsAwaitingElim.Count > 0)
                {
                    // Delay processing by 1 frame so everything has had time to catch up, then process our elimination queue.
                    yield return null;

                    // Limit how much we're processing per frame.
                    for (int i = 0; i < MaxBotsToElimPerFrame && botsAwaitingElim.Count > 0; i++)
                    {
                        var botNetObject = botsAwaitingElim.Dequeue();

                        // Bots are eliminated with the Slime reason and false for the boolean
                        // flag.
                        GameStateServerActioner.EliminateParticipant(botNetObject, false, EliminationReason.Slime);
                    }
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Determines if we should ignore the last known transform snapshot and override with our current transform
        /// </summary>
        private bool ShouldOverrideEliminationAuthority(TransformData lastTransformData, Transform transform, FallGuysCharacterController fgcc)
        {
            // Automated clients and combo servers always override, so outcomes do not depend on
            // snapshot checks there.
            if (GameStateView.Instance.IsAutomatedClient || GameStateView.Instance.IsComboServer)
            {
                // Skip checks on bots/GMS for consistency in results, and return the standard bot position for elimination
                return true;
            }

            // Override when the snapshot is nearby, or when nothing solid lies between the current
            // position and the snapshot.
            return IsCloseToLastSnapshot(lastTransformData, transform) || IsActuallyFalling(lastTransformData, transform, fgcc);
        }

        /// <summary>
        /// Verifies if our last snapshot is not too far away from where we are supposed to be.
        /// If we've desynced by too much we want the server to eliminate the character where they think they are.
        /// </summary>
        private bool IsCloseToLastSnapshot(TransformData lastTransformData, Transform transform)
        {
            float positionDistance = (lastTransformData.position - transform.position).sqrMagnitude;
            GDbg.DebugLog(MTString.Format("[PlayerEliminationVolume] Squared distance to last snapshot: {0} (max: {1})", positionDistance, _desyncSquaredDistance));

            // A strict comparison, so a distance exactly at the limit counts as desynced.
            return positionDistance < _desyncSquaredDistance;
        }

        /// <summary>
        /// Raycasts from our current transform to the last snapshot.
        /// If the raycast hits something we aren't actually falling and should use the last snapshot as our authority
        /// </summary>
        private bool IsActuallyFalling(TransformData lastTransformData, Transform currentTransform, FallGuysCharacterController fgcc)
        {
            if(fgcc == null)
            {
                // Shouldn't be possible
                return true;
            }

            // Anything on the ground layers between the two points means the character had ground
            // under it, so the snapshot is used.
            if (Physics.Linecast(currentTransform.position, lastTransformData.position, out RaycastHit hitInfo, fgcc.Data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore))
            {
                GDbg.DebugLog(MTString.Format("[PlayerEliminationVolume] IsActuallyFalling - Raycast hitInfo: {0}", hitInfo.collider.name));
                return false;
            }

            GDbg.DebugLog("[PlayerEliminationVolume] IsActuallyFalling - No raycast hit");
            return true;
        }

        public void SetCollisionVolumeYPosition(float y)
        {
            // Centres the volume vertically so its top sits at y. X and z follow this object, not
            // the volume.
            _collisionVolume.transform.position = new Vector3(transform.position.x, y - _collisionVolume.bounds.size.y * 0.5f, transform.position.z);
        }

        public void EnableCollisionVolume(bool enabled)
        {
            _collisionVolume.enabled = enabled;
        }
    }
}
