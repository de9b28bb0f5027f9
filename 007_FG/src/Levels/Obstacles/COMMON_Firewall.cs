/*
 * A wall obstacle that can be switched on and off, by button presses through IButtonActivatable or
 * by direct calls, and that shows its state by tinting its mesh. Awake reads the active tint from
 * the material and Start applies _startActive. SetActivation is the single path that changes
 * _isActive and the tint. A registered remote method lets a knockback be applied to a player on
 * the machine that controls that player.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(COMMON_ObstacleKnockback))]
    public class COMMON_Firewall : RMIBehaviour, IButtonActivatable
    {
        [Header("Settings")]
        [SerializeField]
        private bool _startActive = true;
        /// <summary>
        /// Because this starts as true, a true _startActive makes SetActivation return early in
        /// Start, and the material keeps its own colour; false switches it to the config's inactive
        /// colour.
        /// </summary>
        private bool _isActive = true;

        [Header("Shared Config")]
        [SerializeField]
        private FirewallConfig _sharedFirewallConfig;

        [SerializeField, Header("Components")]
        private COMMON_ObstacleKnockback _obstacleKnockback;

        [SerializeField]
        private OnTriggerStayEvent _onTriggerStayEvent;

        [SerializeField]
        private MeshRenderer _meshRendererVisuals;

        private LivesSystemManager _livesSystemManager;
        private readonly Dictionary<GameObject, float> _knockbackCooldownEndTime = new Dictionary<GameObject, float>();

        private Color _activeColor;

        private MaterialPropertyBlock _materialPropertyBlock;

        /// <summary>
        /// Holds the id returned by RegisterRemoteMethod for the player-triggered call.
        /// </summary>
        private int _playerTriggeredRMI;

        private static readonly int _materialTintColorID = Shader.PropertyToID("_TintColor");

        public bool IsActivated => _isActive;
        public bool AlwaysPulseCableOnButtonPress => false;

        private void Reset()
        {
            _obstacleKnockback = GetComponent<COMMON_ObstacleKnockback>();
        }

        protected override void Awake()
        {
            base.Awake();
            GDbg.assert(_sharedFirewallConfig != null, $"[{nameof(COMMON_Firewall)}] Variable {nameof(_sharedFirewallConfig)} on object {name} is missing a reference. Please assign!", gameObject);            
            GDbg.assert(_meshRendererVisuals != null, $"[{nameof(COMMON_Firewall)}]: Variable {nameof(_meshRendererVisuals)} on object {name} is missing a reference. Please assign!", gameObject);

            _materialPropertyBlock = new MaterialPropertyBlock();
            // Reading .material gives this renderer its own material instance in Unity, and its
            // tint at this point becomes the active colour.
            _activeColor = _meshRendererVisuals.material.GetColor(_materialTintColorID);
        }

        protected override void RegisterRemoteMethods()
        {
            // The registered name and Action<uint> signature must match RMI_PlayerTriggered, which
            // receives a net id.
            _playerTriggeredRMI = RegisterRemoteMethod("RMI_PlayerTriggered", typeof(Action<uint>));            
        }

        private void Start()
        {
            _livesSystemManager = LivesSystemManager.ActiveInstance;
            SetActivation(_startActive);       
        }

        private void RMI_PlayerTriggered(uint netId)
        {
            // Unknown ids, destroyed objects and objects without a character controller are
            // ignored.
            if (GameState.GetNetObjectManager.TryGetNetObject(new MIVAREXNetID(netId), out var netObject) && netObject && netObject.FGCharacterController)
            {
                FallGuysCharacterController player = netObject.FGCharacterController;

                // Only the machine controlling this player applies the knockback, so any other
                // receiver of the call does nothing.
                if (player.IsControlledLocally)
                {
                    _obstacleKnockback.ApplyKnockback(player);
                }
            }
        }

        public void ActivateFirewall()
        {
            SetActivation(true);
        }

        public void DeactivateFirewall()
        {
            SetActivation(false);
        }

        public void ToggleFirewall()
        {
            SetActivation(!_isActive);
        }

        public void OnButtonPressed(float simulationTime)
        {
            // Each press flips the current state, so two presses return the wall to where it
            // started.
            ToggleFirewall();
        }

        private void SetActivation(bool isActive)
        {
            // A call for the current state returns early, so repeated activations neither reapply
            // the tint nor change anything.
            if (_isActive == isActive)
            {
                return;
            }
            
            _isActive = isActive;

            // Standalone servers skip the tint, and so do missing references, but the state above
            // has already changed.
            if (!GameState.IsStandaloneServer && _meshRendererVisuals != null && _sharedFirewallConfig != null)
            {
                _materialPropertyBlock.SetColor(_materialTintColorID, _isActive ? _activeColor : _sharedFirewallConfig.InactiveColor);
                _meshRendererVisuals.SetPropertyBlock(_materialPropertyBlock);
            }
        }
    }
}
