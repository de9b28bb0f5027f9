/*
 * Implements a simple hierarchical state machine that is driven from outside. Each State runs
 * Begin, then UpdateState once per tick, then End, and uses TargetState to report the ID of the
 * state it wants next. StateMachine<T> is itself a State that owns child states keyed by their
 * type's hash, so one machine can nest inside another. Callers add states with AddState, call Init
 * once, then call Begin, which enters the first state added. Each later UpdateState call updates
 * the active child and switches to another state when the child names a target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.FSM
{
    public abstract class State
    {
        public const int IDNone = -1;

        /// <summary>
        /// The ID comes from the runtime type, so every instance of one class shares an ID, and
        /// adding two states of the same class to one machine makes Dictionary.Add throw.
        /// </summary>
        public int ID => GetType().GetHashCode();

        /// <summary>
        /// Returns the same value as ID for an instance whose runtime type is exactly U, so a state
        /// can name its target by type.
        /// </summary>
        public static int GetID<U>()
            where U : State
        {
            var type = typeof(U);
            return type.GetHashCode();
        }

        /// <summary>
        /// Seconds of scaled game time since the last Begin.
        /// </summary>
        public float TimeInState => Time.time - _startTime;

        private float _startTime;

        public virtual void Init()
        {
        }

        public void Begin()
        {
            _startTime = Time.time;
            OnBegin();
        }

        public void UpdateState()
        {
            OnUpdateState();
        }

        public void End()
        {
            OnEnd();
        }

        protected virtual void OnBegin()
        {
        }

        protected virtual void OnUpdateState()
        {
        }

        protected virtual void OnEnd()
        {
        }

        /// <summary>
        /// IDNone means stay in this state; any other value asks the owning machine to switch to
        /// that state.
        /// </summary>
        public virtual int TargetState() => IDNone;

        public virtual void DrawGizmos()
        {
        }
    }

    public class StateMachine<T> : State where T : State
    {
        public int CurrentID => _currentID;
        public T CurrentState {
            get {
                // Null while no child is active; an ID that was never added makes the dictionary
                // lookup throw.
                if (_currentID == IDNone)
                    return default;
                return _states[_currentID];
            }
        }

        private Dictionary<int, T> _states = new Dictionary<int, T>();
        protected int _currentID = IDNone;
        protected int _firstStateID = IDNone;

        //State override

        public override void Init()
        {
            foreach (KeyValuePair<int, T> pair in _states)
            {
                pair.Value.Init();
            }

            if (_states.Count == 0)
            {
                Debug.Log("State machine does not have any states!");
            }
        }

        protected override void OnBegin()
        {
            SetState(_firstStateID);
        }

        protected override void OnUpdateState()
        {
            if (_currentID == IDNone)
                return;

            CurrentState.UpdateState();

            // The target is read after the update, so a switch happens in the same tick, but the
            // new state's first UpdateState waits for the next call.
            int nextState = CurrentState.TargetState();
            if (nextState == IDNone)
                return;

            SetState(nextState);
        }

        protected override void OnEnd()
        {
            CurrentState.End();
            // Clearing the ID lets the next Begin enter the first state again even if it was the
            // state just ended, because SetState ignores a request for the current ID.
            _currentID = IDNone;
        }

        //Public modifier

        public void AddState(T state)
        {
            // The first state added becomes the entry state that OnBegin enters.
            if (_firstStateID == IDNone)
            {
                _firstStateID = state.ID;
            }

            _states.Add(state.ID, state);
        }

        public virtual void SetState(int nextStateID)
        {
            // Requests for IDNone or for the active state do nothing, so a state is never
            // restarted by targeting itself.
            if (nextStateID == IDNone || _currentID == nextStateID)
                return;

            if (_currentID != IDNone)
            {
                CurrentState.End();
            }

            _currentID = nextStateID;

            if (_currentID != IDNone)
            {
                CurrentState.Begin();
            }
        }
    }
}
