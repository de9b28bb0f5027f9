/*
 * Stress-test driver that steers a player character between random destinations. A destination is
 * a point dropped onto the ground inside a randomly chosen volume tagged "BotNavigationVolume", or
 * a random point in a fallback bounds box when no such volume exists. Each physics step, while the
 * game is playing and the character can move, it requests a move toward the destination. It also
 * requests jumps from look-ahead raycasts, and picks a new destination on arrival or timeout. A
 * once-per-second check counts slow samples and picks a new destination when the character seems
 * stuck. The scene camera is turned to look at the character every LateUpdate.
 */
using UnityEngine;
using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;

namespace BrisaRa
{
    public class StressTestCharacterController : FGBehaviour
    {
        public FallGuysCharacterController fallGuysCharacterController;
        public Rigidbody playerRigidBody;

        [SerializeField]
        private float _MinDesiredMovespeed = 0.5f;

        [SerializeField]
        private float _MaxDesiredMovespeed = 1.0f;

        [SerializeField]
        private float _NavigationArrivalThreshold = 5.0f;

        [SerializeField]
        private float _NavigationTimeout = 20.0f;   // If we don't get somewhere within this time, pick another destination

        /// <summary>
        /// A value of Vector3.zero is treated by _steerPlayerCharacter as "no destination" and
        /// skips steering.
        /// </summary>
        private Vector3 _LocalPlayerDestination = new Vector3();
        /// <summary>
        /// Negative infinity marks that no destination has been picked yet; FixedUpdate picks the
        /// first one when it sees this value.
        /// </summary>
        private float _LastChoseDestination = float.NegativeInfinity;
        private float _CurrentDesiredMovespeed = 0.0f;

        private GameObject[] NavigationVolumes;

        /// <summary>
        /// Counts one-second samples with low speed since the last destination was picked. The
        /// samples do not have to be consecutive.
        /// </summary>
        private int BlockedSamples = 0;

        GameObject currentVolume = null;

        [Header("Navigation Bounds (fallback)")]
        [SerializeField]
        private Vector3 _NavigationBoundsMin = new Vector3(-18.0f, 0.5f, -18.0f);
        [SerializeField]
        private Vector3 _NavigationBoundsMax = new Vector3(58.0f, 0.5f, 58.0f);

        public bool OverrideMovement = false;

        private void Awake()
        {
            // Overwrites whatever was assigned in the inspector with the components on this
            // GameObject.
            fallGuysCharacterController = GetComponent<FallGuysCharacterController>();
            playerRigidBody = GetComponent<Rigidbody>();
        }

        // Use this for initialization
        void Start()
        {
            // Volumes are collected once, so tagged volumes created later are never used.
            NavigationVolumes = GameObject.FindGameObjectsWithTag("BotNavigationVolume");

            // Called by method name, so renaming CheckBlockage would silently stop the check. It
            // first runs after 1 s and then every 1 s.
            InvokeRepeating("CheckBlockage", 1.0f, 1.0f);
        }

        void LateUpdate()
        {
            _updateCamera();
        }

        void _updateCamera()
        {
            Camera cam = FindObjectOfType<Camera>();
            cam.transform.LookAt(CachedTransform);
        }

        private void FixedUpdate()
        {
            if (!IsAllowedToBeMoving())
                return;

            // Delays the first pick until movement is first allowed.
            if (_LastChoseDestination == float.NegativeInfinity)
                PickNewDestination();

            _steerPlayerCharacter();

            _jumpIfDesired();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "BotNavigationVolume")
            {
                currentVolume = other.gameObject;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (currentVolume == other.gameObject)
            {
                currentVolume = null;
            }
        }

        private bool IsAllowedToBeMoving()
        {
            if (!GameState.IsGamePlaying)
                return false;

            if (!fallGuysCharacterController.CanMove)
                return false;

            if (OverrideMovement)
                return false;

            return true;
        }

        private void _steerPlayerCharacter()
        {
            Vector3 desiredMove = _LocalPlayerDestination - playerRigidBody.position;

            // Skips steering when no destination is set or the character is exactly on it.
            if (_LocalPlayerDestination == Vector3.zero || desiredMove.sqrMagnitude == 0.0f)
                return;

            Vector3 newMove = desiredMove.sqrMagnitude > 0.0f ? desiredMove.normalized : Vector3.zero;

            // Movement is only requested while grounded; in the air the last requested move task
            // is not changed here.
            if (fallGuysCharacterController.IsTouchingGround && desiredMove.sqrMagnitude > 0.0f)
            {
                Vector3 inputDirection = desiredMove.normalized;

                var taskMove = fallGuysCharacterController.MotorAgent.GetTask<MotorTaskMove>();
                taskMove.isRequested = true;
                taskMove.DesiredMove = inputDirection;
            }

            // Example: picked at t = 10 s with the default 20 s timeout; a new destination is
            // picked once t passes 30 s, or sooner if within 5 units of the target.
            if(Vector3.Distance(CachedTransform.position, _LocalPlayerDestination) < _NavigationArrivalThreshold ||
                Time.time > (_LastChoseDestination + _NavigationTimeout))
            {
                PickNewDestination();
            }
        }

        private void CheckBlockage()
        {
            if (!IsAllowedToBeMoving())
                return;

            // A squared speed under 0.25 means a speed under 0.5 units per second.
            if(playerRigidBody.velocity.sqrMagnitude < 0.25f)
            {
                BlockedSamples++;
            }
                
            // Triggers on the fourth slow sample. The counter is only reset when a destination is
            // successfully picked, so this can repeat every second until then.
            if(BlockedSamples > 3)
            {
                Log("We seem stuck - picking new destination.");
                PickNewDestination();
            }
        }

        private void _jumpIfDesired()
        {
            // Jumps are only requested while grounded.
            if (!fallGuysCharacterController.IsTouchingGround)
                return;

            
            MotorAgent agent = fallGuysCharacterController.MotorAgent;

            var taskJump = agent.GetTask<MotorTaskJump>();

            // Jump to a sufficient height to step up a standard step
            float jumpLookAheadTime = 0.2f; // A fixed approximate for now
            // Estimates where the character will be 0.2 s ahead at its current velocity.
            Vector3 lookAheadStart = CachedTransform.position + (playerRigidBody.velocity * jumpLookAheadTime);

            // Step and gap checks only run above 4 units per second (squared, 16).
            bool shouldJumpLookingUp = playerRigidBody.velocity.sqrMagnitude > (4.0f * 4.0f);

            // Ignores the Player and NotGrabbable layers, so the character does not detect itself
            // or other players.
            int layerMask = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));

            RaycastHit hit;

            // The ray starts 3 units above the look-ahead point and reaches 2 units down. A hit
            // means something stands 1 to 3 units above that point, which is treated as a step to
            // climb.
            if (shouldJumpLookingUp && Physics.Raycast(lookAheadStart + (Vector3.up * 3.0f), Vector3.down, out hit, 2.0f, layerMask, QueryTriggerInteraction.Ignore))
            {
                LogFormat("Jumping to climb a step, object hit was {0}", hit.collider.name);

                taskJump.isRequested = true;
            }
            else if (shouldJumpLookingUp && !Physics.Raycast(lookAheadStart + (Vector3.up), Vector3.down, out hit, 2.0f, layerMask, QueryTriggerInteraction.Ignore))
            {
                Log("Jumping to cross a gap");

                taskJump.isRequested = true;
            }
            else if (Random.value < 0.001f)
            {
                // Wasn't blocked, but randomly jump for the hell of it
                Log("Jumping for the hell of it");

                taskJump.isRequested = true;
            }
            
        }

        void PickRandomDestinationInVolume(GameObject volume)
        {
            // Each navigation volume needs a BoxCollider.
            var boxCollider = volume.GetComponent<BoxCollider>();

            // Picks a random x and z inside the box at its top face, then casts straight down to
            // land the point on the first surface below.
            _LocalPlayerDestination = new Vector3(
                    Random.Range(boxCollider.bounds.min.x, boxCollider.bounds.max.x), 
                    boxCollider.bounds.max.y, 
                    Random.Range(boxCollider.bounds.min.z, boxCollider.bounds.max.z));

            RaycastHit hit;
            // Only a hit resets the timer and the stuck counter. Without a hit, the unprojected
            // top-face point stays as the destination and the old timestamp is kept.
            if (Physics.Raycast(_LocalPlayerDestination, new Vector3(0.0f, -1.0f, 0.0f), out hit))
            {
                _LocalPlayerDestination = hit.point;
                _LastChoseDestination = Time.time;
                BlockedSamples = 0;

                LogFormat("Chosen destination from volume: {0}", _LocalPlayerDestination);

                _CurrentDesiredMovespeed = Random.Range(_MinDesiredMovespeed, _MaxDesiredMovespeed);
            }
        }

        void PickRandomDestinationFromVolumes()
        {
            // The integer Random.Range excludes its maximum, so any index from 0 to Length - 1 can
            // be chosen.
            var volume = NavigationVolumes[Random.Range(0, NavigationVolumes.Length)];
            PickRandomDestinationInVolume(volume);
        }

        void PickRandomDestinationFromBounds()
        {
            // Picked inside the box with no raycast, so the point may lie off the ground or inside
            // geometry.
            _LocalPlayerDestination = new Vector3(
                Random.Range(_NavigationBoundsMin.x, _NavigationBoundsMax.x),
                Random.Range(_NavigationBoundsMin.y, _NavigationBoundsMax.y),
                Random.Range(_NavigationBoundsMin.z, _NavigationBoundsMax.z));

            _LastChoseDestination = Time.time;
            BlockedSamples = 0;

            LogFormat("Chosen destination from bounds: {0}", _LocalPlayerDestination);

            _CurrentDesiredMovespeed = Random.Range(_MinDesiredMovespeed, _MaxDesiredMovespeed);
        }

        private void PickNewDestination()
        {
            // Tagged volumes are preferred; the bounds box is used only when none were found at
            // Start.
            if(NavigationVolumes != null && NavigationVolumes.Length > 0)
            {
                PickRandomDestinationFromVolumes();
            }
            else
                PickRandomDestinationFromBounds();
        }
    }
}
