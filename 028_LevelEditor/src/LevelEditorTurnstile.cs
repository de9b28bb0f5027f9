/*
 * Runs a turnstile whose child rigidbodies keep their motion across freezes. Freezing records each
 * body's velocities by index, and unfreezing restores them. StartActiveObject snaps the bodies to
 * the placed rotation. For a new state it also scales the masses and starts a coroutine that
 * unfreezes the bodies once the object is active and the game is playing. EndActiveObject restores
 * the masses, freezes the bodies and snaps the rotation. ResetActiveObject zeroes the recorded
 * velocities, so the next unfreeze starts from rest.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.Serialization;

public class LevelEditorTurnstile : LevelEditorActiveObjectBase, IParameterWeightResponder
{
    public HingeJoint HingeJoint { get => _hingeJoint; }

    [SerializeField]
    [FormerlySerializedAs("HingeJoint")]
    private HingeJoint _hingeJoint;

    private float _weightMultiplier = 1f;
    private Rigidbody[] _rigidbodies;
    
    /// <summary>
    /// These lists are matched to _rigidbodies by index and sized in Awake.
    /// </summary>
    private readonly List<Vector3> _velocities = new List<Vector3>();
    private readonly List<Vector3> _angularVelocities = new List<Vector3>();
    /// <summary>
    /// Original masses, so every start scales from the original rather than from an earlier result.
    /// </summary>
    private readonly Dictionary<Rigidbody, float> _weights = new Dictionary<Rigidbody, float>();

    protected override void Awake()
    {
        base.Awake();
        _rigidbodies = GetComponentsInChildren<Rigidbody>();

        _angularVelocities.Clear();
        _velocities.Clear();
        _weights.Clear();

        foreach (var rigidbody in _rigidbodies)
        {
            _angularVelocities.Add(Vector3.zero);
            _velocities.Add(Vector3.zero);
            _weights.Add(rigidbody, rigidbody.mass);

            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
            // The bodies start frozen with gravity off, and this class never turns gravity back
            // on.
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
        }
    }

    public void SetWeight(float weightMultiplier)
    {
        _weightMultiplier = weightMultiplier;
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        // The rotation is snapped whether newState is true or false.
        SetPlacedRotation();
        if (newState)
        {
            ApplyWeightMultiplier();
            StartCoroutine(DisableKinematicOnRoundStart());
        }
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();
        ResetWeight();
        SetIsKinematic(true);
        SetPlacedRotation();
    }

    private void SetPlacedRotation()
    {
        foreach (var rigidbody in _rigidbodies)
        {
            // Every body gets the same placed rotation.
            rigidbody.transform.rotation = GetPlacedRotation();
        }
    }

    private void SetIsKinematic(bool kinematic)
    {
        // Recording runs before the loop below sets the bodies kinematic.
        RecordOrApplyVelocity(kinematic);

        foreach (var rigidbody in _rigidbodies)
        {
            rigidbody.isKinematic = kinematic;
        }
    }

    private IEnumerator DisableKinematicOnRoundStart()
    {
        // Waits until IsObjectCurrentlyActiveAndGamePlaying returns true before unfreezing.
        yield return CoroutineUtils.WaitUntil(IsObjectCurrentlyActiveAndGamePlaying);
        SetIsKinematic(false);
    }

    private void RecordOrApplyVelocity(bool kinematic)
    {
        if (!kinematic)
        {
            for (var i = 0; i < _rigidbodies.Length; i++)
            {
                // Restores the values stored at the last freeze, or zero after
                // ClearRecordedVelocity.
                _rigidbodies[i].velocity = _velocities[i];
                _rigidbodies[i].angularVelocity = _angularVelocities[i];
            }
        }
        else
        {
            for (var i = 0; i < _rigidbodies.Length; i++)
            {
                _velocities[i] = _rigidbodies[i].velocity;
                _angularVelocities[i] = _rigidbodies[i].angularVelocity;
            }
        }
    }

    private void ApplyWeightMultiplier()
    {
        for (var i = 0; i < _rigidbodies.Length; ++i)
        {
            if (_weights.TryGetValue(_rigidbodies[i], out var weight))
            {
                var newWeight = weight * _weightMultiplier;
                // The mass is written only when it actually differs from the target.
                if(!Mathf.Approximately(_rigidbodies[i].mass, newWeight))
                {
                    _rigidbodies[i].mass = newWeight;
                }
            }
        }
    }

    private void ResetWeight()
    {
        for (var i = 0; i < _rigidbodies.Length; ++i)
        {
            // Every body collected in Awake has an entry, so the direct lookup finds it.
            _rigidbodies[i].mass = _weights[_rigidbodies[i]];
        }
    }

    public void ClearRecordedVelocity()
    {
        //clear the velocity cached the last time the object was made kinematic
        for (var i = 0; i < _velocities.Count; i++)
        {
            _velocities[i] = Vector3.zero;
        }
        for (var i = 0; i < _angularVelocities.Count; i++)
        {
            _angularVelocities[i] = Vector3.zero;
        }
    }

    public override void ResetActiveObject()
    {
        ClearRecordedVelocity();
    }
}
