/*
 * Serializable speed boost settings with two runtime multipliers that scale the move speed and
 * duration its properties report.
 */
using System;

using UnityEngine;

[Serializable]
public class SpeedBoostData
{
    public string ID => _ID;

    /// <summary>
    /// The serialized multiplier scaled by the runtime extra; for example, 1.2 with an extra of 1.5
    /// gives 1.8.
    /// </summary>
    public float MoveSpeedMultiplier => _moveSpeedMultiplier * MoveSpeedExtraMultiplierValue;

    public float TurnSpeedMultiplier => _turnSpeedMultiplier;

    public float InstantVelocityBoost => _instantVelocityBoost;

    public bool AllowsStacking => _allowsStacking;

    public float DurationExtraMultiplier { get; set; } = 1;
    /// <summary>
    /// For example, a 3 second duration with an extra of 1.5 lasts 4.5 seconds.
    /// </summary>
    public float ActualDuration => _duration * DurationExtraMultiplier;

    public float MoveSpeedExtraMultiplierValue { get; set; } = 1;

    [SerializeField]
    private string _ID = null;

    [SerializeField]
    private float _moveSpeedMultiplier = 1;

    [SerializeField]
    private float _turnSpeedMultiplier = 1;

    [SerializeField, Range(1.0f, 2.0f)]
    private float _instantVelocityBoost = 1;

    [SerializeField, Tooltip("Can this speed boost stack? Disable this feature for legacy levels Speed Arches")]
    private bool _allowsStacking = true;

    [Tooltip("How long it should last until it expires")]
    [SerializeField]
    private float _duration = 0;

    /// <summary>
    /// Copies the serialized fields and both runtime multipliers into a separate object, so the
    /// copy's multipliers can change without touching the source.
    /// </summary>
    public SpeedBoostData(in SpeedBoostData other)
    {
        _ID = other._ID;
        _moveSpeedMultiplier  = other._moveSpeedMultiplier;
        _turnSpeedMultiplier = other._turnSpeedMultiplier;
        _instantVelocityBoost = other._instantVelocityBoost;
        _allowsStacking = other._allowsStacking;
        _duration = other._duration;
        DurationExtraMultiplier = other.DurationExtraMultiplier;
        MoveSpeedExtraMultiplierValue = other.MoveSpeedExtraMultiplierValue;
    }
}
