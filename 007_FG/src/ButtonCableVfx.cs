/*
 * Animates a button's cable by scrolling three shader values on its renderers and moving a pooled
 * particle along the cable's waypoints. PlayCablePulse, PlayCableOn and PlayCableOff only set
 * flags and starting values; Update then advances each active animation every frame until its
 * scroll value reaches 1. The pulse also spawns a particle at the first waypoint, and Update moves
 * it from waypoint to waypoint at a speed set by PulseTravelTime and the total cable length. When
 * the particle passes the last waypoint, a receiver splash plays at EndEmitterTransform. All
 * renderers share one MaterialPropertyBlock, so each write also carries the other values last set
 * on it.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

public class ButtonCableVfx : MonoBehaviour
{
    public ButtonCableVfxScriptableObject CableVfxValues = null;
    public List<Renderer> Renderers;

    private MaterialPropertyBlock _materialPropertyBlock = null;
    private bool _isPulsing = false;
    private bool _isTurningOn = false;
    private bool _isTurningOff = false;
    /// <summary>
    /// Shader scroll values run from -1 to 1; the lerp fields below are the inputs that drive them.
    /// </summary>
    private float _minPositionPulseCable = -1;
    private float _maxPositionPulseCable = 1;
    private float _currentLerpValuePulseCable = -1;
    private float _currentLerpValueOn = -1;
    private float _currentLerpValueOff = -1;
    private float _positionPulse = 0;
    private float _positionOn = 0;
    private float _positionOff = 0;
    private float _defaultZero = 0;
    private float _cableDistance = 1;
    /// <summary>
    /// Index of the waypoint the particle is heading for; -1 means no particle is travelling.
    /// </summary>
    private int _currentCableParticleWaypoint = -1;

    public Transform EndEmitterTransform = null;
    public Transform[] CableWaypoints = null;

    private Transform _cableParticleDesiredLocation = null;
    private ParticleSystemPool _buttonCableVfxPoolInstance = null;
    private ParticleSystem _buttonCableVfxInstance = null;
    private ParticleSystemPool _buttonReceiverSplashVfxPoolInstance = null;

    /// <summary>
    /// Fraction of the travel time covered this frame. Example: a PulseTravelTime of 2 and a 0.02 s
    /// frame give 0.01.
    /// </summary>
    private float PulseScrollDistancePerTick => Time.deltaTime / PulseTravelTime;
    /// <summary>
    /// The same fraction expressed in world units along the whole cable, so the particle crosses it
    /// in PulseTravelTime; with a 10-unit cable, the example above moves 0.1 per frame.
    /// </summary>
    private float PulseFollowDistancePerTick => PulseScrollDistancePerTick * _cableDistance;

    public float PulseTravelTime => CableVfxValues.PulseTravelTime;

    private void Awake()
    {
        GDbg.assert(Renderers != null || !(Renderers.Count > 0), "ButtonCableVfx is setup without a valid serialized renderer.", this);

        // Requires the ObjectPoolManager singleton and CableVfxValues to exist by the time Awake
        // runs.
        _buttonReceiverSplashVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(CableVfxValues.ButtonReceiverSplashVfxPool);
        _buttonCableVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(CableVfxValues.ButtonCableVfxPool);

        _materialPropertyBlock = new MaterialPropertyBlock();

        // Cable length is the sum of the straight segments between consecutive waypoints; fewer
        // than two waypoints give 0.
        _cableDistance = 0;
        for (int i = 0; i < CableWaypoints.Length - 1; i++)
        {
            _cableDistance += Vector3.Distance(CableWaypoints[i].position, CableWaypoints[i + 1].position);
        }

        _currentLerpValuePulseCable = _defaultZero;
    }

    void Update()
    {
        if (_isPulsing)
        {
            PositionCablePulseChanging();
            if (_currentCableParticleWaypoint > -1 && _currentCableParticleWaypoint < CableWaypoints.Length)
            {
                UpdateCableParticlePosition();
            }
        }

        if (_isTurningOn)
        {
            TurnCableOn();
        }

        if (_isTurningOff)
        {
            TurnCableOff();
        }
    }

    public void PlayCablePulse()
    {
        _isPulsing = true;
        _currentLerpValuePulseCable = _defaultZero;
        StartCableParticleVfx();
    }

    public void PlayCableOn()
    {
        _isTurningOn = true;
        _currentLerpValueOn = _minPositionPulseCable;
        _currentLerpValueOff = _minPositionPulseCable;
        foreach (Renderer renderer in Renderers)
        {
            // Resets the off scroll to -1 on every renderer before the on animation starts.
            _materialPropertyBlock.SetFloat("_OffScrollPositionX", _currentLerpValueOff);
            renderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }

    public void PlayCableOff()
    {
        _isTurningOff = true;
        _currentLerpValueOn = _maxPositionPulseCable;
        _currentLerpValueOff = _minPositionPulseCable;
    }

    private void PositionCablePulseChanging()
    {
        _positionPulse = Mathf.Lerp(_minPositionPulseCable, _maxPositionPulseCable, _currentLerpValuePulseCable);
        foreach (Renderer renderer in Renderers)
        {
            _materialPropertyBlock.SetFloat("_ScrollPositionX", _positionPulse);
            renderer.SetPropertyBlock(_materialPropertyBlock);
        }

        // Adding half the per-frame fraction means the input reaches 1, and the pulse ends, after
        // about twice PulseTravelTime; Mathf.Lerp clamps its input, so the position stops at
        // exactly 1.
        _currentLerpValuePulseCable += PulseScrollDistancePerTick / 2f;

        if (_positionPulse >= _maxPositionPulseCable)
        {
            _isPulsing = false;
        }
    }

    public void TurnCableOn()
    {
        // The input starts at -1, so adding 1 maps it onto 0..1; the step size and timing match
        // the pulse.
        _positionOn = Mathf.Lerp(_minPositionPulseCable, _maxPositionPulseCable, _currentLerpValueOn + 1);
        foreach (Renderer renderer in Renderers)
        {
            _materialPropertyBlock.SetFloat("_OnScrollPositionX", _positionOn);
            renderer.SetPropertyBlock(_materialPropertyBlock);
        }

        _currentLerpValueOn += PulseScrollDistancePerTick / 2f;

        if (_positionOn >= _maxPositionPulseCable)
        {
            _isTurningOn = false;
            _currentLerpValueOff = _minPositionPulseCable;
        }
    }

    public void TurnCableOff()
    {
        _positionOff = Mathf.Lerp(_minPositionPulseCable, _maxPositionPulseCable, _currentLerpValueOff + 1);
        foreach (Renderer renderer in Renderers)
        {
            _materialPropertyBlock.SetFloat("_OffScrollPositionX", _positionOff);
            renderer.SetPropertyBlock(_materialPropertyBlock);
        }

        _currentLerpValueOff += PulseScrollDistancePerTick / 2f;

        if (_positionOff >= _maxPositionPulseCable)
        {
            _isTurningOff = false;
        }
    }

    private void StartCableParticleVfx()
    {
        _currentCableParticleWaypoint = 0;
        _cableParticleDesiredLocation = CableWaypoints[_currentCableParticleWaypoint];
        // Restarting a pulse hands back any particle still travelling before a new one is taken.
        if (_buttonCableVfxInstance != null)
        {
            _buttonCableVfxPoolInstance.Return(_buttonCableVfxInstance);
        }

        // If the pool has nothing to give, the instance stays null and UpdateCableParticlePosition
        // does nothing.
        if (_buttonCableVfxPoolInstance.TryGet(out _buttonCableVfxInstance))
        {
            _buttonCableVfxPoolInstance.PlayOneShotWithInstance(_buttonCableVfxInstance, true, false, _cableParticleDesiredLocation.position, Quaternion.identity, transform);
        }
    }

    private void UpdateCableParticlePosition()
    {
        if (_buttonCableVfxInstance != null)
        {
            _buttonCableVfxInstance.transform.position = Vector3.MoveTowards(_buttonCableVfxInstance.transform.position, _cableParticleDesiredLocation.position, PulseFollowDistancePerTick);
            // MoveTowards never overshoots, so this exact equality is reached when the particle
            // arrives at a waypoint.
            if (_buttonCableVfxInstance.transform.position == _cableParticleDesiredLocation.position)
            {
                HandleCableSegmentEndReached();
            }
        }
    }

    private void HandleCableSegmentEndReached()
    {
        _currentCableParticleWaypoint++;
        // Past the last waypoint, the particle is returned and the splash plays; otherwise it
        // heads for the next waypoint.
        if (_currentCableParticleWaypoint >= CableWaypoints.Length)
        {
            _currentCableParticleWaypoint = -1;
            _buttonCableVfxPoolInstance.Return(_buttonCableVfxInstance);
            _buttonCableVfxInstance = null;
            _buttonReceiverSplashVfxPoolInstance.PlayOneShotAndReturn(EndEmitterTransform.position, EndEmitterTransform.rotation);
        }
        else
        {
            _cableParticleDesiredLocation = CableWaypoints[_currentCableParticleWaypoint];
        }
    }
}
