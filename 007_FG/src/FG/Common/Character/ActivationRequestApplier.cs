/*
 * Collects activation requests that arrive in character snapshots and applies them once per
 * managed update on the server for the assigned character controller. AddActivationRequests merges
 * a collection into a pending list, keeping one request per target id and overwriting it when a
 * later start time arrives. OnManagedUpdate applies the pending list, then clears it and returns
 * every request to a pool, so pending requests last a single update. Modifier targets go to a
 * modifier manager found by walking up the parent chain; other targets are looked up as net
 * objects and activated through IActivateable when allowed.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    /// <summary>
    /// The goal of this class is to receive a list of activation requests and be in charge of applying them for a character controller via tryAddModifier() 
    /// </summary>
    public sealed class ActivationRequestApplier
    {
        /// <summary>
        /// Maps a target id to its index in _toBeActivated so that duplicate ids within one update
        /// are merged. It is cleared together with the list.
        /// </summary>
        private readonly Dictionary<MIVAREXNetID, int> _indexLookups;
        private readonly List<ActivationRequest> _toBeActivated;
        /// <summary>
        /// The pool is prefilled with MaxActivationRequestPerSnapshot (5) requests.
        /// GetRequestFromPool allocates a new one when the pool is empty, and OnManagedUpdate
        /// pushes all of them back, so the pool can grow past 5.
        /// </summary>
        private readonly Stack<ActivationRequest> _requestsPool = new Stack<ActivationRequest>(ActivationRequestCollection.MaxActivationRequestPerSnapshot);

        private FallGuysCharacterController _fgcc;

        public ActivationRequestApplier()
        {
            _indexLookups = new Dictionary<MIVAREXNetID, int>();
            _toBeActivated = new List<ActivationRequest>(ActivationRequestCollection.MaxActivationRequestPerSnapshot);

            for (int i = 0; i < ActivationRequestCollection.MaxActivationRequestPerSnapshot; i++)
            {
                _requestsPool.Push(new ActivationRequest());
            }
        }

        public void SetFallGuyCharacterController(FallGuysCharacterController fgcc)
        {
            _fgcc = fgcc;
        }

        private ActivationRequest GetRequestFromPool()
        {
            if (_requestsPool.Count > 0)
                return _requestsPool.Pop();
            else
                return new ActivationRequest();
        }

        /// <summary>
        /// Add an activation request to the applier. The returns a bool if it has to sort the toBeActivated list or not.
        /// The state of the toBeActivated list is not relevant on the server since we always only have one item in it.
        /// </summary>
        public bool AddActivationRequests(ActivationRequestCollection requestCollection)
        {
            bool hasToReSort = false;
            int index = -1;
            // Only the first currentActiveRequests entries of the collection hold valid data.
            for (int i = 0; i < requestCollection.currentActiveRequests; i++)
            {
                ActivationRequest req = requestCollection.activationRequests[i];
                // Example: a pending request for id 7 has start time 1.0 and an incoming one has
                // 1.5, so the incoming data overwrites the entry and hasToReSort becomes true. An
                // incoming 0.8 would be ignored. The overwrite copies the same target id, so the
                // lookup stays valid.
                if (_indexLookups.TryGetValue(req.activationTarget.objectIdentifier, out index))
                {
                    //If we need to re-sort
                    if (req.ActivationStartTime > _toBeActivated[index].ActivationStartTime)
                    {
                        hasToReSort = true;
                        req.CopyChangesTo(_toBeActivated[index]);
                    }
                }
                else
                {
                    ActivationRequest requestToFill = GetRequestFromPool();
                    // The request is copied into a pooled instance because the collection's slots
                    // are overwritten by later deserialization.
                    req.CopyChangesTo(requestToFill);

                    // The index is recorded before Add, so it equals the position the new element
                    // takes.
                    _indexLookups.Add(requestToFill.activationTarget.objectIdentifier, _toBeActivated.Count);
                    _toBeActivated.Add(requestToFill);
                }
            }

            return hasToReSort;
        }

        private void TryApplyActivationRequests()
        {
            // With no game state, or when not running as the server, nothing is applied.
            // OnManagedUpdate still clears the pending list.
            IGameStateView gameState = _fgcc.GameState;
            if (gameState == null)
                return;
            //This should only be called on the server.
            if (!_fgcc.GameState.IsGameServer)
                return;

            UnityEngine.GameObject go = null;
            ActivationRequest req = null;
            for (int i = 0; i < _toBeActivated.Count; i++)
            {
                req = _toBeActivated[i];
                if (req.activationTarget.objectType == JointTargetObjectType.Modifier)
                {
                    // For modifier targets, the object identifier is cast to uint and used as the
                    // modifier id.
                    CharacterModifierSO modifier = Singleton<CharacterModifierSOCollection>.Instance.GetCharacterModifierById((uint)req.activationTarget.objectIdentifier);
                    if (modifier != null)
                    {
                        CharacterModifierManager manager = _fgcc.ModifierManager;
                        // Each scope step moves one level up through Parent. Scope 0 uses the
                        // character's own manager, and scope 2 uses its grandparent.
                        for (int usedScope = 0; usedScope < req.GetSpecificScope(); usedScope++)
                        {
                            manager = manager.Parent;
                        }

                        GDbg.DebugLog($"Debug activating modifier {modifier.ID} at scope {manager.Scope}");
                        manager.TryAddModifier(modifier, req.activationTarget, req.ActivationStartTime);
                    }

                    // A modifier request never falls through to the net object path, even when no
                    // modifier matches its id.
                    continue;
                }

                GDbg.DebugLog("Testing activation request");
                go = gameState.GetNetObjectByJointTargetDescription(req.activationTarget);
                if (go == null)
                {
                    continue;
                }

                // GetComponentInParent searches the found object and its ancestors, so the target
                // can be a child of the activatable.
                IActivateable activateable = go.GetComponentInParent<IActivateable>();
                if (activateable == null)
                {
                    continue;
                }

                float time = req.ActivationStartTime;
                // The requested start time is passed both to CanPlayerActivate and to Activate.
                if (!activateable.CanPlayerActivate(_fgcc, time))
                {
                    continue;
                }

                GDbg.DebugLog("ACTIVATING");
                activateable.Activate(_fgcc, time);
            }
        }

        public void OnManagedUpdate()
        {
            if (_fgcc != null)
            {
                TryApplyActivationRequests();
            }

            // This clearing runs even when _fgcc is null, so pending requests never carry over
            // into the next update.
            _indexLookups.Clear();

            for (int i = 0; i < _toBeActivated.Count; i++)
            {
                ActivationRequest req = _toBeActivated[i];
                // Each request is cleared before it is pooled, so a reused request starts empty.
                req.Clear();
                _requestsPool.Push(req);
            }

            _toBeActivated.Clear();
        }
    }
}
