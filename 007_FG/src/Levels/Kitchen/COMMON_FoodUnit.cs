/*
 * Tracks one piece of kitchen food through a fresh, processed or ruined state and keeps its
 * colliders workable while a player carries it. The server starts processing through
 * SendProcessByEvent, which runs ProcessBy on every peer through a registered remote method. The
 * current FoodUnitState then picks the next state and swaps which child object is visible. A
 * static collider-to-unit map, filled in OnEnable and emptied in OnDisable, lets trigger code such
 * as the trash bin turn a collider into its food unit. Ruined food, and any unit passed to
 * RequestDestroy, is removed through a server-side network destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Network;
using Rennelor;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;

namespace Levels.Kitchen
{
    /// <summary>
    /// Represents a food unit.
    /// Responsible for being tagged as visually processed, setting enabling/disabling appropriate state visuals,
    /// and removing itself from the scene after certain time.
    /// </summary>
    [RequireComponent(typeof(CarryObject))]
    public class COMMON_FoodUnit : RMIBehaviour
    {
        #region SERIALIZED_PROPERTIES
        [SerializeField] private CarryObject _carryObject;
        [SerializeField] private KitchenFoodSO _data;

        [SerializeField] private GameObject _freshGO;
        [SerializeField] private GameObject _processedGO;
        [SerializeField] private GameObject _ruinedGO;

        /// <summary>
        /// Seconds a ruined unit stays in the scene before the server destroys it; the wait goes
        /// through CoroutineUtils' realtime wait.
        /// </summary>
        [SerializeField] private float _ruinedDestroyDelay = 1f;
        #endregion

        #region PRIVATE_PROPERTIES
        /// <summary>
        /// A new state object is created on every transition, and it is reset to FreshState each
        /// time the object is enabled.
        /// </summary>
        private FoodUnitState _currentState;

        private Rigidbody _rb;
        private Collider _collider;

        /// <summary>
        /// Non-trigger colliders other than the main one; they become triggers while carried and
        /// solid again when dropped. Stays null when no colliders are found.
        /// </summary>
        private List<Collider> _geometryColliders;

        /// <summary>
        /// Index of the ProcessBy remote method; it stays -1 until RegisterRemoteMethods runs, and
        /// SendProcessByEvent passes it as is.
        /// </summary>
        private int _processIndex = -1;

        /// <summary>
        /// This will be used by server to quickly check which collider corresponds to which food unit when a trigger collision happens.
        /// </summary>
        private static Dictionary<Collider, COMMON_FoodUnit> _spawnedFoodUnits = new Dictionary<Collider, COMMON_FoodUnit>();
        #endregion

        #region PROPERTIES
        public KitchenFoodSO Data => _data;

        public Rigidbody Rigidbody => _rb;

        /// <summary>
        /// True only while the current state object is a ProcessedState; fresh and ruined units
        /// both report false.
        /// </summary>
        public bool IsProcessed => _currentState is ProcessedState;

        #endregion

        #region EVENTS
        /// <summary>
        /// Raised from OnDisable with this unit, after it has been removed from the static collider
        /// map.
        /// </summary>
        public Action<COMMON_FoodUnit> OnDisableEvent;
        #endregion

        #region UNITY_CALLBACKS
        #endregion

        #region PUBLIC_METHODS
        protected override void RegisterRemoteMethods()
        {
            // Registered with an Action<int> signature, so the processing type crosses the network
            // as an int and is cast back in ProcessBy(int).
            _processIndex = RegisterRemoteMethod(nameof(ProcessBy), typeof(Action<int>));
        }
        #endregion

        #region PRIVATE_METHODS
        protected override void Awake()
        {
            base.Awake();

            _rb = GetComponent<Rigidbody>();

            // The main collider is the first one found on this object or its children, and it is
            // the key that trigger lookups use in the static map.
            Collider mainCollider = _collider = GetComponentInChildren<Collider>();
            Collider[] allColliders = GetComponentsInChildren<Collider>();
            if (allColliders != null && allColliders.Length > 0)
            {
                _geometryColliders = new List<Collider>();

                // All other colliders are considered items geometry. Make them ignore the collider used by that main collider and anything else. This is to prevent unwanted collision forces
                foreach (var col in allColliders)
                {
                    // Triggers and the main collider are skipped, so only solid geometry stops
                    // colliding with the main collider and gets toggled while carried.
                    if (col != mainCollider && !col.isTrigger)
                    {
                        Physics.IgnoreCollision(mainCollider, col);
                        _geometryColliders.Add(col);
                    }
                }
            }

            // Both subscriptions are removed again in RequestDestroy.
            _carryObject.OnStartBeingCarried += OnFoodUnitPicked;
            _carryObject.OnStopBeingCarried += OnFoodUnitDropped;
        }

        private void OnEnable()
        {
            // Each enable resets the unit to fresh and shows the fresh visual, whatever state it
            // was in when it was disabled.
            ChangeState<FreshState>();

            // Checked first because Dictionary.Add throws on a duplicate key.
            if (!_spawnedFoodUnits.ContainsKey(_collider))
            {
                _spawnedFoodUnits.Add(_collider, this);
            }
        }

        private void OnDisable()
        {
            _spawnedFoodUnits.Remove(_collider);
            OnDisableEvent?.Invoke(this);
        }

        private void ChangeState<T>() where T : FoodUnitState
        {
            // Each change builds a new state instance by reflection, so no state data carries
            // over; OnStateStart stores the owner and swaps the visuals.
            _currentState = (T)Activator.CreateInstance(typeof(T));
            _currentState.OnStateStart(this);
        }

        private void OnFoodUnitPicked(FallGuysCharacterController fgcc)
        {
            // Triggers exert no collision forces, so carried food's geometry cannot push things
            // around until it is dropped and made solid again.
            SetGeometryCollidersAsTrigger(true);
        }

        private void OnFoodUnitDropped(FallGuysCharacterController fgcc)
        {
            SetGeometryCollidersAsTrigger(false);
        }

        private void SetGeometryCollidersAsTrigger(bool state)
        {
            if (_geometryColliders != null && _geometryColliders.Count > 0)
            {
                foreach (var col in _geometryColliders)
                {
                    col.isTrigger = state;
                }
            }
        }

        // This is server only to start the whole thing.
        public void SendProcessByEvent(KitchenFoodSO.FoodProcessingTypes processingType)
        {
            // Only the server starts processing, and a call on a client does nothing. The remote
            // method then runs ProcessBy on every peer.
            if (GameState.IsGameServer)
            {
                InvokeMethodEverywhere(_processIndex, new object[] { (int)processingType });
            }
        }

        private void ProcessBy(int processingType)
        {
            ProcessBy((KitchenFoodSO.FoodProcessingTypes)processingType);
        }

        private void ProcessBy(KitchenFoodSO.FoodProcessingTypes processingType)
        {
            // Delegates to the current state. RuinedState keeps the empty base ProcessBy, so
            // ruined food ignores any further processing.
            _currentState.ProcessBy(processingType);
        }

        private void HideAllGOs()
        {
            _freshGO.SetActive(false);
            _processedGO.SetActive(false);
            _ruinedGO.SetActive(false);
        }

        private void DestroyThisAfterDelay(float delay)
        {
            if (GameState.IsGameServer)
            {
                StartCoroutine(DestroyThisAfterDelayRoutine(delay));
            }
        }

        private IEnumerator DestroyThisAfterDelayRoutine(float delay)
        {
            yield return CoroutineUtils.WaitForSecondsRealtime.Get(delay);
            // Runs only on the server, because DestroyThisAfterDelay starts this coroutine only
            // there.
            RequestDestroy();
        }

        public void RequestDestroy()
        {
            // Every peer unsubscribes from the carry events, but only the server sends the network
            // destroy request.
            _carryObject.OnStartBeingCarried -= OnFoodUnitPicked;
            _carryObject.OnStopBeingCarried -= OnFoodUnitDropped;

            if (GameState.IsGameServer)
            {
                GameStateServerActioner.RequestDestroy(GetComponent<MIVAREXNetObject>());
            }
        }

        public static bool IsValid(Collider collider, out COMMON_FoodUnit food)
        {
            // Example: the trash bin passes the collider that entered its trigger, and the lookup
            // finds only the main collider of a currently enabled unit.
            return _spawnedFoodUnits.TryGetValue(collider, out food);
        }
        #endregion

        #region STATE_MACHINE

        abstract class FoodUnitState
        {
            protected COMMON_FoodUnit _foodUnit;

            public virtual void ProcessBy(KitchenFoodSO.FoodProcessingTypes processingType) { }

            public virtual void OnStateStart(COMMON_FoodUnit foodUnit)
            {
                _foodUnit = foodUnit;
            }
        }

        class FreshState : FoodUnitState
        {
            public override void OnStateStart(COMMON_FoodUnit foodUnit)
            {
                base.OnStateStart(foodUnit);

                foodUnit.HideAllGOs();
                foodUnit._freshGO.SetActive(true);
            }

            public override void ProcessBy(KitchenFoodSO.FoodProcessingTypes processingType)
            {
                // Example: food whose ProcessingType flags include the given type becomes
                // processed, and any other type ruins it.
                if (_foodUnit._data.ProcessingType.HasFlag(processingType))
                {
                    _foodUnit.ChangeState<ProcessedState>();
                }
                else
                {
                    _foodUnit.ChangeState<RuinedState>();
                }
            }
        }

        class ProcessedState : FoodUnitState
        {
            public override void OnStateStart(COMMON_FoodUnit foodUnit)
            {
                base.OnStateStart(foodUnit);

                foodUnit.HideAllGOs();
                foodUnit._processedGO.SetActive(true);
            }

            public override void ProcessBy(KitchenFoodSO.FoodProcessingTypes processingType)
            {
                // Processing food that is already processed ruins it, whatever the type.
                _foodUnit.ChangeState<RuinedState>();
            }
        }

        class RuinedState : FoodUnitState
        {
            public override void OnStateStart(COMMON_FoodUnit foodUnit)
            {
                base.OnStateStart(foodUnit);
                foodUnit.HideAllGOs();
                foodUnit._ruinedGO.SetActive(true);

                // Destruction is scheduled only on the server; clients just switch to the ruined
                // visual here.
                foodUnit.DestroyThisAfterDelay(foodUnit._ruinedDestroyDelay);
            }
        }

        #endregion
    }
}
