/*
 * Tracks which player characters are inside a sphere trigger, optionally only those of one team,
 * and raises onEnter and onExit with their GameObjects. Unity trigger callbacks, a one-off overlap
 * query and the net object manager's despawn notice all feed the same set, and HasCharacters is
 * recomputed from that set's count after every change. When RemoteInteractionSteeringEnabled is
 * off, entering or leaving also toggles ConsiderLocalPlayerInteraction on the other player, but
 * only when the owning Character is controlled locally.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Levels;
using UnityEngine;

namespace FG.Common.Character
{
    public class CharacterTriggerTracker : FGBehaviour
    {
        public UnityGameObjectEvent onEnter;
        public UnityGameObjectEvent onExit;
        [SerializeField]
        private SphereCollider _collider;
        /// <summary>
        /// A value of -1 turns the team filter off; any other value admits only characters whose
        /// TeamID equals it.
        /// </summary>
        [SerializeField]
        private int _requiredTeamID = -1;
        public FallGuysCharacterController Character;

        /// <summary>
        /// Set semantics store a character only once, but onEnter still fires on a repeat entry
        /// because the result of Add is not checked.
        /// </summary>
        private HashSet<FallGuysCharacterController> _characters = new HashSet<FallGuysCharacterController>();
        [NonSerialized]
        public bool HasCharacters = false;
        /// <summary>
        /// Hands out the set's struct enumerator directly; by HashSet rules, a trigger event that
        /// adds or removes a member while a caller enumerates invalidates that enumerator.
        /// </summary>
        public HashSet<FallGuysCharacterController>.Enumerator Characters => _characters.GetEnumerator();

        private void Awake()
        {
            // Subscribed here and removed in OnDestroy, so a despawned player leaves the set even
            // though no OnTriggerExit arrives for it.
            GameState.GetNetObjectManager.OnUnspawnNetObject += OnObjectDespawned;
        }

        private void OnObjectDespawned(MIVAREXNetObject netObject)
        {
            if (netObject.spawnObjectType() == EnumSpawnObjectType.PLAYER &&
                _characters.Contains(netObject.FGCharacterController) && netObject.FGCharacterController != null)
            {
                // Applies the same team filter as entering and leaving before raising onExit; the
                // local interaction flag is not changed on this path.
                if (_requiredTeamID == -1 || netObject.FGCharacterController.TeamID == _requiredTeamID)
                {
                    _characters.Remove(netObject.FGCharacterController);
                    HasCharacters = _characters.Count > 0;
                    onExit?.Invoke(netObject.FGCharacterController.gameObject);
                }
            }
        }

        /// <summary>
        /// Picks up players already overlapping before any OnTriggerEnter could fire. The sphere is
        /// centred on Character's position with the trigger collider's radius, is tested against
        /// playerTriggerMask, and ignores trigger colliders; unlike OnTriggerEnter it does not
        /// check IsGamePlaying.
        /// </summary>
        public void RunFirstEverCheckForLocalPlayer()
        {
            int numOfColliders = Physics.OverlapSphereNonAlloc(Character.CachedTransform.position, _collider.radius, _reusedColliders, Character.Data.playerTriggerMask, QueryTriggerInteraction.Ignore);
            if (numOfColliders > 0)
            {
                for (int i = 0; i < numOfColliders; i++)
                {
                    CheckColliderAndAddToTheList(_reusedColliders[i]);
                    // Nulling each used slot stops the shared static buffer from holding collider
                    // references between queries.
                    _reusedColliders[i] = null;
                }
            }
        }

        private void CheckColliderAndAddToTheList(Collider other)
        {
            FallGuysCharacterController character;
            if (GameState.IsPlayerCollider(other, out character))
            {
                if (_requiredTeamID == -1 || character.TeamID == _requiredTeamID)
                {
                    _characters.Add(character);
                    HasCharacters = true;
                    onEnter?.Invoke(other.gameObject);
                }

                // Runs for any player collider, including one the team filter above rejected.
                if (!CMSGlobalSettings.RemoteInteractionSteeringEnabled)
                {
                    CheckForLocalPlayerInteraction(character, true);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (GameState.IsGamePlaying)
            {
                CheckColliderAndAddToTheList(other);
            }
        }

        private void CheckForLocalPlayerInteraction(FallGuysCharacterController otherCharacter, bool enable)
        {
            if (Character != null && Character.IsControlledLocally &&
                otherCharacter.NetObject != null)
            {
                otherCharacter.NetObject.ConsiderLocalPlayerInteraction = enable;
            }
        }
        
        private void OnTriggerExit(Collider other)
        {
            FallGuysCharacterController character;
            if (GameState.IsGamePlaying && GameState.IsPlayerCollider(other, out character))
            {
                if (_requiredTeamID == -1 || character.TeamID == _requiredTeamID)
                {
                    _characters.Remove(character);
                    HasCharacters = _characters.Count > 0;
                    onExit?.Invoke(other.gameObject);
                }

                if (!CMSGlobalSettings.RemoteInteractionSteeringEnabled)
                {
                    CheckForLocalPlayerInteraction(character, false);
                }
            }
        }

        private void OnDestroy()
        {
            // Covers teardown, when the game state or its manager may already be gone and there is
            // nothing to unsubscribe from.
            if (GameState == null || GameState.GetNetObjectManager == null)
            {
                return;
            }
            GameState.GetNetObjectManager.OnUnspawnNetObject -= OnObjectDespawned;
        }
        
        /// <summary>
        /// One buffer is shared by every tracker; a single query reports at most 40 colliders, and
        /// any further overlaps are left out.
        /// </summary>
        private static Collider[] _reusedColliders = new Collider[40];
    }
}
