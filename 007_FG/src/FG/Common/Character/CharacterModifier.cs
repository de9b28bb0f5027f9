using System;
using System.Collections;
using System.Collections.Generic;
using MIVAREX;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;


namespace FG.Common.Character
{
    [Serializable]
    public abstract class CharacterModifierSO : ScriptableObject, ICharacterModifier
    {
        /// <summary>
        /// The ID is written only while it is still zero, so an ID set in the inspector is kept and
        /// a repeated init cannot change it.
        /// </summary>
        public void OnInitSetId(uint id)
        {
            if (_id == 0)
            {
                _id = id;
            }
        }

        [Tooltip("The unique ID of the modifier")] [SerializeField]
        private uint _id = 0;

        public uint ID { get { return _id; } }

        [Tooltip("Used for human reference and debug text ingame")] [SerializeField]
        private string _displayName;
        public string DisplayName{ get => _displayName; }

        [Tooltip("Will reapplying this modifier while its active refresh its duration?")] [SerializeField]
        private bool _canRefresh = false;

        [Tooltip("How long the modifier must have been applied before it can be refreshed again")] [SerializeField]
        private float _refreshCooldownDuration = 1.0f;
        
        [Tooltip("Will this modifiers status be syncrhonised with remotes? Modifiers with important visual effects, or effect motor functions behaviour should be synchronised")]
        [SerializeField]
        private bool _replicateOnRemotes = false;

        [Tooltip("How this modifiers lifetime is managed. Timed runs for a certain duration. Perpetual lasts until something consumes it")]
        [SerializeField]
        private CharacterModifierType _type;
        
        [Tooltip("If this modifier is Timed, how long it should last until it expires")]        
        [SerializeField]
        private float _duration = 0.0f;
        public float Duration{get => _duration;}

        public bool CanRefresh{get => _canRefresh;}
        public float RefreshCooldown{ get => _refreshCooldownDuration;}
        public bool ReplicateOnRemotes{get => _replicateOnRemotes;}
        public CharacterModifierType ApplicationType{get => _type;}

        public abstract ICharacterModifierData ModifierData { get; }

        [Space]
        [Tooltip("If this modifier should appear in the debug modifier section of the pause menu")]
        [SerializeField]
        private bool _debugShowInPauseMenu = false;
        public bool DebugShowInPauseMenu{get => _debugShowInPauseMenu;}
        public override string ToString()
        {
            return $"_id={_id} type={_type} duration={_duration} ";
        }
    }

    /// <summary>
    /// Pooled Instances of character modifiers. Holds times which are relevant to each running instance  
    /// </summary>
    public sealed class CharacterModifierInstance
    {
        private ICharacterModifier _modifier;

        private float _localStartedTime = 0;
        private float _endTime = 0;
        private bool _serverVerified = false;
        private bool _forceInvalidate = false;

        //a modifier that has not been confirmed by the server within this time is treated as inactive
        private const float MaxWaitConfirmationTimeFromServer = 1.0f;

        public delegate void OnModifierEnd(CharacterModifierInstance inst);

        public event OnModifierEnd onLocalModifierEnd;

        /// <summary>
        /// The end time is derived from the start, e.g. start 10 with Duration 5 gives end 15.
        /// </summary>
        private void AdjustStart(float newStartTime)
        {
            _localStartedTime = newStartTime;
            _endTime = _localStartedTime + _modifier.Duration;
        }

        /// <summary>
        /// A refresh needs the cooldown to have passed and the new start to be later, e.g. start 10
        /// with cooldown 1 accepts 11.5 but rejects 11.
        /// </summary>
        public bool CanRefresh(float newStartTime)
        {
            bool valid = _modifier.CanRefresh 
                && _localStartedTime + _modifier.RefreshCooldown < newStartTime 
                && _localStartedTime < newStartTime;

            return valid;
        }
        
        public bool AttemptRefresh(float newStartTime)
        {
            if (CanRefresh(newStartTime) == false)
                return false;

            AdjustStart(newStartTime);
            // A refreshed instance needs confirmation again, so it lapses after the wait window
            // unless the server verifies it.
            _serverVerified = false;

            return true;
        }

        public bool IsActive(float simulationTime)
        {
            if (_forceInvalidate)
            {
                return false;
            }

            // An unconfirmed instance counts as active for only one second after its local start,
            // e.g. started at 10 it stops counting at 11.
            if (_serverVerified == false && _localStartedTime + MaxWaitConfirmationTimeFromServer <= simulationTime)
            {
                return false;
            }

            switch (_modifier.ApplicationType)
            {
                case CharacterModifierType.Perpetual:
                    return true;

                case CharacterModifierType.Timed:
                    // A Timed modifier whose duration is under 0.1 is never active.
                    if(Math.Abs(_endTime - _localStartedTime) < 0.1f)
                        return false;
                    
                    if (_endTime <= simulationTime)
                        return false;                        
                    
                    return true;
            }

            // Any application type other than Perpetual or Timed is treated as inactive.
            return false;
        }

        public float GetEndTime()
        {
            switch (_modifier.ApplicationType)
            {
                case CharacterModifierType.Perpetual:
                    return float.MaxValue;

                case CharacterModifierType.Timed:
                    return _endTime;
            }

            // Unknown application types report an end time of zero.
            return 0;
        }

        public void CopyTo(CharacterModifierState state)
        {
            state.modifierID = _modifier.ID;
            state.startTime = _localStartedTime;
        }

        public void SetFrom(ICharacterModifier modifier, CharacterModifierState state)
        {
            // State received from the server counts as verified at once, with no confirmation
            // window.
            _modifier = modifier;
            AdjustStart(state.startTime);
            _serverVerified = true;
        }

        public void SetFrom(CharacterModifierInstance instance, CharacterModifierState state)
        {
            // The modifier definition is reused from the given instance; only the start time comes
            // from the state.
            SetFrom(instance._modifier, state);
        }

        public void Reset()
        {
            _localStartedTime = 0;
            _endTime = 0;
            _serverVerified = false;
            // Subscribers are dropped so a pooled instance does not call handlers from its
            // previous use.
            onLocalModifierEnd = null;
            _forceInvalidate = false;
        }

        public void OnEnd()
        {
            onLocalModifierEnd?.Invoke(this);
        }
        
        public override string ToString()
        {
            switch (_modifier.ApplicationType)
            {
                case CharacterModifierType.Timed:
                    return $"Powerup: endTime={_endTime} serverVerified = {_serverVerified} mod:{_modifier.ToString()}";
                case CharacterModifierType.Perpetual:
                    return $"Global : serverVerified = {_serverVerified} mod:{_modifier.ToString()}";
            }

            return "";
        }

        public bool TryInvalidateIfType<InterfaceType>()
        {
            if (_modifier.ModifierData is InterfaceType)
            {
                // Invalidation only flags the instance; the manager removes it during its next
                // cleanup.
                _forceInvalidate = true;
                return true;
            }

            return false;
        }


        public bool IsActiveAndType<InterfaceType>(float simulationTime)
        {
            return _modifier.ModifierData is InterfaceType && IsActive(simulationTime);
        }

        public InterfaceType GetModifierOfType<InterfaceType>() where InterfaceType : class
        {
            return _modifier.ModifierData as InterfaceType;
        }

        public void SetAndStart(ICharacterModifier modifier, float simulationTime)
        {
            _modifier = modifier;
            AdjustStart(simulationTime);
            _serverVerified = false;
        }

        public void VerifyOnServer(out bool shouldReplicateOnRemotes)
        {
            _serverVerified = true;
            shouldReplicateOnRemotes = _modifier.ReplicateOnRemotes;
        }

        public Type GetModifierType()
        {
            return _modifier.GetType();
        }

        public uint GetModifierId()
        {
            return _modifier.ID;
        }

        public float GetStartedTime()
        {
            return _localStartedTime;
        }

        public bool ShouldReplicateOnRemotes()
        {
            return _modifier.ReplicateOnRemotes;
        }

        public bool TryToCombineToIfType<DataType, InterfaceType>(DataType summedModifier) where DataType : ISummableModifierData
        {
            if (_modifier.ModifierData is InterfaceType)
            {
                summedModifier.Combine(_modifier.ModifierData);
                return true;
            }
            return false;
        }

        public bool GetVerifiedByServer()
        {
            return _serverVerified;
        }

        public CharacterModifierType GetApplicationType()
        {
            return _modifier.ApplicationType;
        }
    }

    public static class CharacterModifierInstancePool
    {
        private static Stack<CharacterModifierInstance> _pooledInstances;

        private static bool _canGrow = false;

        public static int NumRemaining { get => _pooledInstances.Count; }

        /// <summary>
        /// Coroutine that creates one instance per frame until the pool holds capacity; a smaller
        /// capacity never shrinks the pool.
        /// </summary>
        public static IEnumerator Init(int capacity, bool canGrow)
        {
            if (_pooledInstances == null)
            {
                _pooledInstances = new Stack<CharacterModifierInstance>();
            }

            if (capacity > _pooledInstances.Count)
            {
                for (int i = _pooledInstances.Count; i < capacity; ++i)
                {
                    _pooledInstances.Push(new CharacterModifierInstance());
                    yield return null;
                }
            }

            _canGrow = canGrow;
        }

        public static bool TryGetObject(out CharacterModifierInstance instance)
        {
            // When growth is allowed and the pool is empty, a fresh instance is built instead of
            // failing.
            if (_pooledInstances.Count == 0 && _canGrow == true)
            {
                instance = new CharacterModifierInstance();
                return true;
            }

            if (_pooledInstances.Count > 0)
            {
                instance = _pooledInstances.Pop();
                return true;
            }

            instance = null;
            return false;
        }

        public static void Return(CharacterModifierInstance inst)
        {
            // Reset happens on return, so every popped instance starts from cleared timings and
            // handlers.
            inst.Reset();
            _pooledInstances.Push(inst);
        }
    }
   
    public sealed class CharacterModifierManager
    {
        private class CachedModifier
        {
            public readonly ICharacterModifierData characterModifier;
            public readonly float                  endTime;

            public CachedModifier(ICharacterModifierData characterModifier, float endTime)
            {
                this.characterModifier = characterModifier;
                this.endTime = endTime;
            }

            /// <summary>
            /// An entry is still active at exactly its end time.
            /// </summary>
            public bool IsActive(float time)  
            {
                return endTime >= time;
            }
        }

        public enum CharacterModifierManagerScope : int
        {
            Character = 0,   //Global per character, such as modifiers 
            Level     = 1,   //Level Modifiers provide modifications to...everything.....
            MAX       = 2
        }

        public enum ModifierAddedSuccess : int
        {
            Failed = 0,
            Added = 1,
            Refreshed = 2
        }

        /// <summary>
        /// Fixed limit on instances per manager; adds past it fail rather than grow the list.
        /// </summary>
        public const int MAX_MODIFIERS = 8;
        private CharacterModifierManager _parent;

        private readonly List<CharacterModifierInstance> _activeModifiers;
        private readonly HashSet<uint> _activeModifierUniqueIds;

        private readonly CharacterModifierManagerScope _scope;
        private readonly int _scopeAsInt;
        
        private readonly List<ActivationRequest> _pendingModifierRequestsToServer;

        private bool _hasExpiredModifiers = false;

        private bool _isAuthoritative = false;
        private bool _resyncToClients = false;
        private bool _resyncToRemotes = false;

        public bool ShouldResyncToClients{get{return _resyncToClients;}}
        public bool ShouldResyncToRemotes{get{return _resyncToRemotes;}}
        
        public CharacterModifierManager Parent{ get{ return _parent;}}
        public CharacterModifierManagerScope Scope{ get => _scope;}
        
        public CharacterModifierManager(CharacterModifierManagerScope scope, bool isAuthortaive = false)
        {            
            _activeModifiers = new List<CharacterModifierInstance>(MAX_MODIFIERS);
            _activeModifierUniqueIds = new HashSet<uint>();
            _pendingModifierRequestsToServer = new List<ActivationRequest>();
            _isAuthoritative = isAuthortaive;

            _scope = scope;
            _scopeAsInt = (int)scope;

            _parent = null;
        }

        public void SetParent(CharacterModifierManager parent)
        {
            
            // Parents must have a higher scope, e.g. Character under Level, which keeps the chain
            // finite and each scope's snapshot slot distinct.
            GDbg.assert( (int)parent._scope > (int)_scope, "CharacterModifierManagers must be parented to another manager of greater scope");
            _parent = parent;
            // The parent's authority is copied when parenting, so SetParent must follow the
            // parent's construction with its final authority.
            _isAuthoritative = _parent._isAuthoritative;        //We dont want to keep extra bools around.
        }

        /// <summary>
        /// Determines if this character has any active modifiers of the specified type. This will also check if the parent manager has any active modifiers, if it has one.
        /// </summary>
        /// <param name="simulationTime"> The current simulation time </param>
        /// <typeparam name="ModifierInterfaceType"> Interface which determines if a modifier is of the given type </typeparam>
        /// <returns> True if there is an active modifier of the specified type, false otherwise</returns>
        public bool HasModifierOfType<ModifierInterfaceType>(float simulationTime)
            where ModifierInterfaceType : class, IMarkerModifierData
        {
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                CharacterModifierInstance modifier = _activeModifiers[i];
                if (modifier.IsActiveAndType<ModifierInterfaceType>(simulationTime))
                {
                    return true;
                }
            }

            if (_parent != null)
            {
                return _parent.HasModifierOfType<ModifierInterfaceType>(simulationTime);
            }
            
            return false;
        }

        public bool GetFirstModifierOfType<ModifierInterfaceType>(float simulationTime, out ModifierInterfaceType modifier)
            where ModifierInterfaceType : class, IMarkerModifierData
        {
            modifier = default;
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                CharacterModifierInstance mod = _activeModifiers[i];
                if (mod.IsActiveAndType<ModifierInterfaceType>(simulationTime))
                {
                    modifier = mod.GetModifierOfType<ModifierInterfaceType>();
                    return true;
                }
            }

            if (_parent != null)
            {
                return _parent.GetFirstModifierOfType(simulationTime, out modifier);
            }

            return false;
        }

        public bool GetSummedModifiersForType<ModifierInterfaceType, ModifierDataType>(float simulationTime, ModifierDataType summedModifier)
            where ModifierInterfaceType : ISummableModifierData
            where ModifierDataType : class, ISummableModifierData, new()
        {
            summedModifier.Reset();
            // The walk adds matching active modifiers from this manager and every parent into the
            // one accumulator.
            float nextExpireTime = RecursiveGetSummedModifiersForType<ModifierDataType, ModifierInterfaceType>(ref summedModifier, simulationTime);

            if (nextExpireTime < float.MaxValue)
            {
                ModifierDataType tmp = new ModifierDataType();
                tmp.Combine(summedModifier);
            }

            return summedModifier != null;
        }

        /// <summary>
        /// Determines if the specified modifier is refreshable. Note: This function does not attempt to refresh the modifier, this function
        /// just checks if the specified modifier is currently active and that it can be refreshed. 
        /// </summary>
        /// <param name="modID"> The id of the character modifier you wish to check</param>
        /// <param name="simulationTime"> The current simulation time </param>
        /// <returns> True if the specified modifier was not present or if it was present and refreshable, false otherwise </returns>
        public bool PeekRefreshModifier(uint modId, float simulationTime)
        {
            //First, does this manager even have a modifier with this id?
            if (_activeModifierUniqueIds.Contains(modId) == false)
            {
                // An unknown ID means a new modifier can be added, so this reports true.
                return true; //The modifier does not exist, so the player can safely pickup a new one                    
            }
            //It exists...but because our cached data may not be 100% up to date, we need to search to find it and check if it is expired or not.
            else
            {
                CharacterModifierInstance foundMod = this.FindActiveModifierById(modId);
                // The ID set may still hold an expired entry; flagging cleanup brings it back in
                // line on the next update.
                if (foundMod == null) //We found a modifier, but it is expired and the cached data set is just a bit behind
                {
                    _hasExpiredModifiers = true;
                    return true;
                }
                else
                {
                    return foundMod.CanRefresh(simulationTime);
                }
            }
        }

        /// <summary>
        /// Determines if this character has any active modifiers of the specified type. This will also check if the parent manager has any active modifiers, if it has one.
        /// </summary>
        /// <param name="simulationTime"> The current simulation time </param>
        /// <typeparam name="InterfaceType"> Interface which determines if a modifier is of the given type </typeparam>
        /// <returns> True if there is an active modifier of the specified type, false otherwise</returns>
        public bool CheckHasModifierOfType<InterfaceType>(float simulationTime) where InterfaceType : class, ICharacterModifierData
        {
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                CharacterModifierInstance modifier = _activeModifiers[i];
                if (modifier.IsActiveAndType<InterfaceType>(simulationTime))
                {
                    return true;
                }
            }

            if (_parent != null)
            {
                return _parent.CheckHasModifierOfType<InterfaceType>(simulationTime);
            }

            return false; 
        }

        /// <summary>
        /// Clears all active modifiers from this manager of the specified type. Note: The modifier is marked for deletion and will be cleared from our mangaer at the 
        /// start of our next update. 
        /// </summary>
        /// <typeparam name="InterfaceType"> The interface determining the type of modifier to clear </typeparam>
        /// <returns> True if at least one modifier was cleared from this manager, false if no modifiers were cleared</returns>
        public bool ClearModifiersOfType<InterfaceType>()
        {
            int numInvalidated = 0;
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                CharacterModifierInstance modifier = _activeModifiers[i];
                if (modifier.TryInvalidateIfType<InterfaceType>())
                {
                    ++numInvalidated;
                }
            }

            if (numInvalidated > 0)
            {
                _hasExpiredModifiers = true;
                return true;
            }

            return false;
        }

        public CharacterModifierInstance TryAddModifier(ICharacterModifier modifier, JointTargetDescription applier, float simulationTime, int applyAtScope = 0)
        {            
            // A null return means either the pool had nothing to give or the add failed; on
            // failure the instance goes back to the pool.
            if (CharacterModifierInstancePool.TryGetObject(out var instance))
            {
                instance.SetAndStart(modifier, simulationTime);
                ModifierAddedSuccess result = TryAddModifier(instance, applier, simulationTime, applyAtScope);
                if (result == ModifierAddedSuccess.Added)
                {                    
                    return instance;
                }
                else
                {
                    CharacterModifierInstancePool.Return(instance);
                    if (result == ModifierAddedSuccess.Refreshed)
                    {
                        return FindActiveModifierById(modifier.ID);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Attempts to add and / or refresh the specified modifier within this manager. If the specified modifier hits any validation checks then manager is unchanged, otherwise
        /// the manager is either added/refreshed depending on the current state.
        /// </summary>
        /// <param name="mod"> The modifier you wish to add to the manager</param>
        /// <param name="applier"> The description of who is applying the modifier (not needed if this manager is authoritative) </param>
        /// <param name="simulationTime"> The current simulation time </param>
        /// <returns> True if the modifier was successfully added to the manager (either as a new modifier or as a refresh), otherwise false if the manager is unchanged</returns>
        public ModifierAddedSuccess TryAddModifier(CharacterModifierInstance mod, JointTargetDescription applier, float simulationTime, int applyAtScope = 0)
        {
            //Before we do anything, ensure that our modifier can even be added.
            if(_activeModifiers.Count >= MAX_MODIFIERS)
            {
                GDbg.DebugLog("[MOD] Max Modifiers Reached");
                return ModifierAddedSuccess.Failed; //There is no more space for new modifiers
            }

            // The instance is started before this check, so a freshly started one passes unless
            // its type or duration makes it inactive.
            if(mod.IsActive(simulationTime) == false)
            {
                GDbg.DebugLog("[MOD] Modifier being added is not active");
                return ModifierAddedSuccess.Failed; //The modifier attempting to be added has already expired
            }

            //If this manager is not the authoritative manager (so its on a client), then we should never be applying modifiers from nothing and we need a user to tie them back to.
            if(_isAuthoritative == false && applier == null)
            {
                GDbg.DebugLog("[MOD] Local modifiers must have an applier");
                return ModifierAddedSuccess.Failed; //We are a client manager, but we received a request where no user specified who applied it.
            }

            //We can add a new modifier if necessary. We know this won't overflow because of the check earlier. Infact we are guaranteed to be able to add a new modifier here.
            if (_activeModifierUniqueIds.Contains(mod.GetModifierId()) == false)
            {
                GDbg.DebugLog("[MOD] Adding new modifier");
                AddModifier(mod, applier);
                return ModifierAddedSuccess.Added;
            }
            //We should refresh the modifier.
            else
            {
                //Find the modifer we want to refresh.
                CharacterModifierInstance foundMod = this.FindActiveModifierById(mod.GetModifierId());
                if (foundMod != null)
                {
                    if (foundMod.CanRefresh(mod.GetStartedTime()) == false)
                    {
                        return ModifierAddedSuccess.Failed;
                    }
                    GDbg.DebugLog("[MOD] Refreshing modifier");
                    // The refresh uses the incoming instance's start time; that incoming instance
                    // is not stored, so the caller keeps ownership of it.
                    RefreshModifier(foundMod, applier, mod.GetStartedTime());
                    return ModifierAddedSuccess.Refreshed;
                }
                else //Turns out that our hashset was outdated, because the modifier was expired.
                {
                    GDbg.DebugLog("[MOD] Id set is out of sync with active modifiers list");
                    _hasExpiredModifiers = true;                    
                    // The stale ID is cleaned up on the next update, after which the same add can
                    // succeed.
                    return ModifierAddedSuccess.Failed;
                }
            }            
        }

        private CharacterModifierInstance FindActiveModifierById(uint id)
        {
            return _activeModifiers.Find(x => x.GetModifierId() == id);
        }

#region Debug
        /// <summary>
        /// Debug function to add the specified modifier to the character controller, so that we can test out different modifiers
        /// quickly without relying on scene trigger boxes to test.
        /// </summary>
        /// <param name="modifier"> The modifier we want to add to the local character controller </param>
        public void DebugAddModifier(ICharacterModifier modifier, float simulationTime)
        {
            // The debug applier uses the modifier's own ID as the network ID of a Modifier-type
            // target.
            JointTargetDescription debugTarget = new JointTargetDescription(new MIVAREXNetID(modifier.ID), JointTargetObjectType.Modifier);
            TryAddModifier(modifier, debugTarget, simulationTime);            
        }
#endregion

        public CharacterModifierInstance[] GetActiveModifierInstances()
        {
            return _activeModifiers.ToArray();
        }
        
        private void CreateActivationRequest(JointTargetDescription activationTarget, float activationTime)
        {
            ActivationRequest request = new ActivationRequest(activationTarget, activationTime);
            
            // Modifier-type targets are tagged with this manager's scope so the server applies
            // them at the same level.
            if(activationTarget.objectType == JointTargetObjectType.Modifier)
            {
                request.SetSpecificScope(_scopeAsInt);
            }

            GDbg.DebugLog($"[MOD] Add pending modifier request. Scope{_scope}");
            _pendingModifierRequestsToServer.Add(request);
        }

        private void RefreshModifier(CharacterModifierInstance mod, JointTargetDescription applier, float newStartTime)
        {
            if (mod.AttemptRefresh(newStartTime))
            {
                GDbg.DebugLog($"[MOD] Modifier {mod} refreshed locally. Scope{_scope}");

                // The server verifies and marks dirty right away; a client instead queues a
                // request and waits for confirmation.
                if (_isAuthoritative)
                {
                    bool shouldReplicateOnRemotes = false;
                    mod.VerifyOnServer(out shouldReplicateOnRemotes);
                    _resyncToClients = true;
                    if (shouldReplicateOnRemotes)
                    {
                        _resyncToRemotes = true;
                    }
                }
                else
                {
                    CreateActivationRequest(applier, newStartTime);
                }
            }
        }

        private void AddModifier(CharacterModifierInstance mod, JointTargetDescription applier)        
        {
            //We added a new modifier, so it is our responsibility to ensure that the modifier can make its way to the server
            if(_isAuthoritative)
            {
                GDbg.DebugLog($"[MOD] Add server verified modifier. Scope{_scope}");
                bool shouldReplicateOnRemotes = false;
                mod.VerifyOnServer(out shouldReplicateOnRemotes);
                _resyncToClients = true;
                if (shouldReplicateOnRemotes)
                {
                    _resyncToRemotes = true;
                }
            }
            else
            {
                CreateActivationRequest(applier, mod.GetStartedTime());
            }

            //Update our bookkeeping
            _activeModifiers.Add(mod);
            // The ID set holds each ID once, while the list can only gain an ID absent from the
            // set, so both stay one per ID.
            if (_activeModifierUniqueIds.Contains(mod.GetModifierId()) == false)
            {
                _activeModifierUniqueIds.Add(mod.GetModifierId());
            }
        }

        private void RemoveModifier(CharacterModifierInstance mod, int index)
        {
            // Removal is replicated only from the authority; clients just drop their local copy.
            if (_isAuthoritative)
            {
                _resyncToClients = true;
                if (mod.ShouldReplicateOnRemotes())
                {
                    _resyncToRemotes = true;
                }
            }

            // End handlers run before Reset clears them when the instance goes back to the pool.
            mod.OnEnd();
            CharacterModifierInstancePool.Return(mod);
            // Swap-and-pop removal is O(1) but reorders the list; callers looping forward must
            // step the index back to revisit the swapped-in item.
            _activeModifiers[index] = _activeModifiers.Back();
            _activeModifiers.PopBack();
        }

        private float RecursiveGetSummedModifiersForType<DataType, InterfaceType>(ref DataType summedModifier, float simulationTime)
            where DataType : ISummableModifierData, new()
            where InterfaceType : ISummableModifierData
        {
            float nextExpiringTime = float.MaxValue;
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                CharacterModifierInstance modifier = _activeModifiers[i];
                if(modifier.IsActive(simulationTime))
                {
                    if (modifier.TryToCombineToIfType<DataType, InterfaceType>(summedModifier))
                    {
                        nextExpiringTime = Math.Min(nextExpiringTime, modifier.GetEndTime());
                    }
                }
                else
                {
                    // An expired instance met here only flags cleanup; it is not removed during
                    // the walk.
                    _hasExpiredModifiers = true;
                }
            }

            if (_parent != null)
            {
                // The result is the earliest end time across the whole chain; Perpetual matches
                // give float.MaxValue.
                nextExpiringTime = Math.Min(nextExpiringTime, _parent.RecursiveGetSummedModifiersForType<DataType, InterfaceType>(ref summedModifier, simulationTime));
            }

            return nextExpiringTime;
        }
        
        /// <summary>
        /// Determines if we have any pending changes, and if we do, then we add them to the existing collection of changes
        /// </summary>
        /// <param name="activationRequests"> The collection holding all of our pending requests </param>
        /// <param name="currentImportance"> The original inmportance of serializing and sending the state to the server </param>
        public void GetChangesAndReconsiderImportanceLevel(ActivationRequestCollection activationRequests, ref SnapshotChange currentImportance, bool overrideExistingData = true)
        {            
            //We only ever send pending requests to the server, and not to other clients.
            SnapshotChange myImpotrance = (_pendingModifierRequestsToServer.Count > 0) ? SnapshotChange.Important : SnapshotChange.None;

            // Importance only ever rises, so a change found at any scope keeps the snapshot marked
            // for sending.
            if (myImpotrance > currentImportance) currentImportance = myImpotrance;
            activationRequests.AddDataToCollection(_pendingModifierRequestsToServer, overrideExistingData);

            if (_parent != null)
            {
                // Parents append with override off so they do not replace data the child has
                // already added.
                _parent.GetChangesAndReconsiderImportanceLevel(activationRequests, ref currentImportance, false);
            }
            // Requests are cleared once handed over, so each one is sent once.
            _pendingModifierRequestsToServer.Clear();
        }

        /// <summary>
        /// Writes a new modifier state to the specified modifier collection.  
        /// </summary>
        /// <param name="snapshot"> A modifier collection characterizing the state of our manager</param>
        public void CopyChangesToModifiersSnapshot(CharacterModifiersSnapshot snapshot, bool isRemoteReplication)
        {
            // The snapshot starts invalid and is marked valid only if some scope in the chain
            // writes its state.
            snapshot.IsValid = false;
            for (CharacterModifierManager m = this; m != null; m = m._parent)
            {
                if ((isRemoteReplication && m._resyncToRemotes) || (!isRemoteReplication && m._resyncToClients))
                {
                    snapshot.IsValid = true;
                }
            }
            CopyChangesToModifiersSnapshotRecursive(snapshot, isRemoteReplication);
        }       

        private void CopyChangesToModifiersSnapshotRecursive(CharacterModifiersSnapshot snapshot, bool isRemoteReplication, int writeIndexOffset = 0)
        {
            // Every scope is written when any scope in the chain is dirty for that audience, and its
            // dirty flag is cleared after writing.
            if (snapshot.IsValid)
            {
                GDbg.DebugLog("[MOD] Serializing new state");
                snapshot.IsValid = true;
                // A ref into the snapshot array lets the count be written at this scope's slot as
                // entries are copied.
                ref int numModifiers = ref snapshot.numModifiersAtScope[_scopeAsInt];
                numModifiers = 0;
                for (int i = 0; i < _activeModifiers.Count; ++i)
                {
                    CharacterModifierInstance mod = _activeModifiers[i];
                    // For remote replication, entries not flagged for remotes are skipped and do
                    // not use a slot.
                    if (isRemoteReplication && !mod.ShouldReplicateOnRemotes())
                        continue;

                    mod.CopyTo(snapshot.modifiers[writeIndexOffset++]);
                    numModifiers++;
                }            
            
                if(isRemoteReplication)
                {
                    _resyncToRemotes = false;
                }
                else
                {
                    _resyncToClients = false;
                }
            }

            if (_parent != null)
            {
                // The write offset is passed by value, so a parent starts writing right after this
                // scope's entries.
                _parent.CopyChangesToModifiersSnapshotRecursive(snapshot, isRemoteReplication, writeIndexOffset);
            }
        }

        /// <summary>
        /// Applies the specified modifier collection to our local representative of our modifier states. 
        /// </summary>
        /// <param name="modifierCollection"> The server authoritative modifier collection </param>
        public void ApplyModifiersSnapshot(CharacterModifiersSnapshot modifierCollection)
        {
            if(modifierCollection.IsValid)
            {
                ApplyModifiersSnapshotRecursive(modifierCollection);
            }
        }

        private void ApplyModifiersSnapshotRecursive(CharacterModifiersSnapshot modifierCollection, int readIndexOffset = 0)
        {
            // The authority's state is never overwritten by a snapshot; its parents are skipped as
            // well because of this early return.
            if(_isAuthoritative)
                return; //We are the authoritative person, we don't want to change our state to the client requests, they should always be the ones to change to the servers request

            GDbg.DebugLog("Receiving new modifier state");
            // IDs start out as missing and are crossed off as the snapshot confirms them; the rest
            // are removed below.
            HashSet<uint> missingModifiers = new HashSet<uint>(_activeModifierUniqueIds);
            int numModifiers = modifierCollection.numModifiersAtScope[_scopeAsInt];
            for (int i = 0; i < numModifiers; ++i)
            {
                int modIndex = i + readIndexOffset;
                CharacterModifierState state = modifierCollection.modifiers[modIndex];

                //We have the modifier
                if (_activeModifierUniqueIds.Contains(state.modifierID))
                {
                    var existingMod = FindActiveModifierById(state.modifierID);
                    // An existing instance takes the server's start time and becomes verified.
                    existingMod.SetFrom(existingMod, state);
                    missingModifiers.Remove(state.modifierID);
                }
                //We don't have the modifier...we have to make a new one and add it to the bookkeeping
                else
                {
                    CharacterModifierSO foundMod = CharacterModifierSOCollection.Instance.GetCharacterModifierById(state.modifierID);
                    GDbg.assert(foundMod != null,
                        $"A modifier sent by the server is not recognised on the client. Is the modifier with id {state.modifierID} missing from the list?");

                    //We found a modifier, we might not have the modifier because its already expired and the server hasn't been updated yet with the information.
                    if (foundMod != null)
                    {
                        if (CharacterModifierInstancePool.TryGetObject(out CharacterModifierInstance newMod))
                        {
                            GDbg.DebugLog($"[MOD] Modifier {foundMod.ID} added from server. At Scope {_scope}");
                            newMod.SetFrom(foundMod, state);
                            // The ID is not added to the set here; the rebuild loop below adds it.
                            _activeModifiers.Add(newMod);
                        }
                        else
                        {
                            GDbg.DebugLogError("[MOD] Modifier pool is empty and has not been configured to grow, unable to properly synchronise with server");
                        }
                    }
                }
            }

            //We now remove all the extra missing modifiers because the server does not have them
            _activeModifierUniqueIds.Clear();
            for (int i = 0; i < _activeModifiers.Count; ++i)
            {
                var mod = _activeModifiers[i];
                uint id = mod.GetModifierId();
                if( missingModifiers.Contains(id) ) //We have it, but the server does not think we should have it
                {
                    RemoveModifier(mod, i);
                    // The index steps back because swap-and-pop moved the last item into this
                    // slot.
                    --i;
                }  
                else
                {
                    _activeModifierUniqueIds.Add(id);
                }             
            }

            // The parent reads right after this scope's entries, mirroring the write order.
            readIndexOffset += numModifiers;
            if (_parent != null)
            {
                _parent.ApplyModifiersSnapshotRecursive(modifierCollection, readIndexOffset);
            }
        }

        
        public void OnManagedUpdate(float simulationTime)
        {
            CleanupRecursive(simulationTime);
        }

        private void CleanupRecursive(float simulationTime)
        {
            // Cleanup only runs when something has flagged expiry, so an instance that just times
            // out stays listed until something flags it.
            if (_hasExpiredModifiers)
            {
                _activeModifierUniqueIds.Clear();
                for (int i = 0; i < _activeModifiers.Count; ++i)
                {
                    var mod = _activeModifiers[i];
                    var id = mod.GetModifierId();
                    
                    if (!mod.IsActive(simulationTime))
                    {
                        GDbg.DebugLog($"[MOD] {id} expired, verified:{mod.GetVerifiedByServer()}");
                        RemoveModifier(mod, i);
                        --i;
                    }
                    else
                    {
                        _activeModifierUniqueIds.Add(id);
                    }
                }

                _hasExpiredModifiers = false;
            }

            if (_parent != null)
            {
                _parent.CleanupRecursive(simulationTime);
            }
        }
    }
}
