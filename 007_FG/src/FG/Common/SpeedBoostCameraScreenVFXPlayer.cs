using System.Collections;
using Cinemachine;
using UnityEngine;

namespace FG.Common
{
    public class SpeedBoostCameraScreenVFXPlayer : CameraScreenVFXPlayer
    {
        /// <summary>
        /// Property id looked up once, so each vignette SetFloat avoids a string lookup.
        /// </summary>
        private static readonly int _vignetteSizeShaderProperty = Shader.PropertyToID("_VignetteSize");
        
        [SerializeField] private Material _speedBoostVFXMaterial;
        [SerializeField] private Material _speedBoostSecondThresholdVFXMaterial;
        [SerializeField] private GameObject _speedBoostVFXPrefab;
        [SerializeField] private GameObject _speedBoostSecondThresholdVFXPrefab;
        [SerializeField] private FallGuysCameraAvoidence _closeCameraAvoidance;
        [SerializeField] private CinemachineCustomFreeLook _customFreeLook;
        /// <summary>
        /// Show sets the vignette to the start size, an instant hide sets the end size, and the
        /// ease-out moves from start to end over _vfxEaseDuration.
        /// </summary>
        [SerializeField] private float _startVignetteSize = 0.3f;
        [SerializeField] private float _endVignetteSize = 1f;
        [SerializeField] private float _vfxEaseDuration = 1f;
        /// <summary>
        /// Seconds taken to blend into and out of the camera override, measured from the FOV and
        /// distance captured when the override was toggled.
        /// </summary>
        [SerializeField] private float _speedBoostCameraOverrideApplyTime = 0.5f;
        [SerializeField] private float _speedBoostCameraOverrideResetTime = 0.8f;
        [SerializeField] private float _speedBoostCameraDistanceMultiplier = 1.4f;
        [SerializeField] private float _speedBoostFOV = 50f;
        [SerializeField] private float _speedBoostSecondThresholdFOV = 50f;

        private const string SPEED_BOOST_VIGNETTE_SIZE_NAME = "_VignetteSize";
        
        /// <summary>
        /// Per-instance copies made in Init so vignette writes do not change the shared material
        /// assets; destroyed in OnDestroy.
        /// </summary>
        private Material _speedBoostVFXMaterialCopy;
        private Material _speedBoostSecondThresholdVFXMaterialCopy;
        private GameObject _speedBoostVFXGO;
        private GameObject _speedBoostSecondThresholdVFXGO;
        /// <summary>
        /// Main module of a spawned particle system; its duration is set to the boost length on
        /// each show.
        /// </summary>
        private ParticleSystem.MainModule _speedBoostMainModule;
        
        /// <summary>
        /// Values the camera returns to; _originalFOV is replaced by the lens FOV in Init when a
        /// free-look camera is assigned.
        /// </summary>
        private float _originalDistanceMultiplier = 1f;
        private float _originalFOV = 60f;

        private Coroutine _speedBoostVFXLerpCoroutine;
        private Coroutine _speedBoostCameraSettingsLerpCoroutine;
        
        /// <summary>
        /// Countdown timers plus values snapshotted at toggle time, so each blend starts from
        /// wherever the camera currently is instead of jumping.
        /// </summary>
        private float _applyCamOverrideTimer = 0f;
        private float _resetCamOverrideTimer = 0f;
        private float _distanceMultiplierOnToggle = 0f;
        private float _fovOnToggle = 0f;
        
        /// <summary>
        /// Written by the lerp helpers and pushed to the avoidance component only while
        /// _applyCameraDistanceMultiplier is true.
        /// </summary>
        private float _targetDistanceMultiplier;
        /// <summary>
        /// Boosted FOV target; switches between the first and second threshold FOV.
        /// </summary>
        private float _speedBoostCurrentFOV;

        /// <summary>
        /// Chooses which branch of the camera coroutine runs each frame: the apply/decay blend or
        /// the reset blend.
        /// </summary>
        private bool _overrideCam = false;
        /// <summary>
        /// While false, this class never calls SetMaxDistanceMultiplier, so the distance stays with
        /// whoever raised the override event; FOV is still written.
        /// </summary>
        private bool _applyCameraDistanceMultiplier = true;

        /// <summary>
        /// Paired with the deregistration in OnDisable, so while disabled the flag keeps its last
        /// value.
        /// </summary>
        private void OnEnable()
        {
            Events.Broadcaster.Instance.Register<OverrideCloseCameraDistanceMultiplierEvent>(DisallowCameraDistanceMultiplierOverride);
            Events.Broadcaster.Instance.Register<ResetCloseCameraDistanceEvent>(AllowCameraDistanceMultiplierOverride);
        }
        
        private void OnDisable()
        {
            Events.Broadcaster.Instance.Deregister<OverrideCloseCameraDistanceMultiplierEvent>(DisallowCameraDistanceMultiplierOverride);
            Events.Broadcaster.Instance.Deregister<ResetCloseCameraDistanceEvent>(AllowCameraDistanceMultiplierOverride);
        }

        private void DisallowCameraDistanceMultiplierOverride(OverrideCloseCameraDistanceMultiplierEvent evt)
        {
            _applyCameraDistanceMultiplier = false;
        }

        private void AllowCameraDistanceMultiplierOverride(ResetCloseCameraDistanceEvent evt)
        {
            _applyCameraDistanceMultiplier = true;
        }

        /// <summary>
        /// Must run before any show or hide, since those use the material copies, the spawned
        /// objects and the brain camera stored by the base class.
        /// </summary>
        public override void Init(PostprocessCustom postProcessScript, Camera brainCamera)
        {
            base.Init(postProcessScript, brainCamera);
            _speedBoostVFXMaterialCopy = new Material(_speedBoostVFXMaterial);
            _speedBoostSecondThresholdVFXMaterialCopy = new Material(_speedBoostSecondThresholdVFXMaterial);

            SetupSpawnedVFX();
            _speedBoostVFXLerpCoroutine = null;
            _speedBoostCameraSettingsLerpCoroutine = null;

            if (_customFreeLook != null)
            {
                _originalFOV = _customFreeLook.m_Lens.FieldOfView;
            }
            
        }

        private void OnDestroy()
        {
            Destroy(_speedBoostVFXMaterialCopy);
            Destroy(_speedBoostSecondThresholdVFXMaterialCopy);
        }

        /// <summary>
        /// Spawns both prefabs under this transform, points their canvases at the brain camera, and
        /// deactivates them until ToggleVFX or ToggleSecondThresholdVFX turns them on.
        /// </summary>
        private void SetupSpawnedVFX()
        {
            _speedBoostVFXGO = Instantiate(_speedBoostVFXPrefab, transform);
            _speedBoostSecondThresholdVFXGO = Instantiate(_speedBoostSecondThresholdVFXPrefab, transform);
            
            // setup camera on spawned UI canvas objects
            // get the partice system
            // turn it off so that we can activate it later
            

            if (_speedBoostVFXGO != null)
            {
                Canvas speedBoostCanvas = _speedBoostVFXGO.GetComponentInChildren<Canvas>();
                if (speedBoostCanvas != null)
                {
                    speedBoostCanvas.worldCamera = _brainCamera;
                }

                ParticleSystem speedBoostPS = _speedBoostVFXGO.GetComponentInChildren<ParticleSystem>();
                if (speedBoostPS != null)
                {
                    _speedBoostMainModule = speedBoostPS.main;
                }
                
                _speedBoostVFXGO.SetActive(false);
            }

            if (_speedBoostSecondThresholdVFXGO != null)
            {
                Canvas[] speedBoostSecondThresholdCanvases = _speedBoostSecondThresholdVFXGO.GetComponentsInChildren<Canvas>();
                if (speedBoostSecondThresholdCanvases != null)
                {
                    foreach(Canvas thresholdCanvas in speedBoostSecondThresholdCanvases)
                    {
                        thresholdCanvas.worldCamera = _brainCamera;
                    }
                }
                
                ParticleSystem[] speedBoostSecondThresholdPS = _speedBoostSecondThresholdVFXGO.GetComponentsInChildren<ParticleSystem>();
                if (speedBoostSecondThresholdPS != null)
                {
                    foreach (ParticleSystem thresholdPS in speedBoostSecondThresholdPS)
                    {
                        _speedBoostMainModule = thresholdPS.main;
                    }
                }
                
                _speedBoostSecondThresholdVFXGO.SetActive(false);
            }
        }

        public override void ShowScreenVFX(float duration)
        {
            // Resetting first means a repeated show starts from the original FOV, distance and end
            // vignette, with any running ease-out or camera coroutine stopped.
            HideScreenVFX(instantlyWithReset: true);
            
            SetPostProcessMaterial(_speedBoostVFXMaterialCopy);
            TogglePostProcessScript(on: true);
            // Each show starts at the first-threshold FOV; the second threshold has to be entered
            // again through ToggleSecondThresholdVFX.
            _speedBoostCurrentFOV = _speedBoostFOV;

            // MainModule is a Unity module struct that writes through to its particle system, so
            // setting duration on the cached copy takes effect.
            _speedBoostMainModule.duration = duration;
            _speedBoostVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, _startVignetteSize);
            _speedBoostSecondThresholdVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, _startVignetteSize);
            
            ToggleVFX(on: true);

            // Stopping before starting keeps only one coroutine writing the camera each frame.
            if (_speedBoostCameraSettingsLerpCoroutine != null)
            {
                StopCoroutine(_speedBoostCameraSettingsLerpCoroutine);
                _speedBoostCameraSettingsLerpCoroutine = null;
            }
            
            _speedBoostCameraSettingsLerpCoroutine = StartCoroutine(LerpCameraOverrideSettings(duration));
        }

        /// <summary>
        /// The instant path disables the post-process, restores the camera and sets the end
        /// vignette straight away; otherwise EaseOutVFXOverTime does this over _vfxEaseDuration and
        /// disables the post-process when finished.
        /// </summary>
        public override void HideScreenVFX(bool instantlyWithReset)
        {
            if (instantlyWithReset)
            {
                // disable the post process script immediately
                TogglePostProcessScript(on: false);
                
                if (_applyCameraDistanceMultiplier)
                {
                    _closeCameraAvoidance.SetMaxDistanceMultiplier(_originalDistanceMultiplier);
                }

                _customFreeLook.m_Lens.FieldOfView = _originalFOV;
                
                if(_speedBoostVFXLerpCoroutine != null)
                {
                    StopCoroutine(_speedBoostVFXLerpCoroutine);
                    _speedBoostVFXLerpCoroutine = null;
                }

                _speedBoostVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, _endVignetteSize);
                _speedBoostSecondThresholdVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, _endVignetteSize);
            }
            else
            {
                _speedBoostVFXLerpCoroutine = StartCoroutine(EaseOutVFXOverTime());
            }
            
            ToggleVFX(on: false);

            // Because the camera coroutine is stopped here, the reset timer armed by
            // ToggleVFX(false) is not consumed by it; the camera's return is handled above or by
            // the ease-out.
            if (_speedBoostCameraSettingsLerpCoroutine != null)
            {
                StopCoroutine(_speedBoostCameraSettingsLerpCoroutine);
                _speedBoostCameraSettingsLerpCoroutine = null;
            }
        }
        
        /// <summary>
        /// Turning on enables only the main speed lines and arms the apply blend; turning off also
        /// clears the second threshold with allowEnablingMainVFX false, so the main lines are not
        /// switched back on.
        /// </summary>
        public override void ToggleVFX(bool on)
        {
            ToggleSpeedLineVFX(on);
            ToggleCameraOverride(enabled: on);
            
            if (!on)
            {
                ToggleSecondThresholdVFX(on: false, false);
            }
        }

        private void ToggleSpeedLineVFX(bool on)
        {
            if (_speedBoostVFXGO != null)
            {
                _speedBoostVFXGO.SetActive(on);
            }
        }

        /// <summary>
        /// On hides the main lines and shows the second-threshold objects; off with the flag
        /// reverts to the main lines, and off without it only hides the second objects. Both cases
        /// swap the post-process material and the boosted FOV target.
        /// </summary>
        public void ToggleSecondThresholdVFX(bool on, bool allowEnablingMainVFX, float? duration = null)
        {
            if (on)
            {
                ToggleSpeedLineVFX(false);
            }
            else if (allowEnablingMainVFX)
            {
                ToggleSpeedLineVFX(true);
            }
            
            SetPostProcessMaterial(on ? _speedBoostSecondThresholdVFXMaterialCopy : _speedBoostVFXMaterialCopy);
            _speedBoostCurrentFOV = on ? _speedBoostSecondThresholdFOV : _speedBoostFOV;

            if (_speedBoostSecondThresholdVFXGO != null)
            {
                _speedBoostSecondThresholdVFXGO.SetActive(on);
            }

            // For example, the call from ToggleVFX(false) passes false and false, so no camera
            // transition is restarted during a hide.
            if (on || allowEnablingMainVFX)
            {
                ReapplyCameraFOVTransition(duration);
            }
        }

        /// <summary>
        /// Without a duration it returns without changes, so a new _speedBoostCurrentFOV is picked
        /// up only by a coroutine that is already running. With one, it snapshots the current FOV
        /// and distance, re-arms the apply timer and restarts the coroutine with a fresh boost
        /// timer; _overrideCam keeps its value.
        /// </summary>
        public void ReapplyCameraFOVTransition(float? duration)
        {
            if (!duration.HasValue)
            { 
                return;
            }
            
            _applyCamOverrideTimer = _speedBoostCameraOverrideApplyTime;
            _fovOnToggle = _customFreeLook.m_Lens.FieldOfView;
            _distanceMultiplierOnToggle = _closeCameraAvoidance.CurrentDistanceMultiplier;

            if (_speedBoostCameraSettingsLerpCoroutine != null)
            {
                StopCoroutine(_speedBoostCameraSettingsLerpCoroutine);
            }
            
            _speedBoostCameraSettingsLerpCoroutine = StartCoroutine(LerpCameraOverrideSettings(duration.Value));
        }

        /// <summary>
        /// Enabling arms the apply timer and disabling arms the reset timer, each clearing the
        /// other; the snapshot taken here is the start point of whichever blend follows.
        /// </summary>
        private void ToggleCameraOverride(bool enabled)
        {
            if (enabled)
            {
                _applyCamOverrideTimer = _speedBoostCameraOverrideApplyTime;
                _resetCamOverrideTimer = 0f;
            }
            else
            {
                _applyCamOverrideTimer = 0f;
                _resetCamOverrideTimer = _speedBoostCameraOverrideResetTime;
            }
            
            _overrideCam = enabled;
            _distanceMultiplierOnToggle = _closeCameraAvoidance.CurrentDistanceMultiplier;
            _fovOnToggle = _customFreeLook.m_Lens.FieldOfView;
        }

        /// <summary>
        /// The vignette moves linearly with t = elapsed / _vfxEaseDuration, while FOV and distance
        /// move from their current value toward the originals by t, so they close in quickly and
        /// arrive once t reaches 1. Example: a duration of 1 at 0.5s gives a vignette of Lerp(0.3,
        /// 1, 0.5) = 0.65.
        /// </summary>
        private IEnumerator EaseOutVFXOverTime()
        {
            float easeTimer = 0f;

            while (easeTimer < _vfxEaseDuration)
            {
                easeTimer += Time.deltaTime;
                float tValue = easeTimer / _vfxEaseDuration;
                
                _speedBoostVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, Mathf.Lerp(_startVignetteSize, _endVignetteSize, tValue));
                _speedBoostSecondThresholdVFXMaterialCopy.SetFloat(_vignetteSizeShaderProperty, Mathf.Lerp(_startVignetteSize, _endVignetteSize, tValue));

                if (_applyCameraDistanceMultiplier)
                {
                    _closeCameraAvoidance.SetMaxDistanceMultiplier(Mathf.Lerp(_closeCameraAvoidance.CurrentDistanceMultiplier, _originalDistanceMultiplier, tValue));
                }
                _customFreeLook.m_Lens.FieldOfView = Mathf.Lerp(_customFreeLook.m_Lens.FieldOfView, _originalFOV, tValue);

                yield return null;
            }
            
            TogglePostProcessScript(on: false);
            _speedBoostVFXLerpCoroutine = null;
        }

        /// <summary>
        /// Does nothing without both camera components. Otherwise it runs until the boost, apply
        /// and reset timers have all expired, writing the computed FOV and distance each frame.
        /// </summary>
        private IEnumerator LerpCameraOverrideSettings(float duration)
        {
            if (_customFreeLook == null || _closeCameraAvoidance == null)
            {
                yield break;
            }
            
            float boostTimer = duration;
            float targetFOV = 0f;
            
            while(boostTimer > 0f || _applyCamOverrideTimer > 0f || _resetCamOverrideTimer > 0f)
            {
                boostTimer -= Time.deltaTime;

                if (_overrideCam)
                {
                    LerpCameraOverrideSettings(boostTimer, duration, ref targetFOV);
                }
                else if(_resetCamOverrideTimer > 0f)
                {
                    LerpResetCameraSettings(boostTimer, duration, ref targetFOV);
                }

                if (_applyCameraDistanceMultiplier)
                {
                    _closeCameraAvoidance.SetMaxDistanceMultiplier(_targetDistanceMultiplier);
                }
                _customFreeLook.m_Lens.FieldOfView = targetFOV;

                yield return null;
            }

            _speedBoostCameraSettingsLerpCoroutine = null;
        }

        /// <summary>
        /// boostTimer / duration falls from 1 to 0, so the boosted values slide back toward the
        /// originals across the boost, and Mathf.Lerp clamps the value once the timer goes
        /// negative. Example: FOV 60, boost 50, duration 2 and 1s left gives 55. During the first
        /// apply time, the result is blended from the toggle snapshot; with an apply time of 0.5
        /// and 0.25s left, t is 0.5.
        /// </summary>
        private void LerpCameraOverrideSettings(float boostTimer, float duration, ref float targetFOV)
        {
            float speedDistanceMultiplier = Mathf.Lerp(_originalDistanceMultiplier, _speedBoostCameraDistanceMultiplier, boostTimer / duration);
            float speedFOV = Mathf.Lerp(_originalFOV, _speedBoostCurrentFOV, boostTimer / duration);
            
            if (_applyCamOverrideTimer > 0f)
            {
                _applyCamOverrideTimer -= Time.deltaTime;
                float tValue = 1f - _applyCamOverrideTimer / _speedBoostCameraOverrideApplyTime;
                
                _targetDistanceMultiplier = Mathf.Lerp(_distanceMultiplierOnToggle, speedDistanceMultiplier, tValue);
                targetFOV = Mathf.Lerp(_fovOnToggle, speedFOV, tValue);
            }
            else
            {
                _targetDistanceMultiplier = speedDistanceMultiplier;
                targetFOV = speedFOV;
            }
        }

        /// <summary>
        /// Blends from the toggle snapshot to the original values over the reset time; t reaches 1
        /// as the timer reaches 0 and is clamped after that.
        /// </summary>
        private void LerpResetCameraSettings(float boostTimer, float duration, ref float targetFOV)
        {
            _resetCamOverrideTimer -= Time.deltaTime;
            float tValue = 1f - _resetCamOverrideTimer / _speedBoostCameraOverrideResetTime;
                
            _targetDistanceMultiplier = Mathf.Lerp(_distanceMultiplierOnToggle, _originalDistanceMultiplier, tValue);
            targetFOV = Mathf.Lerp(_fovOnToggle, _originalFOV, tValue);
        }
    }
}
