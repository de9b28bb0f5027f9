/*
 * Plays character impact sounds for collisions reported by a set of collision callback components,
 * using the state of the VacuumStartAudio from the parent VacuumStart. Only player or ragdoll
 * colliders outside the AudioMixing per-character cooldown are handled: inside the vacuum the
 * impact plays with no surface type, outside it plays as Bone only when the collider is below a
 * height 2 units above this object, and either way the cooldown restarts. The component removes
 * itself when there is no game client or no parent VacuumStart.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Audio
{
    public class VacuumCollisionAudio : FGBehaviour
    {
        [SerializeField]
        OnCollisionEnterEventCallback[] _colliderEvents = null;
        VacuumStartAudio _vacuumStartAudio;
        const float WidthOffset = 2f;
        float _topSurfaceY;

        void Awake()
        {
            if(GameState.HasGameClient == false)
            {
                Destroy(this);
                return;
            }
        }

        void Start()
        {
            // With this object at y 10 the limit is 12; a colliding body whose position is below
            // 12 counts as hitting the tube.
            _topSurfaceY = CachedTransform.position.y + WidthOffset;
            RegisterToCollisionEvents();
            TryFetchConnectedVacuumStartAudio();
        }

        void TryFetchConnectedVacuumStartAudio()
        {
            VacuumStart vacuumStart = GetComponentInParent<VacuumStart>();

            if(vacuumStart != null)
            {
                _vacuumStartAudio = vacuumStart.VacuumStartAudio;
            }
            else
            {
                GDbg.DebugLogWarning("[VacuumCollisionAudio] No Vacuum Start Audio found to drive collision based audio logic");
                // Registration in Start has already happened by now; OnDestroy unregisters the
                // callbacks, so no handlers stay attached.
                Destroy(this);
                return;
            }
        }

        void OnDestroy()
        {
            UnregisterCollisionEvents();
        }

        void RegisterToCollisionEvents()
        {
            for(int i = 0; i < _colliderEvents.Length; i++)
            {
                if(_colliderEvents[i] != null)
                {
                    _colliderEvents[i].OnCollisionEnterAction += CollisionEntered;
                }
            }
        }

        void UnregisterCollisionEvents()
        {
            for(int i = 0; i < _colliderEvents.Length; i++)
            {
                if(_colliderEvents[i] != null)
                {
                    _colliderEvents[i].OnCollisionEnterAction -= CollisionEntered;
                }
            }
        }

        void CollisionEntered(Collision collision)
        {
            // The out character is read only when the first check succeeded, since && skips the
            // cooldown check otherwise.
            if(GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController character) &&
               AudioMixing.Instance.VacuumTubesIsCharacterInCooldown(character) == false)
            {
                Vector3 contactPoint = collision.GetContact(0).point;
                bool impactResult = false;
                float impactStrength = character.RagdollController.CalculateImpactStrength(collision, 
                                                                                           collision.gameObject, 
                                                                                           character.RigidBody.mass, 
                                                                                           out impactResult);
                if(_vacuumStartAudio.IsPlayerInVacuum == true)
                {
                    character.FXController.PlayImpactAudio(contactPoint, AudioConsts.AudioMaterialType.None, impactStrength);
                }
                else if(collision.transform.position.y < _topSurfaceY)
                {
                    character.FXController.PlayImpactAudio(contactPoint, AudioConsts.AudioMaterialType.Bone, impactStrength);
                }

                // The cooldown restarts even when neither branch played a sound, such as a hit
                // above the top surface while outside the vacuum.
                AudioMixing.Instance.VacuumTubesHit(character);
            }
        }
    }
}
