/*
 * Drives a floating grab prompt that hovers over its parent, turns with the camera's yaw, and
 * shows only near the camera. Start caches the transforms and initial scale, squares both show
 * distances and registers camera events; OnDestroy deregisters them. The camera is re-read from
 * Camera.main when the intro sequence ends, if none was found yet, and on every camera change.
 * Each LateUpdate, when the prompt setting is on and a camera exists, sets ShouldDisplay from the
 * distance and the parent's tilt. It then shrinks the prompt over the last part of the range and
 * repositions it with a sine bob.
 */
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;
using Events;
using static GameStateEvents;
using FG.Common;
using static FG.Common.CameraDirector;
using BrisaRa;

public class SpawnBasketGrabDisplayViewModel : ViewModel
{
    [SerializeField]
    private float _distanceToShowPrompt = 15f;
    [SerializeField]
    private float _buildModeDistanceToShowPrompt = 450f;
    /// <summary>
    /// Fraction of the show distance beyond which the prompt starts shrinking.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    private float _distancePercentageToShrink = 0.8f;
    [SerializeField]
    private float _sinFrequency;
    [SerializeField]
    private float _sinAmplitude;
    /// <summary>
    /// The prompt hides once its parent's up axis tilts this many degrees or more away from world
    /// up.
    /// </summary>
    [SerializeField]
    private float _maxAnglesToHide = 20f;
    [SerializeField]
    private Vector3 _billboardPositionOffset;

    private EventSystem.Handle? _introCameraSequenceEndedEventHandler = null;
    private EventSystem.Handle? _onCameraChangedEventHandler = null;

    private Camera _currentCamera;
    private Transform _cachedCameraTransform;

    private Transform _cachedTransform;
    private Transform _cachedParentTransform;
    private Vector3 _initialLocalScale = Vector3.zero;

    private Vector3 _floatingPosition;

    private bool _shouldDisplay = false;

    /// <summary>
    /// These squared copies are computed once in Start so LateUpdate can compare squared distances
    /// without a square root.
    /// </summary>
    private float _sqrDistanceToShowPrompt;
    private float _sqrBuildModeDistanceToShowPrompt;

    /// <summary>
    /// Both are checked against build mode on every read, so entering or leaving build mode changes
    /// the range on the next frame.
    /// </summary>
    private float SqrDistanceToShowPrompt => FG.Common.Fraggle.FraggleCommonManager.Instance.IsInBuildMode ? _sqrBuildModeDistanceToShowPrompt : _sqrDistanceToShowPrompt;
    private float DistanceToShowPrompt => FG.Common.Fraggle.FraggleCommonManager.Instance.IsInBuildMode ? _buildModeDistanceToShowPrompt : _distanceToShowPrompt;

    public bool ShouldDisplay
    {
        get => _shouldDisplay;
        private set
        {
            _shouldDisplay = value;
            // The event is raised on every assignment, even when the value is unchanged, and
            // LateUpdate assigns it every frame.
            RaisePropertyChanged(nameof(ShouldDisplay), null, false);
        }
    }

    private void Start()
    {
        _cachedTransform = transform;
        _cachedParentTransform = _cachedTransform.parent;
        _initialLocalScale = _cachedTransform.localScale;

        ShouldDisplay = false;

        _currentCamera = Camera.main;
        if (_currentCamera)
        {
            _cachedCameraTransform = _currentCamera.transform;
        }

        _sqrDistanceToShowPrompt = _distanceToShowPrompt * _distanceToShowPrompt;
        _sqrBuildModeDistanceToShowPrompt = _buildModeDistanceToShowPrompt * _buildModeDistanceToShowPrompt;

        RegisterEventCallbacks();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterCallbacks();
    }

    private void RegisterEventCallbacks()
    {
        _introCameraSequenceEndedEventHandler = Events.Broadcaster.Instance.Register<IntroCameraSequenceEndedEvent>(OnIntroCamsComplete);
        _onCameraChangedEventHandler = Events.Broadcaster.Instance.Register<CameraChangedEvent>(OnCameraChanged);
    }

    private void UnregisterCallbacks()
    {
        Events.Broadcaster.Instance.Deregister(ref _introCameraSequenceEndedEventHandler);
        Events.Broadcaster.Instance.Deregister(ref _onCameraChangedEventHandler);
    }

    private void OnIntroCamsComplete(IntroCameraSequenceEndedEvent obj)
    {
        if (_currentCamera == null)
        {
            _currentCamera = Camera.main;
            _cachedCameraTransform = _currentCamera ? _currentCamera.transform : null;
        }
    }

    private void OnCameraChanged(CameraChangedEvent evt)
    {
        _currentCamera = Camera.main;
        _cachedCameraTransform = _currentCamera ? _currentCamera.transform : null;
    }

    private static bool IsEnabled()
    {
        // the second condition should technically be not needed but it is there just in case
        return PlayerTargetSettings.GrabPromptEnabled && MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsUserCrownPromptEnabled();
    }

    protected override void LateUpdate()
    {
        if (!IsEnabled() || _currentCamera == null)
        {
            return;
        }

        float sqrDistanceToCamera = (_cachedTransform.position - _cachedCameraTransform.position).sqrMagnitude;
        float angleToUp = Vector3.Angle(Vector3.up, _cachedTransform.parent.up);
        ShouldDisplay = sqrDistanceToCamera <= SqrDistanceToShowPrompt && angleToUp < _maxAnglesToHide;

        // Scale changes only while the prompt is displayed; position and rotation below are
        // updated every enabled frame regardless.
        if (ShouldDisplay)
        {
            var distanceToCamera = Mathf.Sqrt(sqrDistanceToCamera);
            float maxDistanceForChange = DistanceToShowPrompt * _distancePercentageToShrink;

            // Up to the shrink point the scale stays 1. Beyond it, the scale is one minus
            // Maths.Map of the distance ratio over the range from _distancePercentageToShrink to
            // 1. With a show distance of 15 and 0.8, shrinking begins past 12.
            var scale = distanceToCamera > maxDistanceForChange ? 1f - Maths.Map(distanceToCamera / DistanceToShowPrompt, _distancePercentageToShrink, 1f, 0f, 1f) : 1f;
            _cachedTransform.localScale = _initialLocalScale * scale;
        }

        // sin movement
        _floatingPosition = _billboardPositionOffset + _cachedParentTransform.position;
        // Time.fixedTime drives the bob, so its period is 2 / _sinFrequency seconds; a frequency
        // of 0.5 gives one bob every 4 seconds.
        var sinMovement = Mathf.Sin(Time.fixedTime * Mathf.PI * _sinFrequency) * _sinAmplitude;
        _floatingPosition.y += sinMovement;

        // Only the camera's yaw is copied, so the prompt stays upright while turning to match the
        // camera.
        var newRotation = Quaternion.Euler(0f, _cachedCameraTransform.rotation.eulerAngles.y, 0f);
        _cachedTransform.SetPositionAndRotation(_floatingPosition, newRotation);
    }
}
