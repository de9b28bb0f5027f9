/*
 * Drives how a character looks during the seeker/hider invisibility round. Once the costume has
 * loaded, it moves the body and costume renderers onto hider shaders. After that, each frame it
 * works out rim, scale, frequency, transparency and lerp values and pushes them through one shared
 * MaterialPropertyBlock. Update computes the values from movement state, speed and distance to the
 * nearest seeker (in powerup mode, the nearest tracked character), and LateUpdate applies them; a
 * carried object gets its own shader and the same alpha. The local client also totals time spent
 * with alpha at zero and broadcasts it in chunks of about a second, while saved shaders and rim
 * colours let OnDisable restore the renderers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cakeslice;
using FG.Common;
using FG.Common.Character;
using FMODUnity;
using Levels.Invisibeans;
using Rennelor.Tools.Utils;
using SRF;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

namespace Levels.Invisibeans
{
    /// <summary>
    /// Event raised on the local client with the seconds spent at zero alpha since the last event;
    /// each value is at least the one-second threshold.
    /// </summary>
    public struct LocalPlayerInvisibleTotalEvent : Events.IEvent
    {
        public float seconds;

        public LocalPlayerInvisibleTotalEvent(float time)
        {
            this.seconds = time;
        }
    }

    public class InvisibeansCharacterVisualsController : FGBehaviour
    {
        private static readonly HashedShaderString _rimPowerString = new HashedShaderString("_RimPower");
        private static readonly HashedShaderString _scaleString = new HashedShaderString("_Scale");
        private static readonly HashedShaderString _frequencyString = new HashedShaderString("_Frequency");
        private static readonly HashedShaderString _transparencyString = new HashedShaderString("_Transparency");
        private static readonly HashedShaderString _lerpWeightString = new HashedShaderString("_LerpWeight");
        private static readonly HashedShaderString _rimColorString = new HashedShaderString("_RimColor");
        private static readonly HashedShaderString _colorString = new HashedShaderString("_Color");
        private static readonly HashedShaderString _noiseTextureString = new HashedShaderString("_NoiseTexture");
        /// <summary>
        /// True when the local player is a seeker; hiders are then drawn without shadows instead of
        /// getting an Outline component.
        /// </summary>
        private bool _localPlayerIsSeeker = false;
        /// <summary>
        /// Seekers to measure distance against; the list object comes from the caller, so removals
        /// in OnObjectDespawned change the caller's list too.
        /// </summary>
        private List<FallGuysCharacterController> _seekers;
        /// <summary>
        /// Set only once SetFixedVisuals has swapped the shaders; Update and LateUpdate do nothing
        /// until then.
        /// </summary>
        private bool _ready;
        private FallGuysCharacterController _character;
        private FallguyCustomisationHandler _customisationHandler;
        private MotorFunctionEmote _emoteMotorFunction;
        private MotorFunctionDive _diveMotorFunction;
        private MotorFunctionRagdoll _ragdollMotorFunction;
        /// <summary>
        /// One block reused for every renderer each frame; it holds the noise texture set in Init
        /// plus the float properties refreshed in UpdateMaterialProperties.
        /// </summary>
        private MaterialPropertyBlock _propertyBlock;
        private InvisibeansScriptableObject _invisibeansData;
        private CarryObject _carriedObject;
        private Color _carryObjectColor = Color.white;
        public Shader hiderBodyShader;
        public Shader originalBodyShader;
        public Shader hiderCostumeShader;
        public Shader carriedObjectShader;
        private float _rimPower;
        private float _scale;
        private float _frequency;
        private float _alpha;
        private float _lerpWeight;
        /// <summary>
        /// Seconds spent with _alpha at or below zero since the last broadcast.
        /// </summary>
        private float _timeInvisible = 0f;
        private float _visibilityRatio;
        private Shader _carriedObjectOriginalShader;
        private ShadowCastingMode _carriedObjectOriginalShadowCastingMode;
        private const float _TimeInvisibleTimeNotificationThreshold = 1f;
        private Texture2D _noiseTexture;
        private bool _usePhysicsOverrideModifier = false;
        private float _physicsOverrideModifier = 1f;

        private CharacterTriggerTracker _nearbyPlayerTracker;
        /// <summary>
        /// Enumerator taken fresh from the tracker on each distance query in powerup mode.
        /// </summary>
        private HashSet<FallGuysCharacterController>.Enumerator _nearbyPlayers;
        /// <summary>
        /// Powerup mode measures distance to any tracked nearby character, fades alpha with that
        /// distance and leaves carried objects untouched.
        /// </summary>
        private bool _powerupMode = false;

        /// <summary>
        /// Originals for retrieval on disable.
        /// </summary>
        private List<(Shader, Color)> _originalBodyShaders;
        /// <summary>
        /// Entries are appended in renderer order, skipping null renderers, and read back by index
        /// in OnDisable.
        /// </summary>
        private List<(Shader, Color)> _originalTopCostumeShaders;
        private List<(Shader, Color)> _originalBottomCostumeShaders;

        private float PhysicsOverrideModifier
        {
            get
            {
                // Returns 0.1 while the override flag is set and the net object considers local
                // player interaction; otherwise it returns the stored modifier, which starts at 1.
                return (_usePhysicsOverrideModifier && _character.NetObject.ConsiderLocalPlayerInteraction)
                    ? 0.1f
                    : _physicsOverrideModifier;
            }
        }

        /// <summary>
        /// Sets up the normal round. The noise texture goes into the property block once here,
        /// because later frames only set floats on it; the renderers are left alone until the
        /// SetFixedVisuals coroutine finishes.
        /// </summary>
        public void Init(bool localPlayerIsSeeker, List<FallGuysCharacterController> seekers,
            InvisibeansScriptableObject invisibeansData, Texture2D noiseTexture)
        {
            _noiseTexture = noiseTexture;
            _localPlayerIsSeeker = localPlayerIsSeeker;
            _seekers = seekers;
            _invisibeansData = invisibeansData;
            _character = GetComponent<FallGuysCharacterController>();
            // Motor function lookups need the character's motor agent, so they are deferred until
            // the character reports it is initialised.
            _character.ExecuteWhenInitialised(SetMotorFunctionReferences, this);
            _character.OnStartCarrying += OnCharacterStartCarrying;
            _character.OnStopCarrying += OnCharacterStopCarrying;
            GameState.GetNetObjectManager.OnUnspawnNetObject += OnObjectDespawned;
            _customisationHandler = GetComponent<FallguyCustomisationHandler>();
            _propertyBlock = new MaterialPropertyBlock();
            _propertyBlock.SetTexture((int)_noiseTextureString, _noiseTexture);
            StartCoroutine(SetFixedVisuals());

            _powerupMode = false;
        }

        /// <summary>
        /// Same setup as Init but for powerup mode, adding the tracker that supplies the nearby
        /// characters used for distance checks.
        /// </summary>
        public void InitPowerup(bool localPlayerIsSeeker, List<FallGuysCharacterController> seekers,
            InvisibeansScriptableObject invisibeansData, Texture2D noiseTexture, CharacterTriggerTracker nearbyPlayerTracker)
        {
            _noiseTexture = noiseTexture;
            _localPlayerIsSeeker = localPlayerIsSeeker;
            _seekers = seekers;
            _invisibeansData = invisibeansData;
            _character = GetComponent<FallGuysCharacterController>();
            _character.ExecuteWhenInitialised(SetMotorFunctionReferences, this);
            _character.OnStartCarrying += OnCharacterStartCarrying;
            _character.OnStopCarrying += OnCharacterStopCarrying;
            GameState.GetNetObjectManager.OnUnspawnNetObject += OnObjectDespawned;
            _customisationHandler = GetComponent<FallguyCustomisationHandler>();
            _propertyBlock = new MaterialPropertyBlock();
            _propertyBlock.SetTexture((int)_noiseTextureString, _noiseTexture);

            _nearbyPlayerTracker = nearbyPlayerTracker;
            StartCoroutine(SetFixedVisuals());

            _powerupMode = true;
        }

        private void OnDisable()
        {
            // Restores each renderer group from the lists captured in SetFixedVisuals.
            ResetCharacterShadersAndColor(_customisationHandler.SkinnedMeshes, _originalBodyShaders);
            ResetCharacterShadersAndColor(_customisationHandler.TopRenderers.ToArray(), _originalTopCostumeShaders);
            ResetCharacterShadersAndColor(_customisationHandler.BottomRenderers.ToArray(), _originalBottomCostumeShaders);
        }

        private void ResetCharacterShadersAndColor(SkinnedMeshRenderer[] renderers, List<(Shader, Color)> originalSettings)
        {
            for (int i = 0, length = renderers.Length; i < length; i++)
            {
                var renderer = renderers[i];

                if (renderer == null)
                    continue;

                // Renderer i is paired with saved entry i, so the handler's renderer arrays must
                // keep the order that was recorded when the shaders were swapped.
                renderer.material.shader = originalSettings[i].Item1;
                renderer.material.SetColor((int)_rimColorString, originalSettings[i].Item2);
                // Also strips the Outline added for non-seeker viewers.
                renderer.gameObject.RemoveComponentsIfExists<Outline>();
            }
        }

        private void SetMotorFunctionReferences()
        {
            // Leaves the references null when there is no motor agent; CalcVisualValues treats
            // null motor functions as inactive.
            if (_character == null || _character.MotorAgent == null)
                return;

            _emoteMotorFunction = _character.MotorAgent.GetMotorFunction<MotorFunctionEmote>();
            _diveMotorFunction = _character.MotorAgent.GetMotorFunction<MotorFunctionDive>();
            _ragdollMotorFunction = _character.MotorAgent.GetMotorFunction<MotorFunctionRagdoll>();
        }

        private IEnumerator SetFixedVisuals()
        {
            // The swap waits until the handler has no costume pending, so it acts on the final
            // costume renderers.
            yield return CoroutineUtils.WaitUntil(() =>
                _customisationHandler != null && !_customisationHandler.IsWaitingForCostume());
            AddOutlineToHiderRenderers(_customisationHandler.SkinnedMeshes, hiderBodyShader, out _originalBodyShaders);
            AddOutlineToHiderRenderers(_customisationHandler.TopRenderers, hiderCostumeShader,
                out _originalTopCostumeShaders);
            AddOutlineToHiderRenderers(_customisationHandler.BottomRenderers, hiderCostumeShader,
                out _originalBottomCostumeShaders);

            _ready = true;
        }

        private void AddOutlineToHiderRenderers(IEnumerable<SkinnedMeshRenderer> renderers, Shader shader,
            out List<(Shader, Color)> originalProperties)
        {
            originalProperties = new List<(Shader, Color)>();

            foreach (var renderer in renderers)
            {
                if (renderer == null)
                    continue;

                // If a renderer already uses the hider shader, originalBodyShader is recorded
                // instead, so a later restore never puts the hider shader back.
                originalProperties.Add((renderer.material.shader == shader ? originalBodyShader : renderer.material.shader
                    ,renderer.material.GetColor((int)_rimColorString)));
                renderer.material.shader = shader;
                renderer.material.SetColor((int)_rimColorString, _invisibeansData.HiderRimColor);

                // A seeker viewer gets no shadows from hider renderers; any other viewer gets an
                // Outline on each one.
                if (_localPlayerIsSeeker)
                {
                    renderer.shadowCastingMode = ShadowCastingMode.Off;
                }
                else
                {
                    renderer.gameObject.AddComponent<Outline>();
                }

            }
        }

        private void OnCharacterStartCarrying(CarryObject carryObject)
        {
            if (_powerupMode)
                return;

            _carriedObject = carryObject;
            // The original shader and shadow mode are kept so OnCharacterStopCarrying can restore
            // them.
            _carriedObjectOriginalShader = _carriedObject.Renderer.material.shader;
            _carriedObjectOriginalShadowCastingMode = _carriedObject.Renderer.shadowCastingMode;
            _carriedObject.Renderer.material.shader = carriedObjectShader;
            _carriedObject.Renderer.shadowCastingMode = ShadowCastingMode.Off;
        }

        private void OnCharacterStopCarrying(CarryObject carryObject,
            FallGuysCharacterController.StopCarryingReason stopCarryingReason)
        {
            if (_powerupMode)
                return;

            // Restores the saved shader and shadow mode and resets the colour to opaque white,
            // undoing the alpha that SetVisuals wrote.
            if (carryObject != null)
            {
                _carriedObject.Renderer.material.shader = _carriedObjectOriginalShader;
                _carriedObject.Renderer.shadowCastingMode = _carriedObjectOriginalShadowCastingMode;
                carryObject.Renderer.material.SetColor((int)_colorString, Color.white);
            }

            _carriedObject = null;
        }

        private void Update()
        {
            if (!_ready)
                return;

            CalcVisualValues();
            // Must follow CalcVisualValues, since it reads the _alpha computed for this frame.
            RecordInvisibility();

            // Only the local player's own client counts and broadcasts. At 60 fps with _alpha at
            // 0, _timeInvisible reaches 1 after about 60 frames; the event then carries about 1.0
            // second and the total restarts at 0.
            if (!GameState.IsGameServer && _character.IsLocalPlayer)
            {
                if (_timeInvisible >= _TimeInvisibleTimeNotificationThreshold)
                {
                    Events.Broadcaster.Instance.Broadcast(new LocalPlayerInvisibleTotalEvent(_timeInvisible));
                    _timeInvisible = 0;
                }
            }
        }

        private void LateUpdate()
        {
            if (!_ready)
                return;

            // Applied in LateUpdate, after every Update has run, so the values computed this frame
            // are the ones rendered.
            SetVisuals();
        }

        private void SetVisuals()
        {
            UpdateMaterialProperties(_customisationHandler.SkinnedMeshes);
            UpdateMaterialProperties(_customisationHandler.TopRenderers);
            UpdateMaterialProperties(_customisationHandler.BottomRenderers);

            if (_carriedObject != null)
            {
                // The carried object uses the raw _alpha as its colour alpha, whereas the body
                // renderers get it through EaseOutCirc.
                _carryObjectColor.a = _alpha;
                _carriedObject.Renderer.material.SetColor((int)_colorString, _carryObjectColor);
            }
        }

        private void UpdateMaterialProperties(IEnumerable<SkinnedMeshRenderer> renderers)
        {
            // Every renderer in the group gets the same values; setting the block replaces
            // whatever block the renderer had before.
            _propertyBlock.SetFloat((int)_rimPowerString, _rimPower);
            _propertyBlock.SetFloat((int)_scaleString, _scale);
            _propertyBlock.SetFloat((int)_frequencyString, _frequency);
            _propertyBlock.SetFloat((int)_transparencyString, EaseOutCirc(_alpha));
            _propertyBlock.SetFloat((int)_lerpWeightString, _lerpWeight);

            foreach (var renderer in renderers)
            {
                renderer.SetPropertyBlock(_propertyBlock);
                if (_localPlayerIsSeeker)
                {
                    // For a seeker viewer, shadows are switched off again every frame, not only at
                    // setup.
                    renderer.shadowCastingMode = ShadowCastingMode.Off;
                }
            }
        }

        private void CalcVisualValues()
        {
            if (_powerupMode)
            {
                // In powerup mode, alpha rises linearly as the nearest other character closes in.
                // With SneakDetectionRange 10 and the nearest character at 4, t = 1 - 4/10 = 0.6;
                // at 10 or beyond, or with nobody tracked, _alpha is 0.
                if (CalcClosestSeekerDist() < _character.Data.SneakDetectionRange)
                {
                    var t = 1f - CalcClosestSeekerDist() / _character.Data.SneakDetectionRange;

                    _rimPower = _invisibeansData.GrabbableRimPower;
                    _scale = _invisibeansData.GrabbableScale;
                    _frequency = _invisibeansData.GrabbableFrequency;
                    _alpha = t;
                    _lerpWeight = _invisibeansData.GrabbableLerpWeight;
                }
                else
                {
                    _rimPower = _invisibeansData.GrabbableRimPower;
                    _scale = _invisibeansData.GrabbableScale;
                    _frequency = _invisibeansData.GrabbableFrequency;
                    _alpha = 0f;
                    _lerpWeight = _invisibeansData.GrabbableLerpWeight;
                }
            }
            else
            {
                // Emoting, diving, ragdolling or a seeker inside SeekerProximityRadius each switch
                // to the fixed grabbable values; a null motor function counts as inactive.
                if (_emoteMotorFunction?.IsActive == true || _diveMotorFunction?.IsActive == true ||
                    _ragdollMotorFunction?.IsActive == true ||
                    CalcClosestSeekerDist() < _invisibeansData.SeekerProximityRadius)
                {
                    _rimPower = _invisibeansData.GrabbableRimPower;
                    _scale = _invisibeansData.GrabbableScale;
                    _frequency = _invisibeansData.GrabbableFrequency;
                    _alpha = _invisibeansData.GrabbableTransparency;
                    _lerpWeight = _invisibeansData.GrabbableLerpWeight;
                }
                else
                {
                    // Otherwise speed maps through the curve to a ratio; the local player reads
                    // its rigidbody, remote characters the velocity from the latest network
                    // snapshot.
                    _visibilityRatio = _invisibeansData.VelocityMagnitudeVisibilityCurve.Evaluate(
                        _character.IsLocalPlayer
                            ? _character.RigidBody.velocity.magnitude
                            : _character.NetMotorAgentStateReceiver.SourceSnapshot.TransformData.velocity.magnitude);

                    // Each property is lerped across its range by the ratio, e.g. a range of 0.2
                    // to 1 with ratio 0.5 gives 0.6; the ratio is not clamped here.
                    _rimPower = CalcPropertyValue(_invisibeansData.HiderRimPowerRange, _visibilityRatio);
                    _scale = CalcPropertyValue(_invisibeansData.HiderScaleRange, _visibilityRatio);
                    _frequency = CalcPropertyValue(_invisibeansData.HiderFrequencyRange, _visibilityRatio);
                    _alpha = CalcPropertyValue(_invisibeansData.HiderTransparencyRange, _visibilityRatio);
                    _lerpWeight = CalcPropertyValue(_invisibeansData.HiderLerpWeightRange, _visibilityRatio);
                    // The same ratio is handed to the FX controller as the audio visibility
                    // modifier.
                    _character.FXController.AudioVisibilityModifier = _visibilityRatio;
                }
            }
        }

        //This is used to ease out the visual effect.
        //(This works because we need 0 alpha to be non-transparent).
        private float EaseOutCirc(float x)
        {
            // Worked values: x = 0 gives 0, x = 0.5 gives about 0.87 and x = 1 gives 1; inputs
            // outside 0 to 1 make the root's argument negative and yield NaN.
            return Mathf.Sqrt(1 - Mathf.Pow(x - 1, 2));
        }

        private float CalcPropertyValue(Util.FloatRange range, float ratio)
        {
            return range.Min + (range.Max - range.Min) * ratio;
        }

        private float CalcClosestSeekerDist()
        {
            // Compares squared distances and takes one square root at the end; with no candidates
            // it returns the root of float.MaxValue, a huge finite value that fails every range
            // check.
            float distSq = float.MaxValue;
            var myPos = transform.position;

            if (_powerupMode)
            {
                // In powerup mode every tracked character other than this one counts, not only
                // seekers, measured from its rigidbody position.
                _nearbyPlayers = _nearbyPlayerTracker.Characters;

                while (_nearbyPlayers.MoveNext())
                {
                    var closestPlayer = _nearbyPlayers.Current;
                    if (closestPlayer != null && closestPlayer != _character)
                    {
                        var newDist = (closestPlayer.RigidBody.position - myPos).sqrMagnitude;

                        if (newDist < distSq)
                        {
                            distSq = newDist;
                        }
                    }
                }

                return Mathf.Sqrt(distSq);
            }
            else
            {
                // Null entries are skipped.
                for (var i = 0; i < _seekers.Count; ++i)
                {
                    var seeker = _seekers[i];
                    if (seeker != null)
                    {
                        var newDist = (seeker.transform.position - myPos).sqrMagnitude;

                        if (newDist < distSq)
                        {
                            distSq = newDist;
                        }
                    }
                }

                return Mathf.Sqrt(distSq);
            }
        }

        private void OnObjectDespawned(MIVAREXNetObject netObject)
        {
            // Keeps despawned players out of the seeker list so distances are never measured to
            // them.
            if (netObject.spawnObjectType() == EnumSpawnObjectType.Player)
            {
                if (_seekers.Contains(netObject.FGCharacterController))
                {
                    _seekers.Remove(netObject.FGCharacterController);
                }
            }
        }

        private void OnDestroy()
        {
            // Unsubscribes the handlers Init added, guarding each step in case the character, game
            // state or manager is already gone.
            if (_character != null)
            {
                _character.OnStartCarrying -= OnCharacterStartCarrying;
                _character.OnStopCarrying -= OnCharacterStopCarrying;
            }

            if (GameState != null
                && GameState.GetNetObjectManager != null)
            {
                GameState.GetNetObjectManager.OnUnspawnNetObject -= OnObjectDespawned;
            }

            _propertyBlock?.Clear();
        }

        private void RecordInvisibility()
        {
            // Only frames with _alpha at or below 0 add to the total.
            if (_alpha <= 0)
            {
                _timeInvisible += Time.deltaTime;
            }
        }
    }
}
