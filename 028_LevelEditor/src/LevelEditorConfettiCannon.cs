/*
 * Fires a confetti and smoke burst from a level editor object on a repeating timer while the
 * object is active. Start and SetStartDelay load the countdown with the start delay. Update counts
 * it down on each active frame; once it drops below zero, PlayVFX plays both effects and reloads
 * the countdown with the next delay. That delay is either fixed or drawn from a range, and may be
 * scaled by round progress. Ending the active state stops and clears both effects.
 */
using UnityEngine;
using UnityEngine.Events;
using Events;

public class LevelEditorConfettiCannon : LevelEditorActiveObjectBase, 
    IParameterTiltResponder, IParameterStartDelayResponder, IParameterCooldownResponder, IParameterTriggerableResponder
{
    [Header("References")]
    [SerializeField]
    private ParticleSystem _confettiVFX;

    [SerializeField]
    private ParticleSystem _smokeVFX;

    [Header("Events")]
    public UnityEvent onSpawn;

    [SerializeField]
    private float _startDelay = 2f;

    public float _delayInSecondsFixed = 1f;
    public Util.FloatRange _delayInSecondsRange = new Util.FloatRange(1, 2);
    public bool _isRandomCooldown = false;
    /// <summary>
    /// Seconds left before the next burst; seeded from _startDelay and refilled by each burst.
    /// </summary>
    private float _timeUntilNextSpawn = 1f;
    private Vector3 _tiltEuler = Vector3.zero;
    private float _powerMultiplier = 1f;

    /// <summary>
    /// When set, round-progress scaling is skipped and delays are used exactly as given.
    /// </summary>
    [SerializeField]
    private bool _useConstantDelays;

    [SerializeField]
    private Levels.Obstacles.COMMON_RoundProgressValueScaler _delayTimeScaler;

    private bool _plannedSpawn;

    protected override void Start()
    {
        base.Start();
        ResetStartDelay();
    }

    private void Update()
    {
        if (!IsObjectCurrentlyActive()) 
        {
            return;
        }

        _timeUntilNextSpawn -= Time.deltaTime;
        // The test is strictly below zero: with a 2 second start delay, the first burst comes on
        // the first frame where more than 2 seconds of active time have built up.
        if (_timeUntilNextSpawn < 0f)
        {
            PlayVFX();            
        }
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();

        StopAndClearVFX();
    }

    // Return a random cooldown with a updated scale value 
    private float GetNextScaledRandomDelayTime()
    {
        // Example: a fixed delay of 1 with UpdateScalar 0.5 gives the next burst in 0.5 seconds;
        // with _useConstantDelays set, or no scaler, it stays 1.
        float updateScalar = 1f;
        if (!_useConstantDelays && Albenia.Framework.Helpers.IsNotNull(_delayTimeScaler))
        {
            updateScalar = _delayTimeScaler.UpdateScalar;
        }

        if (_isRandomCooldown)
        {
            return _delayInSecondsRange.RandomValueInRange * updateScalar;
        }
        else
        {
            return _delayInSecondsFixed * updateScalar;
        }
    }

    public void SetTilt(Vector3 TiltEuler)
    {
        _tiltEuler = TiltEuler;
    }

    public void SetPower(float powerMultiplier)
    {
        _powerMultiplier = powerMultiplier;
    }

    #region Fire Rate Modification

    public void SetFireRate(float rate)
    {
        // SetFireRate and SetCooldown write the same two fields, as do SetRandomFireRate and
        // SetRandomCooldown.
        _isRandomCooldown = false;
        _delayInSecondsFixed = rate;
    }

    public void SetRandomFireRate(float min, float max)
    {
        _isRandomCooldown = true;
        _delayInSecondsRange = new Util.FloatRange(min, max);
    }

    public float GetFireRate()
    {
        return _delayInSecondsFixed;
    }

    #endregion


    #region Start Delay Modification

    public void SetStartDelay(float startDelay)
    {
        _startDelay = startDelay;
        ResetStartDelay();
    }

    public void ResetStartDelay()
    {
        _timeUntilNextSpawn = _startDelay;  
    }

    #endregion

    #region Cooldown Modification

    public void SetRandomCooldown(float minCooldown, float maxCooldown)
    {
        _isRandomCooldown = true;
        _delayInSecondsRange = new Util.FloatRange(minCooldown, maxCooldown);
    }

    public void SetCooldown(float cooldown)
    {
        _isRandomCooldown = false;
        _delayInSecondsFixed = cooldown;
    }

    #endregion

    private void PlayVFX()
    {
        // The confetti object is activated first so Play can run even if the object had been
        // deactivated.
        _confettiVFX.gameObject.SetActive(true);
        _confettiVFX.Play();

        // The smoke VFX should not activate the gameObject
        _smokeVFX.Play();

        _timeUntilNextSpawn = GetNextScaledRandomDelayTime();
        // The next delay is still computed before a single-shot cannon disables itself.
        if (triggerOnce)
        {
            DisableActiveObject();
        }
    }

    private void StopAndClearVFX()
    {
        _confettiVFX.Clear();
        _confettiVFX.Stop();

        // Smoke has children that would not get cleared otherwise
        _smokeVFX.Clear();
        _smokeVFX.Stop();
    }

    private bool triggerOnce = false;
    public void SetTriggerable(bool triggerableOnce)
    {
        triggerOnce = triggerableOnce;
    }
}
