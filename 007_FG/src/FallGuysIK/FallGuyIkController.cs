/*
 * Drives arm IK and chest lean for a character in LateUpdate, after animation has run. External
 * code sets each hand's target and turns IK on or off. LateUpdate eases the current weight toward
 * a target weight at 1/BlendDuration per second. While the weight is above zero, it leans the
 * chest child toward the hands and then solves both arms at that weight. When the hand targets are
 * beyond reach, the chest is clamped, a stretch factor is reported, and the animator's CloseHands
 * bool is cleared. When they are within reach, CloseHands is set. LOD changes can disable the
 * whole component.
 */
using FG.Common;
using FG.Common.LODs;
using UnityEngine;

namespace FallGuysIK
{
public class FallGuyIkController : MonoBehaviour
{
    [SerializeField] private FallGuysCharacterController _characterController;
    [SerializeField] private UnityEngine.Renderer _fallGuyRenderer;
    [SerializeField] [Tooltip("IK Bones in order from root to tip")] private IKBone[] _rightArmBones;
    [SerializeField] [Tooltip("IK Bones in order from root to tip")] private IKBone[] _leftArmBones;
    [SerializeField] private IKBone _chestBone;
    [SerializeField] private FallGuysCharacterInitialiser _fallGuyCharacterInitialiser;
    [SerializeField] private Animator _anim;
    [SerializeField] private float _maxReach = 5;
    /// <summary>
    /// Multiplies arm length before the chest starts leaning toward a target.
    /// </summary>
    [Range(1f, 1.5f)] public float ReachMultiplier;
    [Range(0f, 1f)] public float TargetWeight = 1;
    /// <summary>
    /// Reports zero once IK has fully blended out.
    /// </summary>
    public float StretchFactor => _currentWeight > 0 ? _stretchFactor : 0;
    public float BlendDuration = 0.2f;

    int _closeHandsBool = Animator.StringToHash("CloseHands");
    private bool _currentCloseHands = false;
    private float _stretchFactor = 0;
    
    private FABRIKSolver _rightSolver;
    private FABRIKSolver _leftSolver;

    private Vector3 _initialChestPos;
    private Vector3 _chestTarget;
    private float _currentWeight;
    private float _currentTargetWeight;

    private void Awake()
    {
        if (_fallGuyCharacterInitialiser != null)
        {
            // The initialiser is preferred and the controller is the fallback; either one resets
            // CloseHands once the animator is ready.
            _fallGuyCharacterInitialiser.ExecuteWhenInitialised(OnAnimatorInitialised);
        }
        else if (_characterController != null)
        {
            _characterController.ExecuteWhenInitialised(OnAnimatorInitialised, this);
        }

        _rightSolver = new FABRIKSolver(_rightArmBones);
        _leftSolver = new FABRIKSolver(_leftArmBones);
        _initialChestPos = _chestBone.Child.localPosition;
        _currentCloseHands = false;
        _currentWeight = 0;
        _currentTargetWeight = 0;
        // This overrides the inspector value, so IK stays off until SetIKActive(true) is called.
        TargetWeight = 0;
        _stretchFactor = 0;
    }

    private void OnAnimatorInitialised()
    {
        _anim.SetBool(_closeHandsBool, false);
    }

    public void SetIKActive(bool active) {
        TargetWeight = active ? 1 : 0;
    }

    private void SetCloseHands(bool handsClosed)
    {
        // The animator is written only when the value changes, but the tracked state updates even
        // without an animator.
        if (_anim != null && _currentCloseHands != handsClosed)
        {
            _anim.SetBool(_closeHandsBool, handsClosed);
        }
        _currentCloseHands = handsClosed;
    }

    public void UpdateLeftHandTarget(Vector3 targetPos)
    {
        if (_leftSolver != null)
        {
            _leftSolver.target = targetPos;
        }
    }
    public void UpdateRightHandTarget(Vector3 targetPos)
    {
        if (_rightSolver != null)
        {
            _rightSolver.target = targetPos;
        }
    }

    public void OnSwitchLOD(LodLevel newLOD)
    {
        // Performance overrides take precedence, so LOD changes are ignored while they apply.
        if (PerformanceManager.IsApplyingPerformanceOverrides()) {
            return;
        }

        // A null GrabMotorFunction gives null rather than false, so it changes nothing, and
        // neither does a grab in progress. IK is enabled only for LODs numbered below Low.
        if (_characterController.GrabMotorFunction?.IsPerformingGrabAction == false) {
            EnableIK((int)newLOD < (int)LodLevel.Low);
        }
    }

    public void EnableIK(bool onOff) {
        if (onOff) {
            enabled = true;
        }
        else {
            // Disabling resets both weights, so re-enabling blends in from zero; it also reopens
            // the hands.
            if (enabled) {
                _currentWeight = 0;
                _currentTargetWeight = 0;
                SetCloseHands(false);
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Finds the distance by which the target exceeds the arm's scaled length, then multiplies the
    /// whole offset vector by it. For example, with length 1, multiplier 1 and a target 3 units
    /// away, the excess is 2 and the result is 6 units long.
    /// </summary>
    private Vector3 GetReach(float solverLength, Vector3 target, Vector3 chestRestingPos) {
        var targetVector = target - chestRestingPos;
        float magVector = targetVector.magnitude;
        float reach = 0;
        if (magVector  > solverLength * ReachMultiplier) {
            reach = magVector - solverLength * ReachMultiplier;
        }

        return reach * targetVector;
    }

    private void UpdateLean() {
        
        var chestRestingPos = _chestBone.Child.parent.TransformPoint(_initialChestPos);
        var left = GetReach(_leftSolver.Length, _leftSolver.target, chestRestingPos);
        var right = GetReach(_rightSolver.Length, _rightSolver.target, chestRestingPos);
        var sum = left + right;
        float sumSqrMagnitude = sum.sqrMagnitude;
        // The squared comparison avoids a square root unless clamping is needed.
        bool outOfReach = sumSqrMagnitude > _maxReach * _maxReach;

        if (outOfReach) {
            float mag = Mathf.Sqrt(sumSqrMagnitude);
            // For example, with _maxReach 5 and a summed vector 10 long, the stretch factor is 2
            // and the vector is scaled down to length 5.
            _stretchFactor = mag / _maxReach;
            sum *= _maxReach / mag;
        } else {
            _stretchFactor = 0;
        }

        // CloseHands is kept equal to !outOfReach, and is written only when it differs.
        if (_currentCloseHands == outOfReach)
        {
            SetCloseHands(!outOfReach);
        }

        _chestTarget = chestRestingPos + sum;

        var desiredLookDir = _chestTarget - _chestBone.transform.position;
        // The chest child is placed one chest-bone length from the bone, in the direction of the
        // chest target.
        var desiredPos = _chestBone.transform.position + desiredLookDir.normalized * _chestBone.Length;
        if (_currentWeight < 1) {
            // While blending, the position is pulled back toward rest and the direction is
            // recomputed to match it.
            desiredPos = Vector3.Lerp(chestRestingPos, desiredPos, _currentWeight);
            desiredLookDir = desiredPos - _chestBone.transform.position;
        }
        _chestBone.Child.transform.SetPositionAndRotation(
        desiredPos,
        Quaternion.LookRotation(transform.forward, desiredLookDir));
    }

    private void LateUpdate()
    {
        // With BlendDuration 0.2 a full blend takes 0.2 seconds, which at 60 fps is a step of
        // about 0.083 per frame.
        _currentWeight = Mathf.MoveTowards(_currentWeight, _currentTargetWeight, Time.deltaTime * (1 / BlendDuration));

        // A new TargetWeight is adopted only after the current blend arrives, so a blend finishes
        // before it reverses.
        if (_currentTargetWeight != TargetWeight && _currentWeight == _currentTargetWeight) {
            _currentTargetWeight = TargetWeight;
        }
        
        if (_currentWeight > 0)
        {
            UpdateLean();
            _rightSolver.weight = _currentWeight;
            _leftSolver.weight = _currentWeight;
            _rightSolver.UpdateSolver();
            _leftSolver.UpdateSolver();
        } else if (_currentCloseHands) {
            SetCloseHands(false);
        }
    }
}
}
