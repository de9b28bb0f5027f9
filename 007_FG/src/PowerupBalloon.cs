/*
 * Positions a powerup balloon that floats above a pickup's anchor and plays its spawn and burst
 * effects. OnPowerupGenerated stores the anchor, randomizes the sine motion on each axis, and
 * starts the spawn tween and VFX. Update then moves the balloon every frame while it is generated.
 * OnPowerupPicked stops that motion and plays the burst, plus an optional pickup sound chosen by
 * whether the local player took it.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using MIVAREX.Utility;
using FG.Common;
using FG.Common.Character;

public class PowerupBalloon : FGBehaviour
{
    [Header("Buoyancy")]
    [Space]
    [Tooltip("Balloon Buoyancy in the Y axis")]
    [SerializeField]
    private BalloonSinBuoyancy _yBuoyancy;

    [Tooltip("Balloon Buoyancy in the X axis")]
    [SerializeField]
    private BalloonSinBuoyancy _xBuoyancy;

    [Tooltip("Balloon Buoyancy in the z axis")]
    [SerializeField]
    private BalloonSinBuoyancy _zBuoyancy;

    [Tooltip("Buoyancy offset or phase")]
    [SerializeField]
    private Vector3 _buoyancyOffset = new Vector3(0, 1.5f, 0);

    [Header("VFX")]
    [Space]
    [Tooltip("Reference to balloon explode VFX that occur on disable and tween animation on spawn")]
    [SerializeField]
    private PowerupBalloonVFX _powerupBalloonExplodeVFX;

    [SerializeField]
    private BouncingDrumDotween _bouncingSpawnTween;

    private uint _powerupId;
    private bool _isGenerated;

    private Transform _cachedTransform;
    private Transform _buoyancyAnchor;

    /// <summary>
    /// Read by OnPowerupPicked to choose the 2D or 3D pickup sound; OnPowerupGenerated resets it to
    /// false.
    /// </summary>
    public bool WasPickedByLocalPlayer = false;
    public uint PowerupTypeId => _powerupId;

    private void Awake()
    {
        GDbg.assert(_powerupBalloonExplodeVFX != null, $"[{nameof(PowerupBalloon)}] _powerupBalloonExplodeVFX of balloon is not assigned. Balloon will not behave properly.");
        GDbg.assert(_bouncingSpawnTween != null, $"[{nameof(PowerupBalloon)}] _bouncingSpawnTween of balloon is not assigned. Balloon will not behave properly.");

        _cachedTransform = transform;
    }

    public void Init(uint powerupId)
    {
        _powerupId = powerupId;
    }

    public void OnPowerupGenerated(IPowerupPickup pickup)
    {
        _cachedTransform.rotation = Quaternion.identity;
        _buoyancyAnchor = pickup.PickupBalloonAnchor;
        _isGenerated = true;

        // Rerolled on each generation, so every spawn floats with a fresh frequency, amplitude and
        // phase on each axis.
        InitBuoyancy();

        _bouncingSpawnTween.ActivateDotween();

        _powerupBalloonExplodeVFX.Spawn();
        WasPickedByLocalPlayer = false; // by default 
    }

    public void OnPowerupPicked(IPowerupPickup pickup, bool playSFX = false)
    {
        ResetBalloon();

        // The sound is skipped when playSFX is false or when the id has no powerup in the
        // collection manager.
        if (playSFX && Singleton<PowerupCollectionManager>.Instance.TryGetPowerupById(_powerupId, out PowerupSO powerup))
        {
            string audioEvent = WasPickedByLocalPlayer ? powerup.AudioEventOnPickUp2D : powerup.AudioEventOnPickUp3D;
            AudioManager.PlayOneShot(audioEvent, _cachedTransform.position);
        }
    }

    private void ResetBalloon()
    {
        _isGenerated = false;
        _buoyancyAnchor = null;
        // Spawn comes first because it looks up the VFX pool instance, and VFXExplode does nothing
        // without one.
        _powerupBalloonExplodeVFX.Spawn();
        _powerupBalloonExplodeVFX.VFXExplode();
    }

    private void Update()
    {
        // _isGenerated gates the use of _buoyancyAnchor, which ResetBalloon sets to null.
        if (_isGenerated)
        {
            // For example, an anchor at y 0, the offset of 1.5 and a y wave of amplitude 0.5 at
            // its peak give y 2.0; x and z only add their own waves.
            _cachedTransform.position = _buoyancyAnchor.position + _buoyancyOffset + GetBuoyancy(GameState.SimulationTime);
        }
    }

    private void InitBuoyancy()
    {
        _yBuoyancy.InitBuoyancy();
        _xBuoyancy.InitBuoyancy();
        _zBuoyancy.InitBuoyancy();
    }

    private Vector3 GetBuoyancy(float time)
    {
        Vector3 pickupBalloonBuoyancy = Vector3.zero;
        pickupBalloonBuoyancy.y = _yBuoyancy.GetBuoyancy(time);
        pickupBalloonBuoyancy.x = _xBuoyancy.GetBuoyancy(time);
        pickupBalloonBuoyancy.z = _zBuoyancy.GetBuoyancy(time);

        return pickupBalloonBuoyancy;
    }
}

[System.Serializable]
public class BalloonSinBuoyancy
{
    [SerializeField, MinMax(0, 5f)]
    private Vector2 _frequencyRange;

    [SerializeField, MinMax(0, 5f)]
    private Vector2 _amplitudeRange;

    [SerializeField, MinMax(0, 5f)]
    private Vector2 _phaseShiftRange;

    private float _frequency;
    private float _amplitude;
    private float _phaseShift;

    public void InitBuoyancy()
    {
        // Each value draws its own Random.value, so it lands anywhere between the range's x and y,
        // independently of the others.
        _frequency = Mathf.Lerp(_frequencyRange.x, _frequencyRange.y, Random.value);
        _amplitude = Mathf.Lerp(_amplitudeRange.x, _amplitudeRange.y, Random.value);
        _phaseShift = Mathf.Lerp(_phaseShiftRange.x, _phaseShiftRange.y, Random.value);
    }

    public float GetBuoyancy(float time)
    {
        // time is scaled by PI, so a frequency f gives a period of 2/f seconds; for example, f = 1
        // repeats every 2 seconds.
        return Mathf.Sin(time * Mathf.PI * _frequency + _phaseShift) * _amplitude;
    }
}
