/*
 * Puts a placeable's child rigidbodies under physics only while the object is active. Awake
 * records each body's original mass. StartActiveObject turns on simulation and gravity, recomputes
 * the respawn delay and scales the masses by the multiplier from SetWeight. EndActiveObject
 * restores the masses and freezes the bodies. ResetActiveObject moves the object back to its
 * placed pose. The respawn delay is zero when the object is snapped or has ground below it, and
 * otherwise MovableObjectFreeFallRespawnWait.
 */
using System.Collections.Generic;
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

public class LevelEditorMovableObject : LevelEditorActiveObjectBase, IParameterWeightResponder
{
    /// <summary>
    /// Offset handed to SetMapBoundsMinYOffset for the placeable's map bounds.
    /// </summary>
    private const float MovableObjectMinYPositionOffset = 4f;
    private const float MovableObjectFreeFallRespawnWait = 2f;
    private const float MovableObjectFreeFallRaycastOffset = 0.25f;
    private const float MovableObjectFreeFallSphereCastLength = 15f;
    private const float MovableObjectFreeFallSphereCastRadius = 1f;

    private Rigidbody[] _rigidbodies;
    private COMMON_SelfRespawner _selfRespawner;
    /// <summary>
    /// A new value only takes effect on the next StartActiveObject.
    /// </summary>
    private float _weightMultiplier = 1f;
    /// <summary>
    /// Masses are always scaled from these originals, so repeated starts do not compound. For
    /// example, mass 2 with multiplier 1.5 becomes 3 on every start.
    /// </summary>
    private readonly Dictionary<Rigidbody, float> _weights = new Dictionary<Rigidbody, float>();

    protected override void Awake()
    {
        base.Awake();

        _rigidbodies = GetComponentsInChildren<Rigidbody>();
        foreach (var rigidbody in _rigidbodies)
        {
            _weights.Add(rigidbody, rigidbody.mass);
        }

        _selfRespawner = GetComponent<COMMON_SelfRespawner>();
        if (_placeableObject.IsNotNull())
        {
            _placeableObject.SetMapBoundsMinYOffset(MovableObjectMinYPositionOffset);
            // The delay is computed once at placement and again at every start, because snapping
            // or the surroundings may have changed.
            UpdateRespawnDelay();
        }
    }

    public void SetWeight(float weightMultiplier)
    {
        _weightMultiplier = weightMultiplier;
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        SetIskinematic(false);
        UpdateRespawnDelay();
        ApplyWeightMultiplier();
    }

    public override void EndActiveObject()
    {
        ResetWeight();
        SetIskinematic(true);
        base.EndActiveObject();
    }

    public override void ResetActiveObject()
    {
        // Only the pose is restored; kinematic state, velocities and masses are left as they are.
        transform.position = GetPlacedPosition();
        transform.rotation = GetPlacedRotation();
    }

    public override void CopyActiveObjectStartState(LevelEditorActiveObjectBase original)
    {
        base.CopyActiveObjectStartState(original);
        SetIskinematic(true);
    }

    public void SetIskinematic(bool kinematic)
    {
        foreach (var rigidbody in _rigidbodies)
        {
            rigidbody.isKinematic = kinematic;
            // Gravity is off whenever the bodies are kinematic and on whenever they are simulated.
            rigidbody.useGravity = !kinematic;
        }
    }

    private void ApplyWeightMultiplier()
    {
        for(var i = 0; i < _rigidbodies.Length; ++i)
        {
            if (_weights.TryGetValue(_rigidbodies[i], out var weight))
            {
                var newWeight = weight * _weightMultiplier;
                // The mass is written only when it actually differs from the target.
                if (!Mathf.Approximately(_rigidbodies[i].mass, newWeight))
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

    private void UpdateRespawnDelay()
    {
        // Without a respawner or a placeable object, the delay is left untouched.
        if (_selfRespawner.IsNull() || _placeableObject.IsNull())
        {
            return;
        }

        //no respawn wait if placed on another object
        if(_placeableObject.IsSnapped)
        {
            _selfRespawner.SetRespawnWait(0);
        }
        else
        {
            var centerOfMass = Vector3.zero;
            // The centers of mass of all child bodies are averaged.
            for (var i = 0; i < _rigidbodies.Length; ++i)
            {
                centerOfMass += _rigidbodies[i].worldCenterOfMass;
            }
            centerOfMass /= _rigidbodies.Length;

            //sphere cast below center of mass of object below
            var raycastOrigin = centerOfMass + Vector3.down * (centerOfMass.y - _placeableObject.ColliderBounds.min.y + MovableObjectFreeFallRaycastOffset);
            // The cast starts just under the collider's bottom. For example, with center y 5 and
            // bounds min y 3, the origin drops by 5 - 3 + 0.25 = 2.25, to y 2.75. A radius 1
            // sphere is then cast 15 units down against all layers, ignoring triggers. Any hit
            // gives 0 delay; otherwise the delay is 2 seconds.
            var respawnWait = Physics.SphereCast(raycastOrigin, MovableObjectFreeFallSphereCastRadius, Vector3.down, out _, MovableObjectFreeFallSphereCastLength, Physics.AllLayers, QueryTriggerInteraction.Ignore) ? 0 : MovableObjectFreeFallRespawnWait;
            _selfRespawner.SetRespawnWait(respawnWait);
        }
    }
}
