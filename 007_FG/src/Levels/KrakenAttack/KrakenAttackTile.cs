/*
 * Keeps a set of players whose colliders are inside the tile's area trigger, adding them on enter
 * and removing them on exit through ColliderEvents. When the obstacle interaction reports a kraken
 * tentacle slam, the server gathers the grounded players from that set. It hands them back through
 * the out parameter and asks every peer to play the slam particles. Player and ragdoll collisions
 * go to the virtual OnTouchedByPlayer, which does nothing here so subclasses can override it.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.AI;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.KrakenAttack
{
    /// <summary>
    /// A tile that tracks the players standing in its area and reports the grounded ones when a tentacle slams it.
    /// </summary>
    public class KrakenAttackTile : RMIBehaviour
    {
        #region SERIALIZED_PROPERTIES
        [SerializeField] private ObstacleInteraction _obstacleInteraction;
        [SerializeField] private ColliderEvents _tileAreaTriggerEvents;
        [SerializeField] private ParticleSystem _tentacleSlamVFXPS;
        #endregion

        #region PRIVATE_PROPERTIES
        private int _playSlamVfxRMI;
        /// <summary>
        /// One entry per controller; player and ragdoll colliders both resolve to their controller.
        /// </summary>
        private HashSet<FallGuysCharacterController> _playersInTileArea = new HashSet<FallGuysCharacterController>();
        /// <summary>
        /// Reused on every slam and returned by reference, so the next slam clears and refills the
        /// set a caller was given.
        /// </summary>
        private HashSet<FallGuysCharacterController> _affectedPlayers = new HashSet<FallGuysCharacterController>();
        #endregion

        #region PROPERTIES
        public ObstacleInteraction ObstacleInteraction => _obstacleInteraction;

        public HashSet<FallGuysCharacterController> PlayersInTileArea => _playersInTileArea;
        #endregion

        #region UNITY_CALLBACKS
        public void Start()
        {
            // Each subscription made here is removed in OnDestroy.
            _obstacleInteraction.OnKrakenTentacleSlam += OnTentacleSlam;
            _tileAreaTriggerEvents.OnTriggerEnterAction += OnTileAreaEnter;
            _tileAreaTriggerEvents.OnTriggerExitAction += OnTileAreaExit;

            if (_tentacleSlamVFXPS != null)
            {
                // Stopped at start so the slam effect shows only when PlaySlamVFXRMI plays it.
                _tentacleSlamVFXPS.Stop();
            }
        }

        public virtual void OnDestroy()
        {
            _obstacleInteraction.OnKrakenTentacleSlam -= OnTentacleSlam;
            _tileAreaTriggerEvents.OnTriggerEnterAction -= OnTileAreaEnter;
            _tileAreaTriggerEvents.OnTriggerExitAction -= OnTileAreaExit;
        }

        public void OnCollisionEnter(Collision collision)
        {
            // Only player or ragdoll colliders reach OnTouchedByPlayer; all other collisions are
            // ignored.
            if (GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc))
            {
                OnTouchedByPlayer(fgcc, collision);
            }
        }
        #endregion

        #region PUBLIC_METHODS
        protected override void RegisterRemoteMethods()
        {
            _playSlamVfxRMI = RegisterRemoteMethod(nameof(PlaySlamVFXRMI), typeof(Action));
        }

        public void OnTileAreaEnter(Collider collider)
        {
            if (GameState.IsPlayerOrRagdollCollider(collider, out FallGuysCharacterController fgcc))
            {
                _playersInTileArea.Add(fgcc);
            }
        }

        public void OnTileAreaExit(Collider collider)
        {
            if (GameState.IsPlayerOrRagdollCollider(collider, out FallGuysCharacterController fgcc))
            {
                _playersInTileArea.Remove(fgcc);
            }
        }
        #endregion

        #region PRIVATE_METHODS
        protected virtual void OnTouchedByPlayer(FallGuysCharacterController fgcc, Collision collision)
        {
        }

        private void OnTentacleSlam(KrakenTentacleController tentacle, out HashSet<FallGuysCharacterController> affectedPlayers)
        {
            // Slams are meant to be handled on the server, and the assert reports a call made on a
            // client.
            GDbg.assert(GameState.IsGameServer, "This code is running on a client but it was supposed to run on the server only.", this);

            _affectedPlayers.Clear();
            foreach (FallGuysCharacterController fgcc in _playersInTileArea)
            {
                // Only players touching the ground when the slam happens are affected; airborne
                // players in the area are skipped.
                if (fgcc.IsTouchingGround)
                {
                    _affectedPlayers.Add(fgcc);
                }
            }

            affectedPlayers = _affectedPlayers;
            InvokeMethodEverywhere(_playSlamVfxRMI, Array.Empty<object>());
        }

        private void PlaySlamVFXRMI()
        {
            // Particles play only where a game client exists and an effect is assigned, and
            // Play(true) includes child systems.
            if (GameState.HasGameClient && _tentacleSlamVFXPS != null)
            {
                _tentacleSlamVFXPS.Play(true);
            }
        }
        #endregion
    }
}
