/*
 * A stepping tile that starts fake and becomes real through MakePlatformReal, with touches
 * reported by the _platformTrigger events. A fake tile touched on the server is sent out through
 * TipToe_PlatformController, and the receivers hide it with a sound and particles and push the
 * locally controlled character toward its centre. A client also hides the tile and pushes its own
 * character at once. For a real tile the server counts occupants and broadcasts light-on for the
 * first and light-off when the count returns to zero, which receivers show by tinting the emission
 * colour.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using DG.Tweening;
using Events;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using Util;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Levels.TipToe
{
    public class TipToe_Platform : FGBehaviour
    {
        /// <summary>
        /// The name form used by the fade coroutines; it must name the same shader property as the
        /// cached id below, which the other emission writes use.
        /// </summary>
        private const string EmissionColorPropertyName = "_EmissionColor";

        private static readonly int EmissionColor = Shader.PropertyToID("_EmissionColor");

        /// <summary>
        /// The emission colour of a lit real tile; its alpha is 0.
        /// </summary>
        [SerializeField]
        private Color _litColor = new Color(0.7f, 0.8f, 0.7f, 0f);
        [SerializeField]
        private float _fadeTimeOnRoundStart = 7.0f;
        [SerializeField]
        private float _timeBeforeFadeWhenStoodOff = 3.0f;
        [SerializeField]
        private float _fadeTimeWhenStoodOff = 3.0f;
        [SerializeField]
        private ParticleSystemPool _tipToeVFXPool;

        [Header("Shake")]
        [SerializeField]
        private float _shakeDuration = 0.5f;
        [SerializeField]
        private float _shakeStrength = 1f;
        [SerializeField]
        private Vector3 _shakeDirection = Vector3.forward;
        [SerializeField]
        private int _shakeVibrato = 20;
        [SerializeField]
        private int _shakeRandomness = 90;

        private MaterialPropertyBlock _propertyBlock;
        /// <summary>
        /// Set once a fake tile has been hidden, so repeated stepped-on calls from local prediction
        /// and the network do nothing more.
        /// </summary>
        private bool _hasTriggered;
        public bool IsFakePlatform => _isFakePlatform;
        public bool IsTriggered => _hasTriggered;
        public bool IsShaking { get; private set; }
        public bool IsRevealed { get; private set; }

        /// <summary>
        /// Counted only on the server: it goes up on each trigger enter and down on each exit of a
        /// real tile.
        /// </summary>
        private int _playersStoodOn;
        private Events.EventSystem.Handle _debugLightPathHandler;
        private bool _debugPathModeEnabled;
        private bool _isFakePlatform = true;
        [SerializeField]
        private float _nudgeMagnitude;
        private MeshRenderer _meshRenderer;
        [SerializeField]
        [Header("Collision")]
        private Collider _collider;
        [SerializeField]
        private ColliderEvents _platformTrigger;
        [SerializeField]
        private float _explosionRealTileVisualDelay = 1f;
        
        private TipToe_PlatformController _tipToePlatformController;
        private int _platformIndex;
        /// <summary>
        /// Limits the push to one per tile, whichever of the local and network paths reaches it
        /// first.
        /// </summary>
        private bool _appliedNudge = false;

        /// <summary>
        /// The index must match this platform's position in the controller's list, since network
        /// calls find the tile by that index.
        /// </summary>
        public void SetData(TipToe_PlatformController controller, int platformIndex)
        {
            _tipToePlatformController = controller;
            _platformIndex = platformIndex;
        }

        /// <summary>
        /// The collider and renderer fall back to components on the same GameObject.
        /// _platformTrigger must be assigned because RegisterEvents subscribes to it.
        /// </summary>
        private void Awake()
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }
            
            _propertyBlock = new MaterialPropertyBlock();
            if (_meshRenderer == null)
            {
                _meshRenderer = GetComponent<MeshRenderer>();
            }

            RegisterEvents();
        }

        private void OnDestroy()
        {
            DeregisterEvents();
        }

        /// <summary>
        /// Treats an explosion as a touch with no player. A fake tile on the server takes the
        /// network path without a collider, so no push is sent. A real tile counts as entered and
        /// is released again after a delay.
        /// </summary>
        public void HandleExplosionDetection()
        {
            if (_isFakePlatform)
            {
                if (GameState.IsGameServer)
                {
                    RaiseFakePlatformEnterNetworkAction();
                }
                else
                {
                    OnFakePlatformSteppedOn();
                }
            }
            else
            {
                HandleRealPlatformTriggerEntered(fromExplosionDetection: true);
            }
        }

        /// <summary>
        /// Pairs the enter recorded for an explosion with an exit after
        /// _explosionRealTileVisualDelay seconds (1 by default), so the tile's light turns off
        /// again.
        /// </summary>
        private IEnumerator DelayedRealPlatformTriggerExit()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_explosionRealTileVisualDelay);
            HandleRealPlatformTriggerExited();
        }

        private void OnPlatformTriggerEnter(Collider other)
        {
            if(_isFakePlatform)
            {
                HandleFakePlatformTriggerEntered(other);
            }
            else
            {
                HandleRealPlatformTriggerEntered();
            }
        }
        
        /// <summary>
        /// Exits matter only for real tiles, because a fake tile is deactivated once stepped on.
        /// </summary>
        private void OnPlatformTriggerExit(Collider other)
        {
            if(!_isFakePlatform)
            {
                HandleRealPlatformTriggerExited();
            }
        }

        /// <summary>
        /// This function should only ever be called on the server.  The collider is passed when a player entered the
        /// platform trigger, and is null when raised by explosion detection.
        /// </summary>
        /// <param name="triggeringCollider"></param>
        private void RaiseFakePlatformEnterNetworkAction(Collider triggeringCollider = null)
        {
            GDbg.assert(GameState.IsGameServer);
            // Outside a server this returns after the assert, so nothing is broadcast.
            if (!GameState.IsGameServer) return;
            
            // if we're on a dedicated server and a force-receptive player entered the platform, send a nudge for that player
            if (!GameState.IsComboServer && 
                triggeringCollider != null && 
                GameState.IsForceReceptivePlayerCollider(triggeringCollider, out var fgcc))
            {
                // calculate nudge
                var platformPosition = transform.position;
                // Collider.ClosestPoint gives the point on the player's collider nearest the tile
                // centre. The vector from that point to the centre serves as both the contact
                // normal and the push direction.
                var playerContactPoint = triggeringCollider.ClosestPoint(platformPosition);
                var contactNormal = platformPosition - playerContactPoint;
                // The player's net id and the contact vectors are sent as separate values, so
                // receivers can rebuild them and push only their own player.
                _tipToePlatformController?.ServerTriggerFakePlatformSteppedOnWithNudge(_platformIndex,
                    fgcc.NetObject.NetID.ToString(), 
                    contactNormal.x, 
                    contactNormal.y, 
                    contactNormal.z, 
                    playerContactPoint.x, 
                    playerContactPoint.y, 
                    playerContactPoint.z);
            }
            else
            {
                // Sent on a combo server, for explosions, and for colliders that are not
                // force-receptive players. On a combo server the local push happens in
                // HandleFakePlatformTriggeredOnServer.
                _tipToePlatformController?.ServerTriggerFakePlatformSteppedOn(_platformIndex);
            }
        }
        
        public void RaiseShakeNetworkAction()
        {
            GDbg.assert(GameState.IsGameServer);
            if (!GameState.IsGameServer) return;
            
            _tipToePlatformController?.ServerTriggerPlatformShake(_platformIndex);
        }

        /// <summary>
        /// The tile is hidden first on every receiver, but only the receiver whose character for
        /// this net id is the local player applies the push.
        /// </summary>
        public void OnFakePlatformSteppedOnWithPlayerNudge(string stringNetID, float contactNormalX, float contactNormalY,
            float contactNormalZ, float contactPointX, float contactPointY, float contactPointZ)
        {
            OnFakePlatformSteppedOn();
            if (!_appliedNudge)
            {
                _appliedNudge = true;
                // The id arrives as the string the server built with NetID.ToString() and is
                // parsed back to a uint to look up the net object.
                var uintNetId = uint.Parse(stringNetID);
                MIVAREXNetID networkPlayerNetId = new MIVAREXNetID(uintNetId);
                MIVAREXNetObject networkPlayerComponent = GameState.GetNetObjectByID(networkPlayerNetId);
                FallGuysCharacterController fgcc = networkPlayerComponent.FGCharacterController;
                if (fgcc.IsLocalPlayer)
                {
                    var contactNormal = new Vector3(contactNormalX, contactNormalY, contactNormalZ);
                    var contactPoint = new Vector3(contactPointX, contactPointY, contactPointZ);
                    ApplyNudgeToFGCC(contactPoint, contactNormal, fgcc);
                }
            }
        }

        /// <summary>
        /// Every subscription made here is undone in DeregisterEvents when the object is destroyed.
        /// </summary>
        private void RegisterEvents()
        {
            _debugLightPathHandler =
                Events.Broadcaster.Instance.Register<DebugTipToePathEvent>(HandleDebugAlwaysEnableTipToePathEvent);
            _platformTrigger.OnTriggerEnterAction += OnPlatformTriggerEnter;
            _platformTrigger.OnTriggerExitAction += OnPlatformTriggerExit;
        }

        private void DeregisterEvents()
        {
            Events.Broadcaster.Instance.Deregister(_debugLightPathHandler);
            _platformTrigger.OnTriggerEnterAction -= OnPlatformTriggerEnter;
            _platformTrigger.OnTriggerExitAction -= OnPlatformTriggerExit;
        }
        
        /// <summary>
        /// Fake tiles ignore the debug path. Turning it off goes back to black only when
        /// _playersStoodOn is 0, so a tile still counted as occupied stays lit.
        /// </summary>
        private void HandleDebugAlwaysEnableTipToePathEvent(DebugTipToePathEvent evt)
        {
            if (_isFakePlatform)
                return;
            
            _meshRenderer.GetPropertyBlock(_propertyBlock);
            _debugPathModeEnabled = evt.ShouldShowPath;
            if (_debugPathModeEnabled)
            {
                _propertyBlock.SetColor(EmissionColor, _litColor);
            }
            else if (_playersStoodOn == 0)
            {
                _propertyBlock.SetColor(EmissionColor, Color.black);
            }
            _meshRenderer.SetPropertyBlock(_propertyBlock);
        }
        
        /// <summary>
        /// Makes the platform real instead of fake
        /// </summary>
        public void MakePlatformReal(bool lightUpPath)
        {
            // After this, trigger enters and exits drive the light-on and light-off path instead
            // of the fake-tile path.
            _isFakePlatform = false;

            if(_collider != null)
            {
                // Clears the collider's shared physic material so the real tile uses the default
                // one.
                _collider.sharedMaterial = null;
            }

            if(lightUpPath)
            {
                // The tile flashes to the lit colour for the pre-round reveal and fades out once
                // play begins.
                StartCoroutine(RoundStartFlash());
            }
        }

        private void HandleFakePlatformTriggerEntered(Collider triggeringCollider)
        {
            if (GameState.IsGameServer)
            {
                HandleFakePlatformTriggeredOnServer(triggeringCollider);
            }
            else
            {
                HandleFakePlatformTriggeredOnClient(triggeringCollider);
            }
        }

        private void HandleFakePlatformTriggeredOnServer(Collider triggeringCollider)
        {
            RaiseFakePlatformEnterNetworkAction(triggeringCollider);
            // On a combo server the local character is pushed here directly, because the nudge
            // broadcast is skipped in that mode.
            if (GameState.IsComboServer && triggeringCollider.gameObject.TryGetComponent<FallGuysCharacterController>(out var fgcc) && fgcc.IsControlledLocally)
            {
                NudgeCharacterIntoVoidAndDisableJumpBuffer(triggeringCollider, fgcc);
            }
        }

        /// <summary>
        /// A client reacts only to its own locally controlled character, hiding the tile and
        /// pushing at once instead of waiting for the server's call.
        /// </summary>
        private void HandleFakePlatformTriggeredOnClient(Collider triggeringCollider)
        {
            if (triggeringCollider.gameObject.TryGetComponent<FallGuysCharacterController>(out var fgcc) && fgcc.IsControlledLocally)
            {
                OnFakePlatformSteppedOn();
                NudgeCharacterIntoVoidAndDisableJumpBuffer(triggeringCollider, fgcc);
            }
        }

        private void NudgeCharacterIntoVoidAndDisableJumpBuffer(Collider triggeringCollider, FallGuysCharacterController fgcc)
        {
            if (!_appliedNudge)
            {
                _appliedNudge = true;
                var platformPosition = transform.position;
                var playerContactPoint = triggeringCollider.ClosestPoint(platformPosition);
                var contactNormal = platformPosition - playerContactPoint;
                ApplyNudgeToFGCC(playerContactPoint, contactNormal, fgcc);

            } 
        }

        /// <summary>
        /// The push runs from the contact point toward the tile centre and is scaled by
        /// _nudgeMagnitude as an impulse. Coyote time is blocked so the character cannot still jump
        /// off the vanished tile.
        /// </summary>
        private void ApplyNudgeToFGCC(Vector3 contactPoint, Vector3 contactNormal, FallGuysCharacterController fgcc)
        {
            var normalizedDirectionVector = (CachedTransform.position - contactPoint).normalized;
            var nudgeVector = normalizedDirectionVector * _nudgeMagnitude;
                
            fgcc.ApplyExternalForce(contactNormal, nudgeVector, contactPoint, CachedGameObject, true, ForceMode.Impulse, false);
            fgcc.TemporarilyBlockCoyoteTime();
        }
        
        /// <summary>
        /// Only the server counts occupants. Light-on is broadcast when the count goes from 0 to 1
        /// and debug path mode is off, and a second occupant sends nothing.
        /// </summary>
        private void HandleRealPlatformTriggerEntered(bool fromExplosionDetection = false)
        {
            if (GameState.IsGameServer)
            {
                // Need to bump the player count here to make sure the timings are right (increase on entered, decrease on exit)
                bool shouldTriggerNetworkAction = ++_playersStoodOn == 1 && !_debugPathModeEnabled;
                
                if (shouldTriggerNetworkAction)
                {
                    _tipToePlatformController.ServerTriggerRealPlatformLightOn(_platformIndex);
                }
                
                // An explosion has no matching trigger exit, so one is scheduled to keep the count
                // balanced.
                if (fromExplosionDetection)
                {
                    StartCoroutine(DelayedRealPlatformTriggerExit());
                }
            }
        }

        private void HandleRealPlatformTriggerExited()
        {
            if (GameState.IsGameServer)
            {
                // For example, with two occupants the first exit leaves 1 and sends nothing, and
                // the second leaves 0 and broadcasts light-off.
                bool shouldTriggerNetworkAction = --_playersStoodOn == 0 && !_debugPathModeEnabled;
                
                if(shouldTriggerNetworkAction)
                {
                    _tipToePlatformController.ServerTriggerRealPlatformLightOff(_platformIndex);
                }
            }
        }

        public void OnRealPlatformLightOn()
        {
            // Stops every coroutine running on this component, such as a pending fade to black, so
            // the lit colour is not overwritten a moment later.
            StopAllCoroutines();
            _meshRenderer.GetPropertyBlock(_propertyBlock);
            _propertyBlock.SetColor(EmissionColor, _litColor);
            _meshRenderer.SetPropertyBlock(_propertyBlock);
            IsRevealed = true;
        }

        /// <summary>
        /// The tile stays lit for _timeBeforeFadeWhenStoodOff seconds and then fades over
        /// _fadeTimeWhenStoodOff seconds. With the defaults of 3 and 3, IsRevealed stays true for
        /// about 6 seconds after the last player leaves.
        /// </summary>
        public void OnRealPlatformLightOff()
        {
            StartCoroutine(FadeColourOverTimeAfterDelay(EmissionColorPropertyName,
                Color.black,
                _fadeTimeWhenStoodOff,
                _timeBeforeFadeWhenStoodOff,
                () => IsRevealed = false));
        }

        public void OnFakePlatformSteppedOn()
        {
            // Deactivating the GameObject removes both the collider and the visuals for everyone
            // who receives this call.
            if (!_hasTriggered)
            {
                Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(_tipToeVFXPool, transform.position, Quaternion.identity, LodLevel.Off);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.FloorTileFake, CachedTransform.position);
                CachedGameObject.SetActive(false);
                _hasTriggered = true;
            }
        }

        public void OnFakePlatformShake()
        {
            DOShake(_shakeDuration, _shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
        }

        /// <summary>
        /// A shake that arrives while one is running is dropped. The onComplete handler clears
        /// IsShaking so the row controller can pick this tile again.
        /// </summary>
        private void DOShake(float duration, Vector3 strength, int vibrato, float randomness)
        {
            if (IsShaking) return;

            IsShaking = true;
            
            // The strength vector is _shakeDirection scaled by _shakeStrength, so by default the
            // tile moves only along its forward axis.
            CachedTransform.DOShakePosition(duration, strength, vibrato, randomness, false, false)
                .onComplete += () =>
                {
                    IsShaking = false;
                };
        }

        /// <summary>
        /// Fades up to the lit colour over one second, waits for play to begin, then fades to black
        /// over _fadeTimeOnRoundStart seconds (7 by default).
        /// </summary>
        private IEnumerator RoundStartFlash()
        {
            StartCoroutine(FadeColourOverTime(EmissionColorPropertyName, _litColor, 1.0f));
            while (!GameState.IsGamePlaying)
            {
                yield return null;
            }
            StartCoroutine(FadeColourOverTime(EmissionColorPropertyName, Color.black, _fadeTimeOnRoundStart));
        }

        private IEnumerator FadeColourOverTimeAfterDelay(string colorPropertyName, Color targetColor, float duration,
            float delay, System.Action OnComplete = null)
        {
            yield return CoroutineUtils.WaitForSeconds.Get(delay);
            StartCoroutine(FadeColourOverTime(colorPropertyName, targetColor, duration, OnComplete));
        }

        /// <summary>
        /// Starts from the colour currently in the property block, so an interrupted fade continues
        /// from where it stopped.
        /// </summary>
        private IEnumerator FadeColourOverTime(string colorPropertyName, Color targetColor, float duration, System.Action OnComplete = null)
        {
            _meshRenderer.GetPropertyBlock(_propertyBlock);
            // Real time is used, so the fade does not depend on Time.timeScale.
            var startTime = Time.realtimeSinceStartup;
            float normalisedTime = 0.0f;
            Color startColor = _propertyBlock.GetColor(colorPropertyName);
            while(normalisedTime < 1.0f)
            {
                // For example, with a duration of 3, after 1.5 seconds t is 0.5 and the colour is
                // halfway. The last pass can go above 1, and Color.Lerp clamps that to the target.
                normalisedTime = (Time.realtimeSinceStartup - startTime) / duration;
                _propertyBlock.SetColor(colorPropertyName, Color.Lerp(startColor, targetColor, normalisedTime));
                _meshRenderer.SetPropertyBlock(_propertyBlock);
                yield return null;
            }
            // The callback runs only after the target colour has been written; StopAllCoroutines
            // skips it.
            OnComplete?.Invoke();
        }

        /// <summary>
        /// Broadcast to show or hide the whole real path for debugging; each real tile handles it
        /// in HandleDebugAlwaysEnableTipToePathEvent.
        /// </summary>
        public class DebugTipToePathEvent : Events.IEvent
        {
            public bool ShouldShowPath { get; private set; }

            public DebugTipToePathEvent(bool shouldShowPath)
            {
                ShouldShowPath = shouldShowPath;
            }
        }
    }
}
