using FG.Common.Character;
using RootMotion.FinalIK;
using UnityEngine;

///
/// Controls the FinalIk setup, and keeps it in sync with fallguy target positions
///
[RequireComponent(typeof(FullBodyBipedIK))]
public class FinalIKController : MonoBehaviour
{
    [SerializeField] private FallGuysCharacterController _characterController;
    [SerializeField] Renderer _fallGuyRenderer;

    private FullBodyBipedIK _fbik;

    [Tooltip("If false, ragdoll will be applied on normal animation pose, and then IK will be applied over that. If true, then IK will be applied first, and then ragdoll constraints etc will run after that")]
    public bool ApplyRagdollAfterIK = false;
    public float BlendDuration = 0.2f;

    private float _desiredWeight = 0;
    private RagdollController _ragdollController;
    private Transform _rightHandTarget;
    private Transform _leftHandTarget;

    private void Awake()
    {
        _fbik = GetComponent<FullBodyBipedIK>();
        // The ragdoll is looked up among the parent's children, so this object needs a parent.
        _ragdollController = transform.parent.GetComponentInChildren<RagdollController>();
        if (_ragdollController != null && ApplyRagdollAfterIK)
        {
            // When ApplyRagdollAfterIK is set, IK is solved from the ragdoll's pose-read callback;
            // it relies on the ragdoll controller calling it.
            _ragdollController.OnReadAnimationPose += OnReadAnimationPose;
        }

        //using pair of objects since its easier to be correct about setting/clearing the states, when they are separated from the values of the rest of the solver
        _rightHandTarget = new GameObject("RightHandTarget").transform;
        _leftHandTarget = new GameObject("LeftHandTarget").transform;

        //Need to be child of object painted on, otherwise interpolation seems to become delayed, and bounces a bit
        _rightHandTarget.parent = _leftHandTarget.parent = transform;

        _fbik.solver.leftHandEffector.target = _leftHandTarget;
        _fbik.solver.rightHandEffector.target = _rightHandTarget;

        //Always initalise to having no effect, we can manually call SetIKActive if we want it to have an effect by default
        _fbik.solver.IKPositionWeight = 0;
        // Without a character controller both IK and this component are turned off, so LateUpdate,
        // which uses the controller, never runs.
        if (_characterController == null)
        {
            _fbik.enabled = false;
            this.enabled = false;
        }
        else
        {
            //For remote clients, we want to use remote authority to enable us to finetune as necessary, such as not rendering IK if fallguy is off-screen
            // That said, only 1 iteration needed to attach it appropriately
            if (!_characterController.IsControlledLocally && !_characterController.GameState.IsGameServer)
            {
                _fbik.solver.iterations = 1;
            }

            _fbik.enabled = false;
            SetIKActive(false);
        }
    }

    private void OnDestroy( )
    {
        if (_ragdollController != null && ApplyRagdollAfterIK)
        {
            _ragdollController.OnReadAnimationPose -= OnReadAnimationPose;
        }
    }

    //solve final IK last so that all hand animations have been played beforehand
    private void LateUpdate()
    {
        //Either on server, or when rendered on remote client
        if (_characterController.GameState.IsGameServer || _fallGuyRenderer.isVisible)
        {
            // The weight moves toward the desired value at 1/BlendDuration per second. For
            // example, with 0.2 seconds, going from 0 to 1 takes 0.2 seconds.
            _fbik.solver.IKPositionWeight = Mathf.MoveTowards(_fbik.solver.IKPositionWeight, _desiredWeight, Time.deltaTime * (1f / BlendDuration));
            // The solver stays enabled only while the weight is above zero, so a fully faded-out
            // IK costs nothing.
            _fbik.enabled = _fbik.solver.IKPositionWeight > 0;
        }
        else
        {
            // Off-screen on a client the solver is switched off, but the weight keeps its value.
            _fbik.enabled = false;
        }
    }

    /// Sets whether at runtime we want to apply IK or not.  We gradually set it, in case we toggle it multiple times in a very short interval
    public void SetIKActive(bool active)
    {
        _desiredWeight = active ? 1 : 0;
    }

    public void UpdateLeftHandTarget(Vector3 worldPos)
    {
        _leftHandTarget.transform.position = worldPos;
    }

    public void UpdateRightHandTarget(Vector3 worldPos)
    {
        _rightHandTarget.transform.position = worldPos;
    }

    private void OnReadAnimationPose( )
    {
        // The ragdoll callback only solves while the solver is enabled, which LateUpdate decides.
        if (!_fbik.enabled) return;
        _fbik.UpdateSolverExternal();
    }
}
