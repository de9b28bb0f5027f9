/*
 * Drives a ripple effect on a walkway surface that players land on from above. A collision from
 * above caches the player's transform, split into the local player and the latest other player,
 * and starts one pulse coroutine. While either is cached, that coroutine cycles through four
 * shader ripple slots. Each pulse writes the player's position into the slot, raises the slot's
 * opacity for the ripple duration and, for the local player, plays a pooled burst. All shader
 * values go through the single shared _mpb, so Start must run before any collision.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using Rennelor.Tools.Utils;

public class VFXStarlinkLocation : FGBehaviour
{
    private readonly int ShaderTimestampId = Shader.PropertyToID("_Timestamp");
    private readonly int ShaderTimeVector = Shader.PropertyToID("_Time");
    /// <summary>
    /// Must match the number of entries in _shaderRipplePropertiesDict, since each ripple index is
    /// used as a key there.
    /// </summary>
    private const int RippleCount = 4;

    /// <summary>
    /// Maps ripple slot 0 to 3 to its shader property IDs. An index outside that range would throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<int, ShaderRipplePropertiesToIds> _shaderRipplePropertiesDict =
        new Dictionary<int, ShaderRipplePropertiesToIds>()
        {
            {
                0, new ShaderRipplePropertiesToIds()
                {
                    LocationId = Shader.PropertyToID("_Location"),
                    OpacityId = Shader.PropertyToID("_APulseOpacity")
                }
            },
            {
                1, new ShaderRipplePropertiesToIds()
                {
                    LocationId = Shader.PropertyToID("_LocationB"),
                    OpacityId = Shader.PropertyToID("_BPulseOpacity")
                }
            },
            {
                2, new ShaderRipplePropertiesToIds()
                {
                    LocationId = Shader.PropertyToID("_LocationC"),
                    OpacityId = Shader.PropertyToID("_CPulseOpacity")
                }
            },
            {
                3, new ShaderRipplePropertiesToIds()
                {
                    LocationId = Shader.PropertyToID("_LocationD"),
                    OpacityId = Shader.PropertyToID("_DPulseOpacity")
                }
            }
        };

    [SerializeField] private Renderer _vfxMaterial;
    [SerializeField] private float _delay;

    [Header("Ripple VFX")] [SerializeField]
    ParticleSystemPool _walkwayVfxPool;

    private ParticleSystemPool _walkwayVfxPoolInstance;
    private MaterialPropertyBlock _mpb;

    private Transform _cachedLocalPlayerTransform;
    /// <summary>
    /// Holds only one non-local player: a second remote player landing replaces the first one here.
    /// </summary>
    private Transform _cachedOtherPlayerTransform;
    private Vector3 _lastPosition;
    private Coroutine _pulseCoroutine;
    private float _rippleDuration;
    private WaitForSeconds _pulseWaitTime;
    private WaitForSeconds _waitForRipple;
    private Coroutine[] _rippleOpacityRoutineArray;

    private struct ShaderRipplePropertiesToIds
    {
        public int LocationId;
        public int OpacityId;
    }

    private bool HasCachedLocalPlayerTransform => _cachedLocalPlayerTransform != null;
    private bool HasCachedOtherPlayerTransform => _cachedOtherPlayerTransform != null;

    void Start()
    {
        _mpb = new MaterialPropertyBlock();

        if (_vfxMaterial != null)
        {
            // The ripple length comes from the shared material's _RippleDuration. If _vfxMaterial
            // is null it stays 0, so the opacity wait is zero.
            _rippleDuration = _vfxMaterial.sharedMaterial.GetFloat("_RippleDuration");
        }

        if (_walkwayVfxPool != null)
        {
            _walkwayVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_walkwayVfxPool);
        }

        _rippleOpacityRoutineArray = new Coroutine[RippleCount];
        // Spaces the four pulses evenly over _delay. For example, _delay 2 gives a pulse every 0.5
        // s, so a full four-slot cycle takes 2 s.
        _pulseWaitTime = CoroutineUtils.WaitForSeconds.Get(_delay / RippleCount);
        _waitForRipple = CoroutineUtils.WaitForSeconds.Get(_rippleDuration);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only players or ragdolls that hit from above register. The pulse starts only if none is
        // already running.
        if (collision.IsCollisionFromAbove(CachedTransform, 10f) &&
            GameState.IsPlayerOrRagdollCollider(collision.collider, out var characterController))
        {
            if (characterController != null)
            {
                if (characterController.IsLocalPlayer)
                {
                    _cachedLocalPlayerTransform = characterController.transform;
                }
                else
                {
                    _cachedOtherPlayerTransform = characterController.transform;
                }

                if (_pulseCoroutine == null)
                {
                    StartPulseCoroutine();
                }
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        // Starts a new cycle if none is running while a player is still cached.
        if (_pulseCoroutine == null && (HasCachedLocalPlayerTransform || HasCachedOtherPlayerTransform))
        {
            StartPulseCoroutine();
        }
    }

    private void StartPulseCoroutine()
    {
        CacheAndSetStartTIme();
        _pulseCoroutine = StartCoroutine(PulseUpdate());
    }

    /// <summary>
    /// Clears only the slot whose transform matches the leaving collider. The running coroutine
    /// sees both slots empty after its next wait and stops.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if (collision.transform == _cachedLocalPlayerTransform)
        {
            _cachedLocalPlayerTransform = null;
        }

        if (collision.transform == _cachedOtherPlayerTransform)
        {
            _cachedOtherPlayerTransform = null;
        }
    }

    private void CacheAndSetStartTIme()
    {
        // Stores the current shader time (the y component of Unity's _Time, in seconds) as
        // _Timestamp, so the shader can measure elapsed time from when pulsing began.
        _mpb.SetFloat(ShaderTimestampId, Shader.GetGlobalVector(ShaderTimeVector).y);
        _vfxMaterial.SetPropertyBlock(_mpb);
    }

    private IEnumerator<WaitForSeconds> PulseUpdate()
    {
        _vfxMaterial.GetPropertyBlock(_mpb);

        // Keep the Ripple pulse update cycle running as long as a local or remote player is on it
        while (HasCachedLocalPlayerTransform || HasCachedOtherPlayerTransform)
        {
            for (int rippleIndex = 0; rippleIndex < RippleCount; rippleIndex++)
            {
                TriggerPulse(rippleIndex);
                // The pulse is triggered before the wait, so a new cycle shows its first ripple at
                // once.
                yield return _pulseWaitTime;
                
                // If neither player is on the walkway, then just break the ripple cycle loop
                // which will exit the coroutine
                if (!HasCachedLocalPlayerTransform && !HasCachedOtherPlayerTransform)
                {
                    break;
                }
            }
        }

        // Cleared on exit so the next collision can start a fresh cycle.
        _pulseCoroutine = null;
    }

    private void TriggerPulse(int rippleIndex)
    {
        HandleRippleOpacityRoutine(rippleIndex);
        TryUpdateLastPosition();
        // The location is written after the position update. If both players have just left,
        // _lastPosition keeps the last known spot.
        _mpb.SetVector(GetShaderLocationId(rippleIndex), _lastPosition);
        _vfxMaterial.SetPropertyBlock(_mpb);

        if (HasCachedLocalPlayerTransform)
        {
            _walkwayVfxPoolInstance.PlayBurstAndReturn(_lastPosition, transform.rotation, LodLevel.Off);
        }
    }

    private void HandleRippleOpacityRoutine(int rippleIndex)
    {
        // Stops the slot's previous opacity routine so it cannot reset the new ripple's opacity.
        // For example, with a 3 s ripple and a 2 s cycle, the old routine would set 0 one second
        // into the new pulse.
        if (_rippleOpacityRoutineArray[rippleIndex] != null)
        {
            StopCoroutine(_rippleOpacityRoutineArray[rippleIndex]);
        }

        _rippleOpacityRoutineArray[rippleIndex] =
            StartCoroutine(HandlePulseOpacityRoutine(GetShaderPulseOpacityId(rippleIndex)));
    }

    private int GetShaderPulseOpacityId(int rippleIndex)
    {
        return _shaderRipplePropertiesDict[rippleIndex].OpacityId;
    }

    private int GetShaderLocationId(int rippleIndex)
    {
        return _shaderRipplePropertiesDict[rippleIndex].LocationId;
    }

    private IEnumerator<WaitForSeconds> HandlePulseOpacityRoutine(int shaderPulseOpacityId)
    {
        // Opacity is set fully on for _rippleDuration seconds and then off. Each write pushes the
        // whole shared block, including the other slots' current values.
        _mpb.SetFloat(shaderPulseOpacityId, 1f);
        _vfxMaterial.SetPropertyBlock(_mpb);
        yield return _waitForRipple;
        _mpb.SetFloat(shaderPulseOpacityId, 0f);
        _vfxMaterial.SetPropertyBlock(_mpb);
    }

    private void TryUpdateLastPosition()
    {
        // The local player's position takes priority over the other player's.
        if (_cachedLocalPlayerTransform != null)
        {
            _lastPosition = _cachedLocalPlayerTransform.position;
        }
        else if (_cachedOtherPlayerTransform != null)
        {
            _lastPosition = _cachedOtherPlayerTransform.position;
        }
    }
}
