using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_Dispenser : RMIBehaviour
    {
        [Tooltip("Maximum number of items that the dispenser can hold. Set to a negative value for an infinite capacity.")]
        [SerializeField]
        private int _capacity = -1;

        [ShowIf("_autoRefill")]
        [Tooltip("How long since the last time an item was dispensed before it starts refilling its stock.")]
        [SerializeField]
        private float _initialRefillDelay = 5f;

        [ShowIf("_autoRefill")]
        [Tooltip("How long since the last refill before it adds one more item.")]
        [SerializeField]
        private float _nextRefillDelay = 1f;

        [SerializeField]
        [Tooltip("Capacity states (empty, low capacity, high capacity). Important: Lower capacity states should go before higher capacity states.")]
        private List<CapacityState> _capacityStates = new List<CapacityState>() {
            new CapacityState() {
                AmountUpperLimit = 9999, Colour = Color.green
            }
        };

        [Tooltip("If checked, the dispenser will gradually refill back to its capacity.")]
        [SerializeField]
        private bool _autoRefill;

        [Tooltip("If checked, the dispenser will refill when the linked spawner detects instances were destroyed.")]
        [SerializeField]
        private bool _isRefillLinkedToSpawnerInstances = false;

        /** Reference to the linked spawner instance.
         * Awake() will fetch the reference, unless you already did it yourself.
         */
        private COMMON_PrefabSpawnerBase _spawner;

        /** Amount of items remaining in the dispenser. */
        private int _remainingAmount;

        /** RMI hash for the OnItemDispensed method that is called from the server. */
        private int _onItemDispensedRMI;

        /** RMI hash for the OnItemDispenseFailed method that is called from the server. */
        private int _onItemDispenseFailedRMI;

        /** RMI hash for the OnItemRefilled method that is called from the server. */
        private int _onItemRefilledRMI;

        /** RMI hash for the OnItemSelectionChanged method that is called from the server. */
        private int _onItemSelectionChangedRMI;

        /** If > 0f, counts down to zero, and when it has reached zero, will refill the dispenser by 1. */
        private float _refillTimer;

        public Action OnItemDispensedEvent;
        public Action OnItemDispenseFailedEvent;
        public Action OnItemRefilledEvent;
        public Action OnItemSelectionChangedEvent;

        public int RemainingAmount
        {
            get { return _remainingAmount; }
        }

        public bool HasInfiniteCapacity
        {
            get { return _capacity < 0; }
        }

        public Color CapacityStateColour
        {
            get
            {
                int numStates = _capacityStates.Count;

                if (numStates > 0 && !HasInfiniteCapacity)
                {
                    foreach (var state in _capacityStates)
                    {
                        if (_remainingAmount <= state.AmountUpperLimit)
                        {
                            return state.Colour;
                        }
                    }
                }

                // With infinite capacity, or when the amount is above every limit, the last
                // state's colour is used; black only when no states exist.
                return numStates > 0 ? _capacityStates[numStates - 1].Colour : Color.black;
            }
        }

        private int _selectedEntryIndex = -1;
        public int SelectedEntryIndex
        {
            get
            {
                return _selectedEntryIndex;
            }
            private set
            {
                if (value != _selectedEntryIndex)
                {
                    _selectedEntryIndex = value;
                    OnItemSelectionChangedEvent?.Invoke();
                }
            }
        }

        /*---------------------------------------------------------------------------*/
        private void FetchPrefabSpawner()
        {
            _spawner = GetComponent<COMMON_PrefabSpawnerBase>();
        }

        protected override void RegisterRemoteMethods()
        {
            _onItemDispensedRMI = RegisterRemoteMethod("OnItemDispensed", typeof(Action<int>));
            _onItemDispenseFailedRMI = RegisterRemoteMethod("OnItemDispenseFailed", typeof(Action));
            _onItemRefilledRMI = RegisterRemoteMethod("OnItemRefilled", typeof(Action<int>));
            _onItemSelectionChangedRMI = RegisterRemoteMethod("OnItemSelectionChanged", typeof(Action<int>));
        }

        /** Fetches the required references. */
        protected override void Awake()
        {
            base.Awake();

            if (_spawner == null)
            {
                FetchPrefabSpawner();
            }
            MIVAREX.Utility.GDbg.assert(_spawner != null, "Please add a COMMON_PrefabSpawnerBase-derived component to the GameObject.", this);

            // Starts full; infinite capacity (negative) starts at 0, which is fine as it is never
            // checked then.
            _remainingAmount = Mathf.Max(_capacity, 0);
            _refillTimer = -1f; // Deactivated
        }

        /** Subscribes to the linked spawner's events. */
        public void Start()
        {
            SelectedEntryIndex = _spawner.SelectedEntryIndex;
            if (GameState.IsGameServer)
            {
                _spawner.OnSelectedEntryChanged += () => {
                    // Only the server announces selection changes; clients learn them through the
                    // remote call or their own spawner.
                    InvokeMethodEverywhere(_onItemSelectionChangedRMI, _spawner.SelectedEntryIndex);
                };

                if (_isRefillLinkedToSpawnerInstances)
                {
                    _capacity = _spawner.maxInstances;
                    _spawner.OnDespawnedInstance += (int currentInstanceCount) =>
                    {
                        // Remaining is capacity minus live instances, so a despawn frees one slot.
                        _remainingAmount = _capacity - currentInstanceCount;
                        InvokeMethodEverywhere(_onItemRefilledRMI, _remainingAmount);
                    };
                }
            }
            else
            {
                // Client-only
                enabled = false;

                _spawner.OnSelectedEntryChanged += () => {
                    SelectedEntryIndex = _spawner.SelectedEntryIndex;
                };
            }
        }

        /** Handles the automatic refill. Runs <b>only on the server</b>. */
        public void Update()
        {
            MIVAREX.Utility.GDbg.assert(GameState.IsGameServer, "This code is supposed to run on the server only.", null);
            // Check for automatic refill.
            if (!HasInfiniteCapacity && _remainingAmount < _capacity && _refillTimer > 0f)
            {
                MIVAREX.Utility.GDbg.assert(_autoRefill, "Inconsistent state: Auto-refill is disabled, refill timer is > 0f.", this);

                // Decrement timer and check for refill
                _refillTimer -= Time.deltaTime;
                if (_refillTimer <= 0f)
                {
                    _remainingAmount++;
                    // Next item follows after the shorter delay until full, then the timer is
                    // switched off.
                    _refillTimer = _remainingAmount < _capacity ? _nextRefillDelay : -1f;
                    InvokeMethodEverywhere(_onItemRefilledRMI, _remainingAmount);
                }
            }
        }

        /** 
        * This method can only be invoked successfully from the server.  The server knows how fast clients can
        * press while accounting for latency. 
        */
        public bool DispenseItem()
        {
            MIVAREX.Utility.GDbg.assert(GameState.IsGameServer, "This method can only be called from the server.", this);

            // Count drops only if the spawner actually spawned; infinite capacity goes negative,
            // which nothing reads as a limit.
            if ((HasInfiniteCapacity || _remainingAmount > 0) && _spawner.TryTriggerSpawn())
            {
                _remainingAmount--;
                InvokeMethodEverywhere(_onItemDispensedRMI, _remainingAmount);  // Server-only code
                if (!HasInfiniteCapacity)
                {
                    // Don't invoke this if the dispenser has infinite capacity.

                    if (_autoRefill)
                    {
                        // Each dispense restarts the longer first delay, so refill waits for a
                        // pause in use.
                        _refillTimer = _initialRefillDelay;
                    }
                }
                return true;
            }
            else
            {
                InvokeMethodEverywhere(_onItemDispenseFailedRMI);
                return false;
            }
        }

        public void OnDispenseButtonPressed(float buttonPressedFixedSimulationTime)
        {
            if (GameState.IsGameServer)
            {
                DispenseItem();
            }
        }

        /** 
         * Retrieves the remaining amount of objects after an item has been picked up by the player.
         * <remarks> Leave as private. </remarks>
         */
        private void OnItemDispensed(int remainingAmount)
        {
            if (GameState.HasGameClient)
            {
                // Clients overwrite their count with the server's so both agree.
                _remainingAmount = remainingAmount;        // This is a security measure to make sure the clientside representation is up to date.
            }
            // Client side events go out here so we still trigger on the server in dedicated environments
            OnItemDispensedEvent?.Invoke();
        }

        /** Leave as private. */
        private void OnItemDispenseFailed()
        {
            // Client side events go out here so we still trigger on the server in dedicated environments
            OnItemDispenseFailedEvent?.Invoke();
        }

        /** 
         * Retrieves the remaining amount of objects after one instance has been refilled by this dispenser.
         * <remarks> Leave as private. </remarks>
         */
        private void OnItemRefilled(int remainingAmount)
        {
            if (GameState.HasGameClient)
            {
                _remainingAmount = remainingAmount;
            }
            // Client side events go out here so we still trigger on the server in dedicated environments
            OnItemRefilledEvent?.Invoke();
        }

        /** Leave as private. */
        private void OnItemSelectionChanged(int selectedEntryIndex)
        {
            SelectedEntryIndex = selectedEntryIndex;
        }

        [System.Serializable]
        private struct CapacityState
        {
            public int AmountUpperLimit;
            public Color Colour;
        }
    }
}
