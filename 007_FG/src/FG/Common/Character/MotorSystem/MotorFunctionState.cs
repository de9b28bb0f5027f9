/*
 * Base class for one state of a MotorFunction. The owning MotorFunction calls Init when it adds
 * the state, calls End and Begin around each switch, and calls UpdateState each tick; any returned
 * ID other than IDNone asks for a move to that state. Each state declares the motor resources it
 * needs as a bit mask. Its constructor flags choose which managed update callbacks it gets and
 * whether it updates only on the server.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character.MotorSystem
{
    public abstract class MotorFunctionState
    {
        public const int IDNone = -1;

        public int ID
        {
            get
            {
                // The ID is the hash of the concrete type, so it matches GetID<U>() for that type.
                // A MotorFunction's dictionary can therefore hold each state type only once.
                if (_cachedId == IDNone)
                    _cachedId = GetType().GetHashCode();
                return _cachedId;
            }
        }

        public class PriorityFirstComparer : IComparer<MotorFunctionState>
        {
            int IComparer<MotorFunctionState>.Compare(MotorFunctionState x, MotorFunctionState y)
            {
                // Sorts by descending priority. With priorities 3 and 1, CompareTo gives a
                // positive value and the -1 makes it negative, so the priority-3 state comes
                // first.
                return -1 * x._motorFunction.Priority.CompareTo(y._motorFunction.Priority);
            }
        }

        private static readonly MotorResource.ID[] _emptyResources = Array.Empty<MotorResource.ID>();

        public readonly bool IsServerOnlyUpdateState = false;
        public readonly bool SupportManagedUpdateRemote = false;
        public readonly bool SupportManagedUpdateLocal = false;
        public readonly bool SupportManagedFixedUpdateLocal = false;
        public readonly bool SupportServerStateChangedCallback = false;

        protected int _cachedId = IDNone;

        protected int _motorFunctionStealer;

        /// <summary>
        /// Contains a shortenned version of the name of the motor function. May return null, so use <see cref="ShortName"/>.
        /// </summary>
        private string _shortName;
        public string ShortName
        {
            get
            {
                if(_shortName.IsNullOrEmpty())
                    _shortName = GetType().Name.Substring(_motorFunction?.GetType().Name.Length ?? 0);
                return _shortName;
            }
        }

        protected MotorFunction _motorFunction;

        public float TimeActiveLocal { get; private set; }
        public uint StateBeginFrameNumber { get; private set; }
        public MotorFunction MotorFunction { get { return _motorFunction; } }
        public bool IsUpdateStateSuspendedDueToResources { get; set; } = false;

        /// <summary>
        /// Get a bit mask were resources set to true is what resources are in this state.
        /// The index depends on the enum numbering 1 implies the resource with the enum value 0. and so on.
        /// </summary>
        public int RequiredResourcesMask { get; private set; }

        public int OrderedIndex { get; internal set; }

        protected MotorAgent MotorAgent = null;

        protected bool DetailedLogs => _motorFunction != null && _motorFunction.DetailedLogs;

        protected MotorFunctionState(bool isServerOnlyUpdateState = false,
                                     bool supportManagedUpdateLocal = false,
                                     bool supportManagedFixedUpdateLocal = false,
                                     bool supportManagedUpdateRemote = false,
                                     bool supportServerStateChangedCallback = false)
        {
            IsServerOnlyUpdateState = isServerOnlyUpdateState;
            SupportManagedUpdateLocal = supportManagedUpdateLocal;
            SupportManagedFixedUpdateLocal = supportManagedFixedUpdateLocal;
            SupportManagedUpdateRemote = supportManagedUpdateRemote;
            SupportServerStateChangedCallback = supportServerStateChangedCallback;
        }

        public virtual void OnManagedUpdate_Local()
        {
        }

        public virtual void OnManagedUpdate_Remote()
        {
        }

        public virtual void OnManagedFixedUpdate_Local()
        {
        }

        internal void Init(MotorAgent motorAgent, MotorFunction motorFunction)
        {
            _motorFunction = motorFunction;
            MotorAgent = motorAgent;

            // The mask is computed before the subclass Init runs and is never recomputed.
            // RequiredResources must therefore return its final set from construction on.
            RequiredResourcesMask = CalculateRequiredResourcesMask();
            Init();

        }

        protected virtual void Init()
        {
        }

        public virtual void Begin(int prevState)
        {
            TimeActiveLocal = 0.0f;
            StateBeginFrameNumber = (uint)Time.frameCount;
        }

        public virtual void End(int nextState)
        {
        }

        public virtual int UpdateState()
        {
            // MotorFunction.UpdateState treats IDNone as no change, so the base state never leaves
            // on its own.
            return IDNone;
        }

        internal void UpdateTimeActiveLocal(float deltaTime)
        {
            TimeActiveLocal += deltaTime;
        }

        internal virtual bool CanBeInterruptedBy(MotorFunction requestingMotorFunction, MotorFunctionState requestingState)
        {
            // Equal priority is enough to interrupt.
            return requestingMotorFunction.Priority >= _motorFunction.Priority;
        }

        internal int ReleaseResources(int motorFunctionStealer = IDNone)
        {
            // The stealer is stored for subclasses to read. The returned inactive-state ID is the
            // state the caller should switch this function to.
            _motorFunctionStealer = motorFunctionStealer;
            return _motorFunction.InactiveStateID;
        }

        protected T GetMotorFunction<T>() where T : MotorFunction
        {
            return _motorFunction as T;
        }

        public T GetOtherMotorFunction<T>() where T : MotorFunction
        {
            return MotorAgent.GetMotorFunction<T>();
        }

        protected T GetTask<T>() where T : MotorTask
        {
            return MotorAgent.GetTask<T>();
        }

        protected void OnlyUpdateIfResourcesAvailableFor(int desiredStateID)
        {
            // Pairs this state with a target state of the same motor function. Registration is
            // skipped entirely when the agent can't process tasks.
            if (MotorAgent.CanProcessTasks)
                MotorAgent.RegisterWaitingState(this, _motorFunction.GetState(desiredStateID));
        }

        private int CalculateRequiredResourcesMask()
        {
            int resourcesMask = 0;
            foreach (MotorResource.ID r in RequiredResources)
            {
                int enumVal = (int)r;
                // Each resource sets the bit at its enum value, so resources valued 0 and 2 give 1
                // | 4 = 5.
                resourcesMask |= (1 << enumVal);
            }

            return resourcesMask;
        }

        public static int GetID<U>() where U : MotorFunctionState
        {
            var type = typeof(U);
            return type.GetHashCode();
        }

        protected int InactiveStateID()
        {
            return _motorFunction.InactiveStateID;
        }

        /// <summary>
        /// The default is an empty array, which gives a mask of 0. The first state added to a
        /// MotorFunction is asserted to need no resources.
        /// </summary>
        public virtual MotorResource.ID[] RequiredResources { get => _emptyResources; }
    }
}
