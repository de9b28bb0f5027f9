/*
 * Drives one networked tentacle hazard: trigger events sort nearby colliders into character target
 * statuses, loose rigidbodies, invalid locations, other tentacles' detection triggers and
 * slammable obstacles. Those sets feed target picking (GetTarget), attack-location checks and the
 * impact. Each attack step is a public Invoke* method that broadcasts a registered remote call, so
 * every peer runs the private *RMI method, sets the animator trigger and updates shared state such
 * as CommittedToAttack and the rotation target. While a rotation target is set, LateUpdate turns
 * the tentacle toward it each frame. Update prunes destroyed characters and inactive invalid
 * colliders. The impact pushes rigidbodies where it is computed, but pushes characters only on the
 * peer that controls them locally.
 */
using FG.Common.Audio;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using SRF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common.AI
{
    public class KrakenTentacleController : Network.RMIBehaviour
    {
        /// <summary>
        /// Bit flags, so one character can be in the movement area and a preference area at once;
        /// an entry whose flags are all cleared stays in the dictionary with value 0 and matches
        /// neither area.
        /// </summary>
        [Flags]
        private enum FallGuyTargetStatus
        {
            InMovementArea = 1,
            InPreferenceArea = 2,
        }

        /// <summary>
        /// Turn rate in degrees per second, applied in UpdateCurrentRotationTowardsTarget; at 80
        /// and a 0.02 s frame the tentacle turns at most 1.6 degrees that frame.
        /// </summary>
        [SerializeField] private float _targetRotationSpeed = 80f;
        [Tooltip("If enabled, players inside the impact range get pushed upwards. Disable it if you want to let interactable obstacles determine what players get pushed.")]
        [SerializeField] private bool _pushPlayersInsideImpactRange = true;
        [SerializeField, Min(0)] private float _impactRadius = 4;
        /// <summary>
        /// Distance behind the tentacle pivot, against its forward, of the point the impact range
        /// is measured from; it is also the inner radius of that range.
        /// </summary>
        [SerializeField, Min(0)] private float _impactCircleCenterOffset = 2;
        /// <summary>
        /// Full width in degrees of the impact cone; Awake halves it because
        /// PositionWithinImpactRange compares against the angle on one side of forward.
        /// </summary>
        [SerializeField, Min(0)] private float _impactAngle = 40;
        [FormerlySerializedAs("_impactUpwardsForcePlayers")]
        [SerializeField] private float _impactUpwardsVelocityChangePlayers = 50;
        [SerializeField] private float _impactHorizontalVelocityChangePlayers = 25;
        [FormerlySerializedAs("_impactUpwardsForceRBs")] 
        [SerializeField] private float _impactUpwardsVelocityChangeRBs = 40;
        [SerializeField] private float _impactHorizontalVelocityChangeRBs = 20;
        /// <summary>
        /// Delay after the attack starts before every collider in _tentacleColliders is disabled;
        /// _colliderEnableAfterAttackEndSeconds is the delay before they are re-enabled once the
        /// impact is broadcast.
        /// </summary>
        [SerializeField] private float _colliderDisableAfterAttackStartSeconds = 1.5f;
        [SerializeField] private float _colliderEnableAfterAttackEndSeconds = 0.5f;
        /// <summary>
        /// Parameters of the downward sphere cast in PositionCloseToGround: with the defaults it
        /// starts 1.5 above the rigidbody, uses radius 1 and reaches 2 down, so it finds ground
        /// within about 0.5 below the origin plus the sphere's radius.
        /// </summary>
        [SerializeField] private float _rigidbodyGroundedRayYOffset = 1.5f;
        [SerializeField] private float _rigidbodyGroundedRayRadius = 1f;
        [SerializeField] private float _rigidbodyGroundedRayDistance = 2f;

        [SerializeField] private Transform _tentacleRotationTransform;
        [SerializeField] private Animator _tentacleAnimator;
        [SerializeField] private Collider[] _tentacleColliders;
        [SerializeField] private Transform _tentacleVFXParent;
        [SerializeField] private GameObject _enterAnimationVFXGO;
        [SerializeField] private GameObject _attackImpactVFXGO;
        [SerializeField] private Transform _invalidColliderTransform;

        // Kept here for serialized prefab continuity
        [FormerlySerializedAs("_invalidColliderDetectionTrigger")]
        [SerializeField] private ColliderEvents _invalidColliderDetectionTriggerEvents; 
        [SerializeField] private LayerMask _rigidbodyGroundedLayerMask;
        [Tooltip("Area the Tentacle will detect Fall Guys and Rigidbodies in")]
        [SerializeField] private CompositeTriggerColliderEvents _areaBoundsCompositeColliderEvent;
        [Tooltip("Areas inside the movement area the Tentacle will favour if a Fall Guy/Rigidbody enters in")]
        [SerializeField] private ColliderEvents[] _targetPreferenceAreaBoundsEvents;
        [SerializeField] private float _exitDuration;
        [SerializeField] private KrakenTentacleAudio _audioComponent;

        /// <summary>
        /// Static, so one scratch list is shared by all instances; RemoveNullFallGuys fills it and
        /// clears it again within the same call.
        /// </summary>
        private static readonly List<GameObject> _nullFallGuys = new List<GameObject>();
        /// <summary>
        /// Every character seen by the area or preference triggers, mapped to the areas it is in
        /// now; entries are removed only when the key object has been destroyed.
        /// </summary>
        private Dictionary<GameObject, FallGuyTargetStatus> _fallGuyTargetStatuses = new Dictionary<GameObject, FallGuyTargetStatus>();
        private List<GameObject> _fallGuysInInvalidTrigger = new List<GameObject>();
        /// <summary>
        /// Can hold the same rigidbody more than once when several of its colliders enter;
        /// ApplyForceToRigidbodiesInImpactRange removes the repeats with a HashSet.
        /// </summary>
        private List<Rigidbody> _rigidbodiesInArea = new List<Rigidbody>();
        private List<GameObject> _detectedInvalidColliderGOs = new List<GameObject>();
        /// <summary>
        /// Other tentacles whose detection triggers overlap this one's, keyed by their trigger
        /// collider; AttackLocationValid reads their CommittedToAttack.
        /// </summary>
        private Dictionary<Collider, KrakenTentacleController> _overlappingTentacleColliderDict = new Dictionary<Collider, KrakenTentacleController>();
        private Dictionary<Collider, ObstacleInteraction> _detectedInteractableObstacles = new Dictionary<Collider, ObstacleInteraction>();

        /// <summary>
        /// Raised on this tentacle when it begins its exit; overlapping tentacles subscribe to it
        /// so they can drop this tentacle from their overlap dictionaries.
        /// </summary>
        private Action<Collider, KrakenTentacleController> _onExitTransitionStarted;
        
        /// <summary>
        /// Indices returned by RegisterRemoteMethod, used to pick which method
        /// InvokeMethodEverywhere runs on every peer.
        /// </summary>
        private int _setTargetRMI;
        private int _startTellPhaseRMI;
        private int _giveUpOnTargetRMI;
        private int _startAttackPhaseRMI;
        private int _applyImpactForceRMI;
        private int _startIdleTransitionRMI;
        private int _startExitTransitionRMI;

        private Transform _attachedTransform;
        private GameObject _attachedGameObject;
        private ParticleSystem[] _enterPSArray;

        private Transform _currentRotationTarget = null;
        private float _rotationSpeedRadians = 0;
        /// <summary>
        /// Squared bounds of the impact distance, set in Awake so range checks need no square root.
        /// </summary>
        private float _minImpactDistanceSqr = 0;
        private float _maxImpactDistanceSqr = 0;
        private float _halfImpactAngle = 0;
        private bool _exitRequested = false;

        private KrakenTentaclePlayerTargetManager _playerTargetManager;
        private KrakenTentacleInvalidColliderManager _invalidColliderManager;
        private RaycastHit _rigidbodyGroundedRayHit;

        private bool _rotating;

        /// <summary>
        /// Collider on the _invalidColliderDetectionTriggerEvents object; it is registered with the
        /// invalid-collider manager and passed to subscribers of _onExitTransitionStarted.
        /// </summary>
        private Collider _invalidColliderDetectionTrigger;

        /// <summary>
        /// True from the tell phase until give-up, idle or exit; other tentacles read it to refuse
        /// attacking where this one is about to land.
        /// </summary>
        public bool CommittedToAttack { get; private set; }
        public bool HasExitBeenRequested
        {
            get { return _exitRequested; }
        }

        protected override void RegisterRemoteMethods()
        {
            // Each string matches a private method name below and each delegate type matches its
            // parameters, so renaming a method or changing its parameters must be mirrored here.
            _setTargetRMI = RegisterRemoteMethod("SetTargetRMI", typeof(Action<string>));
            _startTellPhaseRMI = RegisterRemoteMethod("StartTellPhaseRMI", typeof(Action));
            _giveUpOnTargetRMI = RegisterRemoteMethod("GiveUpTargetingRMI", typeof(Action));
            _startAttackPhaseRMI = RegisterRemoteMethod("StartAttackPhaseRMI", typeof(Action<float, float, float, float>));
            _applyImpactForceRMI = RegisterRemoteMethod("ApplyAttackImpactToLocalPlayersRMI", typeof(Action<string>));
            _startIdleTransitionRMI = RegisterRemoteMethod("StartIdleTransitionRMI", typeof(Action));
            _startExitTransitionRMI = RegisterRemoteMethod("StartExitTransitionRMI", typeof(Action));
        }

        protected override void Awake()
        {
            base.Awake();

            // Parents the VFX under the rotating transform so the effects turn with the tentacle.
            if (_tentacleVFXParent != null)
            {
                _tentacleVFXParent.SetParent(_tentacleRotationTransform);
            }

            if (_enterAnimationVFXGO != null)
            {
                // Enter particles start stopped; OnEnable plays them only when the animator is in
                // its Enter state.
                _enterPSArray = _enterAnimationVFXGO.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in _enterPSArray)
                {
                    particle.Stop();
                }
            }

            _attachedTransform = transform;
            _attachedGameObject = gameObject;
            // _rotationSpeedRadians is computed here, but the per-frame turn step in
            // UpdateCurrentRotationTowardsTarget is taken from _targetRotationSpeed in degrees.
            _rotationSpeedRadians = _targetRotationSpeed * Mathf.Deg2Rad;
            _minImpactDistanceSqr = _impactCircleCenterOffset * _impactCircleCenterOffset;
            // With the defaults (offset 2, radius 4) the minimum is 2*2 = 4 and the maximum
            // (2+4)^2 = 36, so valid distances from the impact centre run from 2 to 6.
            _maxImpactDistanceSqr = _impactCircleCenterOffset + _impactRadius;
            _maxImpactDistanceSqr = _maxImpactDistanceSqr * _maxImpactDistanceSqr;
            _halfImpactAngle = _impactAngle / 2;
            _invalidColliderDetectionTrigger = _invalidColliderDetectionTriggerEvents.GetComponent<Collider>();
            // The detection trigger stays inactive until Start has found and registered with the
            // invalid-collider manager; its enter handler calls that manager without a null check.
            _invalidColliderDetectionTriggerEvents.gameObject.SetActive(false);

            SubscribeToAreaEvents();
        }

        private void OnEnable()
        {
            // Layer 0 is checked for the Enter state, so particles play only when the tentacle is
            // enabled while its enter animation runs; the coroutine stops them once that state is
            // left.
            if (GameState.HasGameClient && _tentacleAnimator != null && _enterPSArray != null && _tentacleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enter"))
            {
                foreach (var particle in _enterPSArray)
                {
                    particle.Play();
                }
                StartCoroutine(DisableEnterVFXOnAnimStateFinished());
            }
        }

        private void OnDisable()
        {
            // Keys are copied first, so the loop doesn't alter entries while it enumerates the
            // dictionary's own key collection.
            var addedKeys = new List<GameObject>(_fallGuyTargetStatuses.Keys);
            foreach (var fallGuy in addedKeys)
            {
                if (fallGuy != null)
                {
                    // Flags are cleared, but the keys stay, so a re-enabled tentacle keeps known
                    // characters that match no area until the triggers report them again.
                    RemoveTargetStatus(fallGuy, FallGuyTargetStatus.InMovementArea);
                    RemoveTargetStatus(fallGuy, FallGuyTargetStatus.InPreferenceArea);
                }
            }
            _rigidbodiesInArea.Clear();
            _detectedInvalidColliderGOs.Clear();
            _overlappingTentacleColliderDict.Clear();
            _detectedInteractableObstacles.Clear();
        }

        private void OnDestroy()
        {
            UnsubscribeFromAreaEvents();
        }

        private void Start()
        {
            if (ServiceLocator.Service<KrakenTentaclePlayerTargetManager>.Exists)
            {
                _playerTargetManager = ServiceLocator.Service<KrakenTentaclePlayerTargetManager>.Get();
            }
            else
            {
                // Without the target manager, GetTarget still works but cannot spread targets
                // across tentacles through the global buffer.
                GDbg.DebugLogError("Tentacle could not find instance of Prefab_KrakenTentaclePlayerTarget_Manager in scene. Put the prefab in the scene for targeting to work correctly.");
            }

            if (ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Exists)
            {
                _invalidColliderManager = ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Get();
                // The trigger is activated only after registration, so trigger callbacks never run
                // with a null _invalidColliderManager.
                _invalidColliderManager.RegisterTentacleInvalidCollisionTrigger(this, _invalidColliderDetectionTrigger);
                _invalidColliderDetectionTriggerEvents.gameObject.SetActive(true);
            }
            else
            {
                GDbg.DebugLogError("Tentacle could not find instance of Prefab_KrakenTentaclePlayerTarget_Manager in scene. Put the prefab in the scene for invalid location detection to work correctly.");
            }
        }

        private void Update()
        {
            // Pruning happens every frame because trigger exit events are not received for objects
            // that are deactivated or destroyed inside a trigger.
            RemoveDisabledInvalidColliders();
            RemoveNullFallGuys();
        }

        private void LateUpdate()
        {
            // Runs after Update, so the rotation follows the target's position as it is for this
            // frame.
            if (GameState.IsGamePlaying)
            {
                UpdateCurrentRotationTowardsTarget();
            }
        }

        /// <summary>
        /// Called from Awake and undone only in OnDestroy, so handlers stay attached while the
        /// object is disabled; OnDisable clears the collections instead.
        /// </summary>
        private void SubscribeToAreaEvents()
        {
            _areaBoundsCompositeColliderEvent.OnCompositeTriggerEnterEvent += OnAreaBoundsEnter;
            _areaBoundsCompositeColliderEvent.OnCompositeTriggerExitEvent += OnAreaBoundsExit;
            for (int i = 0; i < _targetPreferenceAreaBoundsEvents.Length; i++)
            {
                if (_targetPreferenceAreaBoundsEvents[i] != null)
                {
                    _targetPreferenceAreaBoundsEvents[i].OnTriggerEnterAction += OnTargetPreferenceAreaEnter;
                    _targetPreferenceAreaBoundsEvents[i].OnTriggerExitAction += OnTargetPreferenceAreaExit;
                }
            }
            _invalidColliderDetectionTriggerEvents.OnTriggerEnterAction += OnInvalidLocationTriggerEnter;
            _invalidColliderDetectionTriggerEvents.OnTriggerExitAction += OnInvalidLocationTriggerExit;
        }

        private void UnsubscribeFromAreaEvents()
        {
            _areaBoundsCompositeColliderEvent.OnCompositeTriggerEnterEvent -= OnAreaBoundsEnter;
            _areaBoundsCompositeColliderEvent.OnCompositeTriggerExitEvent -= OnAreaBoundsExit;
            for (int i = 0; i < _targetPreferenceAreaBoundsEvents.Length; i++)
            {
                if (_targetPreferenceAreaBoundsEvents[i] != null)
                {
                    _targetPreferenceAreaBoundsEvents[i].OnTriggerEnterAction -= OnTargetPreferenceAreaEnter;
                    _targetPreferenceAreaBoundsEvents[i].OnTriggerExitAction -= OnTargetPreferenceAreaExit;
                }
            }
            _invalidColliderDetectionTriggerEvents.OnTriggerEnterAction -= OnInvalidLocationTriggerEnter;
            _invalidColliderDetectionTriggerEvents.OnTriggerExitAction -= OnInvalidLocationTriggerExit;
        }

        private void OnAreaBoundsEnter(Collider collider)
        {
            // Only solid colliders are counted, so trigger volumes on characters or props inside
            // the area are ignored.
            if (collider.isTrigger)
            {
                return;
            }

            if (GameState.IsPlayerOrRagdollCollider(collider))
            {
                // Player colliders that are not force-receptive, or whose controller has no cached
                // object, are neither tracked as targets nor counted as rigidbodies.
                if (ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
                {
                    AddTargetStatus(fallGuy, FallGuyTargetStatus.InMovementArea);
                }
            }
            else if (collider.attachedRigidbody != null)
            {
                _rigidbodiesInArea.Add(collider.attachedRigidbody);
            }
        }

        private bool ColliderBelongsToCharacterController(Collider collider, out GameObject fallGuy)
        {
            // Returns true only when the collider maps to a force-receptive character controller
            // with a non-null cached object, which becomes the dictionary key.
            bool belongsToCC = GameState.IsForceReceptivePlayerCollider(collider, out FallGuysCharacterController fgCC);

            fallGuy = belongsToCC ? fgCC.CachedGameObject : null;

            return fallGuy != null;
        }

        private void AddTargetStatus(GameObject fallGuy, FallGuyTargetStatus statusToAdd)
        {
            if (_fallGuyTargetStatuses.ContainsKey(fallGuy))
            {
                // ORs in the new flag so the other area's flag is kept; for example
                // InPreferenceArea (2) added to InMovementArea (1) gives 3.
                _fallGuyTargetStatuses[fallGuy] |= statusToAdd;
            }
            else
            {
                _fallGuyTargetStatuses[fallGuy] = statusToAdd;
            }
        }

        private void OnAreaBoundsExit(Collider collider)
        {
            // Exit does not filter trigger colliders, but removal only changes entries that exist
            // or removes one matching rigidbody entry.
            if (ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
            {
                RemoveTargetStatus(fallGuy, FallGuyTargetStatus.InMovementArea);
            }
            else if (collider.attachedRigidbody != null)
            {
                _rigidbodiesInArea.Remove(collider.attachedRigidbody);
            }
        }

        private void RemoveTargetStatus(GameObject fallGuy, FallGuyTargetStatus statusToRemove)
        {
            if (_fallGuyTargetStatuses.ContainsKey(fallGuy))
            {
                // Clears only the given bit; for example 3 with InPreferenceArea removed becomes
                // 1. Unknown characters are ignored.
                _fallGuyTargetStatuses[fallGuy] &= ~statusToRemove;
            }
        }

        private void OnTargetPreferenceAreaEnter(Collider collider)
        {
            if (ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
            {
                AddTargetStatus(fallGuy, FallGuyTargetStatus.InPreferenceArea);
            }
        }

        private void OnTargetPreferenceAreaExit(Collider collider)
        {
            if (ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
            {
                RemoveTargetStatus(fallGuy, FallGuyTargetStatus.InPreferenceArea);
            }
        }

        private void OnInvalidLocationTriggerEnter(Collider collider)
        {
            // Classification order decides the bucket: a registered invalid location first, then
            // another tentacle's detection trigger, then an obstacle with a slam handler, then a
            // character; the first match wins and the exit handler checks membership in the same
            // order.
            if (_invalidColliderManager.IsColliderInvalidLocation(collider))
            {
                _detectedInvalidColliderGOs.Add(collider.gameObject);
            }
            else if (_invalidColliderManager.IsColliderTentacleDetectionTrigger(collider, out KrakenTentacleController overlappingTentacle))
            {
                // Subscribes to the other tentacle's exit event so the entry is dropped when that
                // tentacle leaves, even if no trigger exit arrives.
                overlappingTentacle._onExitTransitionStarted += OnOverlappingTentacleExit;
                _overlappingTentacleColliderDict.Add(collider, overlappingTentacle);
            }
            else if (ObstacleInteraction.TryGetObstacleInteraction(collider.gameObject, out ObstacleInteraction slammableObstacle))
            {
                // Obstacles with no slam handler are ignored, and the key check prevents a second
                // entry for the same collider.
                if (slammableObstacle.OnKrakenTentacleSlam != null && !_detectedInteractableObstacles.ContainsKey(collider))
                {
                    _detectedInteractableObstacles.Add(collider, slammableObstacle);
                }
            }
            else if (GameState.IsPlayerOrRagdollCollider(collider) && ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
            {
                // Characters in this trigger are pushed on impact even when outside the impact
                // cone or off the ground.
                if (!_fallGuysInInvalidTrigger.Contains(fallGuy))
                {
                    _fallGuysInInvalidTrigger.Add(fallGuy);
                }
            }
        }

        private void OnInvalidLocationTriggerExit(Collider collider)
        {
            if (_detectedInvalidColliderGOs.Contains(collider.gameObject))
            {
                _detectedInvalidColliderGOs.Remove(collider.gameObject);
            }
            else if (_overlappingTentacleColliderDict.ContainsKey(collider))
            {
                _overlappingTentacleColliderDict.Remove(collider);
            }
            else if (_detectedInteractableObstacles.ContainsKey(collider))
            {
                _detectedInteractableObstacles.Remove(collider);
            }
            else if (ColliderBelongsToCharacterController(collider, out GameObject fallGuy))
            {
                if (_fallGuysInInvalidTrigger.Contains(fallGuy))
                {
                    _fallGuysInInvalidTrigger.Remove(fallGuy);
                }
            }
        }

        private void OnOverlappingTentacleExit(Collider overlappingTentacleDetectionTrigger, KrakenTentacleController overlappingTentacle)
        {
            if (_overlappingTentacleColliderDict.ContainsKey(overlappingTentacleDetectionTrigger))
            {
                _overlappingTentacleColliderDict.Remove(overlappingTentacleDetectionTrigger);
                // Unsubscribing here keeps this tentacle from being notified again by the same
                // tentacle.
                overlappingTentacle._onExitTransitionStarted -= OnOverlappingTentacleExit;
            }
        }

        public GameObject GetTarget()
        {
            // Characters in a preference area are chosen first; the whole movement area is used
            // only when no preference pick is found.
            GameObject targetGO = GetAvailableTargetsInArea(FallGuyTargetStatus.InPreferenceArea).RandomOrDefault();

            if (targetGO == null)
            {
                targetGO = GetAvailableTargetsInArea(FallGuyTargetStatus.InMovementArea).RandomOrDefault();
            }
            
            if (_playerTargetManager != null && targetGO != null)
            {
                // Records the pick in the shared buffer so other tentacles prefer different
                // characters.
                _playerTargetManager.AddTargetToGlobalBuffer(targetGO);
            }

            return targetGO;
        }

        private List<GameObject> GetAvailableTargetsInArea(FallGuyTargetStatus desiredArea)
        {
            // Characters already in the global buffer are skipped; if that leaves nobody, every
            // character in the area is allowed again, so an occupied area always yields a
            // candidate.
            var result = new List<GameObject>();
            foreach (var target in _fallGuyTargetStatuses)
            {
                if (target.Value.HasFlag(desiredArea) && !TargetInGlobalBuffer(target.Key))
                {
                    result.Add(target.Key);
                }
            }

            if (result.Count == 0)
            {
                foreach (var target in _fallGuyTargetStatuses)
                {
                    if (target.Value.HasFlag(desiredArea))
                    {
                        result.Add(target.Key);
                    }
                }
            }
            return result;
        }

        private bool TargetInGlobalBuffer(GameObject targetGO)
        {
            return _playerTargetManager != null && _playerTargetManager.TargetInBuffer(targetGO);
        }

        private bool TargetWithinAreaBounds(FallGuyTargetStatus targetStatus)
        {
            // True when either flag is set, so a character only in a preference area still counts
            // as inside the bounds.
            return targetStatus.HasFlag(FallGuyTargetStatus.InMovementArea) || targetStatus.HasFlag(FallGuyTargetStatus.InPreferenceArea);
        }

        /// <summary>
        /// Rejects the attack while any active invalid-location collider is inside the detection
        /// trigger, or while an overlapping tentacle is committed to its own attack.
        /// </summary>
        public bool AttackLocationValid()
        {
            if (_detectedInvalidColliderGOs.Count > 0)
            {
                return false;
            }

            foreach (var overlapInfo in _overlappingTentacleColliderDict)
            {
                if (overlapInfo.Value.CommittedToAttack)
                {
                    return false;
                }
            }

            return true;
        }

        public void InvokeSetTargetRMI(GameObject playerTargetGO)
        {
            // Only player characters are sent; they travel as their network ID string so every
            // peer can resolve the same character.
            if (GameState.IsPlayer(playerTargetGO, out FallGuysCharacterController fgCCPlayerTarget))
            {
                InvokeMethodEverywhere(_setTargetRMI, fgCCPlayerTarget.NetObject.NetID.ToString());
            }
        }

        private void SetTargetRMI(string targetNetId)
        {
            // The animator trigger fires even when the ID does not resolve, in which case the
            // rotation target is left unchanged.
            SetTriggerOnTentacleAnimator("PlayAttackPreparation");

            MIVAREXNetObject targetNetObj = GameState.GetNetObjectByID((MIVAREXNetID)targetNetId);
            if (targetNetObj != null && targetNetObj.IsFallGuy)
            {
                _currentRotationTarget = targetNetObj.FGCharacterController.CachedTransform;
            }
        }

        private void SetTriggerOnTentacleAnimator(string triggerName)
        {
            if (_tentacleAnimator != null)
            {
                _tentacleAnimator.SetTrigger(triggerName);
            }
        }

        public void InvokeStartTellPhaseRMI()
        {
            InvokeMethodEverywhere(_startTellPhaseRMI);
        }

        private void StartTellPhaseRMI()
        {
            // Committing here, before the attack starts, blocks overlapping tentacles through
            // AttackLocationValid for the whole tell phase.
            CommittedToAttack = true;
            SetTriggerOnTentacleAnimator("PlayTell");
        }

        public void InvokeGiveUpTargetingRMI()
        {
            InvokeMethodEverywhere(_giveUpOnTargetRMI);
        }

        private void GiveUpTargetingRMI()
        {
            CommittedToAttack = false;
            _currentRotationTarget = null;
            SetTriggerOnTentacleAnimator("PlayGiveUp");
        }

        public void InvokeStartAttackPhaseRMI()
        {
            // Sends the invoker's current rotation as four quaternion components so every peer
            // snaps to the same facing before the attack animation plays.
            InvokeMethodEverywhere(_startAttackPhaseRMI, _tentacleRotationTransform.rotation.x, _tentacleRotationTransform.rotation.y, _tentacleRotationTransform.rotation.z, _tentacleRotationTransform.rotation.w); 
        }

        private void StartAttackPhaseRMI(float xRotation, float yRotation, float zRotation, float wRotation)
        {
            CommittedToAttack = true;
            // Clearing the target stops LateUpdate from turning the tentacle after it has
            // committed to the broadcast facing.
            _currentRotationTarget = null;
            _tentacleRotationTransform.rotation = new Quaternion(xRotation, yRotation, zRotation, wRotation);
            // The invalid-location trigger is kept aligned with the tentacle so the area it checks
            // matches where the attack lands.
            _invalidColliderTransform.rotation = _tentacleRotationTransform.rotation;
            SetTriggerOnTentacleAnimator("PlayAttack");
            StartCoroutine(ToggleCollidersAfterSeconds(_colliderDisableAfterAttackStartSeconds, false));
        }

        private IEnumerator ToggleCollidersAfterSeconds(float duration, bool on)
        {
            // Shared by the disable after attack start and the re-enable after the impact; each
            // call sets every tentacle collider to the same state.
            yield return CoroutineUtils.WaitForSeconds.Get(duration);
            foreach (var col in _tentacleColliders)
            {
                col.enabled = on;
            }
        }

        /// <summary>
        /// Calculates which interactable obstacles in the KrakenTentacleController's impact range are to interact with, then
        /// RMIs the affected players and impact responses to the KrakenTentacleControllers on the local client.
        /// Also executes impact response methods on rigidbodies that are inside the impact range and applies force to them, if they
        /// are touching the ground.
        /// </summary>
        public void ApplyForceToEntitiesInImpactRange()
        {
            // The range is measured from a point _impactCircleCenterOffset behind the pivot; with
            // offset 2 a rigidbody 3 units in front of the pivot is 5 from the centre, inside the
            // default 2 to 6 band at 0 degrees.
            Vector3 impactCircleCenter = _attachedTransform.position - _tentacleRotationTransform.forward * _impactCircleCenterOffset;
            ApplyForceToRigidbodiesInImpactRange(impactCircleCenter);

            // IDs are joined with '|' from both the range check and the obstacles; the receiving
            // RMI splits on the same character.
            var affectedPlayerNetIds = new StringBuilder();
            if (_pushPlayersInsideImpactRange)
            {
                affectedPlayerNetIds.Append(GetPlayersInImpactRangeNetIds(impactCircleCenter));
            }

            // Not sending impact as a Vector + forcemode since certain obstacles may need custom impact logic (e.g. custom up velocity vals, custom player velocity delta, custom force mode)
            foreach (var slammableObstacle in _detectedInteractableObstacles)
            {
                affectedPlayerNetIds.Append(SlamInteractableObstacle(slammableObstacle.Value));
            }

            // Rigidbodies have already been pushed here on the calling peer; only the character
            // list goes to every peer.
            InvokeMethodEverywhere(_applyImpactForceRMI, affectedPlayerNetIds.ToString());
        }

        private void ApplyForceToRigidbodiesInImpactRange(Vector3 impactCircleCenter)
        {
            // Add returns false for a rigidbody already handled, so a body listed twice is pushed
            // once.
            var impactedRigidbodies = new HashSet<Rigidbody>();
            foreach (Rigidbody rb in _rigidbodiesInArea)
            {
                if (rb == null || rb.transform == null || !impactedRigidbodies.Add(rb))
                {
                    continue;
                }

                Transform rbTransform = rb.transform;
                if (PositionWithinImpactRange(rbTransform.position, impactCircleCenter) && PositionCloseToGround(rbTransform.position))
                {
                    // An NPC controller on the body is stunned before the push.
                    Levels.NPCController npc = rb.GetComponent<Levels.NPCController>();
                    if(npc != null)
                    {
                        npc.Stun();
                    }
                    // Passed as a velocity change, so the result does not depend on the body's
                    // mass.
                    rb.AddForceMT(CalculateImpactDirection(_impactUpwardsVelocityChangeRBs, _impactHorizontalVelocityChangeRBs), ForceMode.VelocityChange);
                }
            }
        }

        private Vector3 CalculateImpactDirection(float upwardsVelocityChange, float horizontalVelocityChange)
        {
            // The horizontal part is the tentacle's forward flattened onto the ground plane; with
            // the rigidbody defaults (up 40, horizontal 20) and forward along +X the result is
            // (20, 40, 0).
            return Vector3.up * upwardsVelocityChange + Vector3.ProjectOnPlane(_tentacleRotationTransform.forward, Vector3.up).normalized * horizontalVelocityChange;
        }

        private bool PositionWithinImpactRange(Vector3 position, Vector3 impactCircleCenter)
        {
            var objToImpactCircleCenter = position - impactCircleCenter;
            float distSqr = objToImpactCircleCenter.sqrMagnitude;
            // Angle is taken between the tentacle forward and the vector from the impact centre,
            // so with the default 40 degrees a position counts only within 20 degrees either side
            // of forward.
            return distSqr >= _minImpactDistanceSqr && distSqr <= _maxImpactDistanceSqr && Vector3.Angle(_tentacleRotationTransform.forward, objToImpactCircleCenter) <= _halfImpactAngle;
        }

        private bool PositionCloseToGround(Vector3 position)
        {
            // Only hits on _rigidbodyGroundedLayerMask count, so airborne bodies above the cast's
            // reach are not pushed.
            return Physics.SphereCast(position + Vector3.up * _rigidbodyGroundedRayYOffset, _rigidbodyGroundedRayRadius, Vector3.down, out _rigidbodyGroundedRayHit, _rigidbodyGroundedRayDistance, _rigidbodyGroundedLayerMask);
        }

        private string GetPlayersInImpactRangeNetIds(Vector3 impactCircleCenter)
        {
            // Each ID gets a trailing '|', for example "12|34|", so pieces can be appended without
            // tracking separators.
            string playerNetIds = "";
            foreach (var target in _fallGuyTargetStatuses)
            {
                // A player qualifies when inside the area bounds and either grounded inside the
                // impact cone, or standing in the invalid-location trigger.
                if (TargetWithinAreaBounds(target.Value) && GameState.IsPlayer(target.Key, out FallGuysCharacterController fgCC) && 
                        ((fgCC.IsTouchingGround && PositionWithinImpactRange(fgCC.CachedTransform.position, impactCircleCenter)) || _fallGuysInInvalidTrigger.Contains(target.Key)))
                {
                    playerNetIds += fgCC.NetObject.NetID.ToString() + "|";
                }
            }

            return playerNetIds;
        }

        private string SlamInteractableObstacle(ObstacleInteraction obstacle)
        {
            // The obstacle handler decides its own effect and reports which characters it affected
            // through the out set.
            obstacle.OnKrakenTentacleSlam.Invoke(this, out HashSet<FallGuysCharacterController> affectedPlayers);
            StringBuilder result = new StringBuilder();
            foreach (var fgCC in affectedPlayers)
            {
                result.Append(fgCC.NetObject.NetID.ToString() + "|");
            }

            return result.ToString();
        }

        private void ApplyAttackImpactToLocalPlayersRMI(string affectedPlayerNetIds)
        {
            // Runs on every peer before any early return, so the tentacle colliders always come
            // back on after an attack.
            StartCoroutine(ToggleCollidersAfterSeconds(_colliderEnableAfterAttackEndSeconds, true));

            if(_pushPlayersInsideImpactRange)
            { 
                ToggleAttackImpactVFX(true);
            }

            // Dedicated non-combo servers and empty lists stop here; force is applied on the peers
            // that own the characters.
            if((GameState.IsGameServer && !GameState.IsComboServer) || string.IsNullOrEmpty(affectedPlayerNetIds))
            {
                return;
            }

            // The trailing separator leaves an empty final element, which goes through the same
            // lookup and null check as the real IDs.
            string[] affectedPlayers = affectedPlayerNetIds.Split('|');

            foreach (string netID in affectedPlayers)
            {
                MIVAREXNetObject netObject = GameState.GetNetObjectByID((MIVAREXNetID)netID);
                if (netObject != null && netObject.IsFallGuy)
                {
                    Vector3 charCtrlPos = netObject.FGCharacterController.CachedTransform.position;
                    // Only the locally controlled character is pushed, so each character is moved
                    // on one peer.
                    if (netObject.FGCharacterController.IsControlledLocally)
                    {
                        netObject.FGCharacterController.ApplyExternalForce(Vector3.up, CalculateImpactDirection(_impactUpwardsVelocityChangePlayers, _impactHorizontalVelocityChangePlayers), charCtrlPos, _attachedGameObject, true, ForceMode.VelocityChange , false);
                        // Audio plays only with the push, on the same peer, using the strength
                        // from the audio component.
                        netObject.FGCharacterController.FXController.PlayImpactAudio(charCtrlPos, AudioConsts.AudioMaterialType.Metal, _audioComponent.ImpactStrength);
                    }
                }
            }
        }

        private void ToggleAttackImpactVFX(bool on)
        {
            // Impact VFX is toggled only where a game client exists.
            if (GameState.HasGameClient && _attackImpactVFXGO != null)
            {
                _attackImpactVFXGO.SetActive(on);
            }
        }

        public void InvokeStartIdleTransitionRMI()
        {
            InvokeMethodEverywhere(_startIdleTransitionRMI);
        }

        private void StartIdleTransitionRMI()
        {
            // Releasing commitment here lets overlapping tentacles attack again.
            CommittedToAttack = false;
            ToggleAttackImpactVFX(false);
            SetTriggerOnTentacleAnimator("PlayIdle");
            _audioComponent.PlayIdle();
        }

        public void RequestExit()
        {
            // Only records the request; nothing here starts the exit, and the flag is cleared when
            // the disable routine finishes.
            _exitRequested = true;
        }

        public void InvokeStartExitTransitionRMI()
        {
            InvokeMethodEverywhere(_startExitTransitionRMI);
        }

        private void StartExitTransitionRMI()
        {
            CommittedToAttack = false;
            _currentRotationTarget = null;
            SetTriggerOnTentacleAnimator("PlayExit");
            StartCoroutine(DisableAfterSecondsRoutine(_exitDuration));
            // Notifies overlapping tentacles with this tentacle's detection trigger, the key they
            // stored it under.
            _onExitTransitionStarted?.Invoke(_invalidColliderDetectionTrigger, this);
        }

        private IEnumerator DisableAfterSecondsRoutine(float seconds)
        {
            yield return CoroutineUtils.WaitForSeconds.Get(seconds);
            // The flag is reset before deactivation so a later re-enable starts without a pending
            // exit; OnDisable then clears the tracked collections.
            _exitRequested = false;
            gameObject.SetActive(false);
        }

        private IEnumerator DisableEnterVFXOnAnimStateFinished()
        {
            // Polls each frame until the animator leaves Enter on layer 0, then stops the enter
            // particles.
            yield return new WaitWhile(() => _tentacleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enter"));
            foreach(var ps in _enterPSArray)
            {
                ps.Stop();
            }
        }

        private void RemoveDisabledInvalidColliders()
        {
            // Iterates backwards so RemoveAt does not shift entries still to be checked.
            for (int i = _detectedInvalidColliderGOs.Count - 1; i >= 0; i--)
            {
                if (!_detectedInvalidColliderGOs[i].activeInHierarchy)
                {
                    _detectedInvalidColliderGOs.RemoveAt(i);
                }
            }
        }

        private void RemoveNullFallGuys()
        {
            // Destroyed objects compare equal to null while still stored as keys, so they are
            // gathered first and removed after the enumeration ends.
            if (NullKeysInPlayerDictionary(_nullFallGuys))
            {
                foreach (var nullFallGuy in _nullFallGuys)
                {
                    _fallGuyTargetStatuses.Remove(nullFallGuy);
                }
                _nullFallGuys.Clear();
            }
        }

        private bool NullKeysInPlayerDictionary(List<GameObject> nullKeys)
        {
            foreach (var fallGuyStatus in _fallGuyTargetStatuses)
            {
                if (fallGuyStatus.Key == null)
                {
                    nullKeys.Add(fallGuyStatus.Key);
                }
            }

            return nullKeys.Count > 0;
        }

        private void UpdateCurrentRotationTowardsTarget()
        {
            // Missing transforms or no target count as not rotating, so the rotate audio is
            // stopped once.
            if (_tentacleRotationTransform == null || _invalidColliderTransform == null || _currentRotationTarget == null)
            {
                if (_rotating)
                {
                    _audioComponent.StopRotate();
                    _rotating = false;
                }
                return;
            }

            // The direction is flattened onto the plane of the tentacle's up axis, so target
            // height does not tilt the tentacle.
            var towardsTargetNormalizedProjectedOnGround = Vector3.ProjectOnPlane(_currentRotationTarget.position - _attachedTransform.position, _attachedTransform.up).normalized;
            float signedAngleDeg = Vector3.SignedAngle(_tentacleRotationTransform.forward, towardsTargetNormalizedProjectedOnGround, _attachedTransform.up);
            if (!Mathf.Approximately(signedAngleDeg, 0))
            {
                // Clamp the rotation amount in case the player moves a large amount when the Tentacle is not rotating
                float rotationAmountThisFrame = Mathf.Min(_targetRotationSpeed * Time.deltaTime, Mathf.Abs(signedAngleDeg));
                // Both transforms turn by the same signed step so the invalid-location trigger
                // keeps the tentacle's facing; with 80 degrees per second and a 0.02 s frame, a 30
                // degree gap closes by 1.6 degrees, a 1 degree gap by exactly 1.
                _tentacleRotationTransform.Rotate(_attachedTransform.up, rotationAmountThisFrame * Mathf.Sign(signedAngleDeg), Space.World);
                _invalidColliderTransform.Rotate(_attachedTransform.up, rotationAmountThisFrame * Mathf.Sign(signedAngleDeg), Space.World);

                _rotating = true;
                _audioComponent.OnRotate();
            }
            else if (_rotating)
            {
                _audioComponent.StopRotate();
                _rotating = false;
            }
        }
    }
}
