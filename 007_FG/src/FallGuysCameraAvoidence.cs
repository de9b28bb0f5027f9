using UnityEngine;

/// <summary>
/// Keeps the follow camera out of geometry: a sphere cast from the follow target towards the
/// camera's wanted position pulls the camera in to the nearest hit, and with nothing in the way the
/// camera pans back out to the maximum distance. The maximum can be scaled for a while (speed
/// boosts, close shots) and reset.
/// </summary>
public class FallGuysCameraAvoidence : MonoBehaviour
{
    [SerializeField] protected float _minDistance = 1f;
    [SerializeField] protected float _maxDistance = 10f;
    [SerializeField] protected float _sphereCastRadius = 0.3f;
    [SerializeField] protected Vector3 _sphereCastFollowOffset = Vector3.zero;
    [SerializeField] protected float _depthHitOffset = 0.1f;
    [SerializeField] protected float _pullBackSpeed = 2f;
    [SerializeField] protected LayerMask _collisionLayerMask;
    [SerializeField] protected bool _collideWithTriggers = false;
    [SerializeField] protected string _collideOnlyWithTag = string.Empty;
    [SerializeField] private int _maxSphereCastHits = 8;

    protected float _currentDistance;
    protected RaycastHit _hit;
    protected RaycastHit[] _sphereCastBuffer;
    protected bool _isAvoiding;
    protected bool _isCameraTrapping;

    private float _initialMaxDistance;

    public float CurrentDistanceMultiplier { get; private set; } = 1f;

    protected virtual void Awake()
    {
        _initialMaxDistance = _maxDistance;
        _currentDistance = _maxDistance;
        _sphereCastBuffer = new RaycastHit[_maxSphereCastHits];
    }

    /// <summary>
    /// Scales the maximum distance set in the inspector; 1 restores it.
    /// </summary>
    public void SetMaxDistanceMultiplier(float multiplier)
    {
        CurrentDistanceMultiplier = multiplier;
        _maxDistance = _initialMaxDistance * multiplier;
    }

    public void ResetMaxDistance()
    {
        SetMaxDistanceMultiplier(1f);
    }

    /// <summary>
    /// Where the camera goes this step: on the line from the (offset) follow target towards the
    /// wanted position, at the avoided distance.
    /// </summary>
    public virtual Vector3 CalculatePosition(Vector3 calculatedEndPos, Vector3 followTarget, float deltaTime)
    {
        followTarget += _sphereCastFollowOffset;
        Vector3 direction = (calculatedEndPos - followTarget).normalized;

        var queryTriggerInteraction = _collideWithTriggers ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore;
        int hitCount = Physics.SphereCastNonAlloc(followTarget, _sphereCastRadius, direction, _sphereCastBuffer, _maxDistance,
            _collisionLayerMask.value, queryTriggerInteraction);

        bool usingTag = !string.IsNullOrEmpty(_collideOnlyWithTag);
        _isAvoiding = false;
        for (int i = 0; i < hitCount; i++)
        {
            if (usingTag && !_sphereCastBuffer[i].collider.CompareTag(_collideOnlyWithTag))
                continue;

            if (!_isAvoiding || _sphereCastBuffer[i].distance < _hit.distance)
            {
                _hit = _sphereCastBuffer[i];
                _isAvoiding = true;
            }
        }

        if (_isAvoiding)
        {
            // Geometry in the way snaps the camera in at once; moving out again is gradual.
            _currentDistance = Mathf.Min(_currentDistance, _hit.distance - _depthHitOffset);
        }
        else
        {
            PanOutCamera();
        }

        _currentDistance = Mathf.Clamp(_currentDistance, _minDistance, _maxDistance);
        return followTarget + direction * _currentDistance;
    }

    protected void PanOutCamera()
    {
        _currentDistance = Mathf.Lerp(_currentDistance, _maxDistance, Time.deltaTime * _pullBackSpeed);
    }
}
