/*
 * Pulls a follow camera in toward its target when a sphere cast hits a collider that belongs to a
 * level editor camera volume. CalculatePosition asks GetCameraDistanceFromTargetForCollision for a
 * distance, and that method casts through GetSphereCastHitForCollision. A hit picks the nearest
 * qualifying collider and copies that volume's maximum distance into _clampMaxDistance. The
 * distance state (_currentDistance, _desiredDistance and the clamp range) persists between frames,
 * so each call adjusts the previous result instead of starting fresh. ResetCameraTrapValues undoes
 * volume settings and restores the normal minimum whenever no trap applies.
 */
using Cinemachine.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCameraAvoidance : FallGuysCameraAvoidence
{
    [SerializeField]
    private LayerMask _cameraTrapLayerMask;

    [Header("Level Editor")]
    [SerializeField]
    private bool _cameraTrapPanIn = true;

    [SerializeField]
    private bool _blockCameraFromOutside = false;

    [SerializeField]
    private float _cameraTrapMinimumDistance = 4.0f;

    /// <summary>
    /// Target distance that PanInCameraToDesiredDistance eases toward during a trap.
    /// </summary>
    private float _desiredDistance;
    /// <summary>
    /// Bounds used for clamping: Awake seeds them from the base class limits, a trap raises the
    /// minimum, and a volume replaces the maximum.
    /// </summary>
    private float _clampMinDistance = 0.0f;
    private float _clampMaxDistance = 10.0f;

    private bool _cameraTrapSettingsApplied = false;

    protected override void Awake()
    {
        base.Awake();

        // Copied after base.Awake so the clamp range starts from whatever limits the base class
        // set up.
        _clampMinDistance = _minDistance;
        _clampMaxDistance = _maxDistance;
    }

    public override Vector3 CalculatePosition(Vector3 calculatedEndPos, Vector3 followTarget, float deltaTime)
    {
        // The direction is measured from the raw target, while the collision query uses the offset
        // target; the offset is added back onto the result.
        Vector3 direction = (calculatedEndPos - followTarget).normalized;
        float maxCurrentDistance = GetCameraDistanceFromTargetForCollision(calculatedEndPos, followTarget, deltaTime);

        return (followTarget + direction * maxCurrentDistance) + _sphereCastFollowOffset;
    }

    private float GetCameraDistanceFromTargetForCollision(Vector3 calculatedEndPos, Vector3 followTarget, float deltaTime)
    {
        // Changes only the local copy, so the caller's followTarget is unaffected.
        followTarget += _sphereCastFollowOffset;

        Vector3 direction = (calculatedEndPos - followTarget).normalized;
        float lastDistance = _currentDistance;

        if (GetSphereCastHitForCollision(followTarget, direction, out _hit, out Vector3 startPosition))
        {
            var hitDistance = _hit.distance - _depthHitOffset;

            _isCameraTrapping = true;

            // Taken when the offset hit distance is exactly zero, which the cast reports when the
            // sphere already overlaps the collider at its start point.
            if (hitDistance == 0)
            {
                // Casts back toward the target from _maxDistance away, so the hit lands on the
                // collider's far face; finalHit.distance is how far that face is from the ray
                // start.
                Ray r = new Ray(startPosition + (direction * _maxDistance), -direction);

                if (_hit.collider.Raycast(r, out RaycastHit finalHit, _maxDistance))
                {
                    // Example with _maxDistance 10: a far face 3 units from the ray start gives 10
                    // + 7 = 17, which is then capped at _clampMaxDistance, such as 10 or a
                    // volume's smaller maximum.
                    _desiredDistance = Mathf.Min((_maxDistance + (_maxDistance - finalHit.distance)), _clampMaxDistance);

                    if (_cameraTrapPanIn)
                        PanInCameraToDesiredDistance();
                    else
                        _currentDistance = _desiredDistance;
                }

                // While trapped, the minimum rises to _cameraTrapMinimumDistance so the final
                // clamp keeps the camera at least that far out.
                _clampMinDistance = _cameraTrapMinimumDistance;

                // This only caps growth: a distance that is increasing and has gone past the
                // volume maximum snaps to that maximum.
                if (lastDistance < _currentDistance && _currentDistance > _clampMaxDistance)
                {
                    _currentDistance = _clampMaxDistance;
                }
            }
            else if (hitDistance < _currentDistance)
            {
                // An obstruction nearer than the current distance either stops the camera at the
                // hit or is ignored, letting the camera pan out as normal.
                if (_blockCameraFromOutside)
                {
                    _currentDistance = hitDistance;
                    _clampMinDistance = _cameraTrapMinimumDistance;
                }
                else
                {
                    ResetCameraTrapValues();
                    PanOutCamera();
                }
            }
            else if (hitDistance > _currentDistance)
            {
                ResetCameraTrapValues();
                PanOutCamera();
            }
        }
        else
        {
            ResetCameraTrapValues();
            PanOutCamera();
        }

        // The upper bound here is _maxDistance; the volume maximum limits only the trap branch
        // above.
        _currentDistance = Mathf.Clamp(_currentDistance, _clampMinDistance, _maxDistance);

        Cinemachine.Utility.Damper.Damp(_currentDistance, 1.0f, deltaTime);

        return _currentDistance;
    }

    private bool GetSphereCastHitForCollision(Vector3 followTarget, Vector3 direction, out RaycastHit raycastHit,
        out Vector3 startPosition)
    {
        var queryTriggerInteraction =
            _collideWithTriggers ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore;

        // While avoiding or trapping the radius doubles, so a collider already being reacted to
        // keeps being hit across a wider margin.
        float sphereCastRadius = _isAvoiding || _isCameraTrapping ? _sphereCastRadius * 2 : _sphereCastRadius;

        // Starts the cast the sphere's radius plus 0.1 out from the target along the direction,
        // and reports that point so the zero-distance branch can build its reverse ray from it.
        var pos = followTarget + (direction * (sphereCastRadius + 0.1f));
        startPosition = pos;

        int hitCount = Physics.SphereCastNonAlloc(pos,
            sphereCastRadius,
            direction,
            _sphereCastBuffer,
            _maxDistance,
            _cameraTrapLayerMask.value,
            queryTriggerInteraction);

        bool foundGoodCollider = false;
        raycastHit = default;

        // A null or empty tag lets every collider pass the tag test.
        bool usingTag = !string.IsNullOrEmpty(_collideOnlyWithTag);

        for (int i = 0; i < hitCount; i++)
        {
            bool isGoodCollider = (!usingTag || _sphereCastBuffer[i].collider.CompareTag(_collideOnlyWithTag));
            // A hit counts only if its transform's root carries a LevelEditorCameraVolume;
            // colliders without one are skipped.
            var cameraVolume = _sphereCastBuffer[i].transform.root.GetComponent<LevelEditorCameraVolume>();
            bool isNotNull = cameraVolume.IsNotNull();

            if (isGoodCollider && isNotNull)
            {
                // Keeps the nearest qualifying hit. Settings are applied each time a nearer hit
                // replaces the previous one, so the last settings applied belong to the nearest.
                if (foundGoodCollider == false || raycastHit.distance > _sphereCastBuffer[i].distance)
                {
                    foundGoodCollider = true;
                    raycastHit = _sphereCastBuffer[i];
                    ApplyCameraVolumeSettings(cameraVolume);
                }
            }
        }

        return foundGoodCollider;
    }

    private void ResetCameraTrapValues()
    {
        if (_cameraTrapSettingsApplied)
            ResetSettings();

        // Set after ResetSettings may already have restored _clampMaxDistance to _maxDistance.
        _desiredDistance = _clampMaxDistance;
        _isCameraTrapping = false;
        _clampMinDistance = _minDistance;
    }

    /// <summary>
    /// Stores the volume's maximum as the upper clamp and flags it so that ResetSettings undoes it
    /// later.
    /// </summary>
    public void ApplyCameraVolumeSettings(LevelEditorCameraVolume cv)
    {
        _clampMaxDistance = cv.MaxCameraDistance;
        _cameraTrapSettingsApplied = true;
    }

    public void ResetSettings()
    {
        _clampMaxDistance = _maxDistance;
        _cameraTrapSettingsApplied = false;
    }

    /// <summary>
    /// The final clamp in GetCameraDistanceFromTargetForCollision uses the new value at once;
    /// _clampMaxDistance picks it up only in ResetSettings.
    /// </summary>
    public void SetMaxDistance(float v)
    {
        _maxDistance = v;
    }
    
    /// <summary>
    /// _clampMinDistance picks this up the next time ResetCameraTrapValues runs.
    /// </summary>
    public void SetMinDistance(float v)
    {
        _minDistance = v;
    }


    protected void PanInCameraToDesiredDistance()
    {
        // Uses Time.deltaTime instead of the deltaTime passed to CalculatePosition; for example,
        // speed 5 at 60 fps closes about 8% of the gap each frame.
        _currentDistance = Mathf.Lerp(_currentDistance, _desiredDistance, Time.deltaTime * _pullBackSpeed);
    }
}
