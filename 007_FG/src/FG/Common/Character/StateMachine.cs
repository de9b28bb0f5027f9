/*
 * Runs a state machine over components found under the machine's GameObject, keyed by an integer
 * taken from each component's runtime type. Start builds the dictionary if needed and enters the
 * first component found. Each Update asks the current state for the next ID and switches whenever
 * it gets something other than IDNone. Only the current state stays enabled, and SetState calls
 * End on the old state before Begin on the new one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FG.Common.Character
{
public class StateComponent : FGBehaviour
{
    public const int IDNone = -1;

    /// <summary>
    /// The hash of the runtime type, cached on first read. Two components of the same type get the
    /// same ID, so AddState's Dictionary.Add throws on the second one.
    /// </summary>
    public int ID
    {
        get
        {
            if (_cachedId == IDNone)
            {
                _cachedId = this.GetType().GetHashCode();
            }
            return _cachedId;
        }
    }

    private int _cachedId = IDNone;

    /// <summary>
    /// Matches ID only for a component of exactly type U, so IsCurrentState&lt;U&gt; does not match
    /// subclasses.
    /// </summary>
    public static int GetID<U>() where U : StateComponent
    {
        var type = typeof(U);
        return type.GetHashCode();
    }

    public virtual void Begin(int prevState)
    {
    }

    /// <summary>
    /// Returning IDNone keeps the current state.
    /// </summary>
    public virtual int UpdateState()
    {
        return IDNone;
    }

    public virtual void End(int nextState)
    {
    }
}

public class StateMachine<T> : MonoBehaviour where T : StateComponent
{
    protected Dictionary<int, T> _states;
    protected int _currentID = StateComponent.IDNone;
    protected int _firstStateID = StateComponent.IDNone;
    private T _currentState = null;

    public int CurrentID { get => this._currentID; }

    protected virtual void Init()
    {
        _states = new Dictionary<int, T>();
        // The order found here decides the first state.
        T[] stateComponents = GetComponentsInChildren<T>();
        foreach (T stateComponent in stateComponents)
        {
            AddState(stateComponent);
            if (_firstStateID == StateComponent.IDNone)
            {
                _firstStateID = stateComponent.ID;
            }
        }
        if (stateComponents.Length == 0)
        {
            Debug.LogWarning("State machine " + this.name + " does not have any states!");
        }
    }

    protected virtual void Start()
    {
        if (_states == null)
        {
            Init();
        }
        if (_states.Count > 0)
        {
            SetState(_firstStateID);
        }
    }

    public virtual void Update()
    {
        // Until a state has been entered, Update does nothing.
        if (_currentID == StateComponent.IDNone)
        {
            return;
        }

        int newStateId = _currentState.UpdateState();
        if (newStateId != StateComponent.IDNone)
        {
            SetState(newStateId);
        }
    }

    protected virtual void OnStateBegin(T state)
    {
    }

    protected virtual void OnStateEnd(T state)
    {
    }

    public virtual void SetState(int newStateID)
    {
        // Setting the current ID again is a no-op, so Begin does not re-run.
        if (_currentID == newStateID)
        {
            return;
        }

        T beginState;
        if (_states.TryGetValue(newStateID, out beginState))
        {
            // Handle previous state
            if (_currentID != StateComponent.IDNone)
            {
                // The current state must still be in _states; removing it with RemoveState while
                // it is current makes this lookup throw.
                T state = _states[_currentID];
                state.End(newStateID);
                OnStateEnd(state);
                state.enabled = false;
            }
            // New state, should already be prepared to handle the previous state
            beginState.enabled = true;

            int oldStateId = _currentID;

            // Track current ID
            _currentID = newStateID;
            if (_currentID != StateComponent.IDNone)
            {
                _currentState = _states[_currentID];
            }

            // On the first transition the old ID is IDNone.
            beginState.Begin(oldStateId);
            OnStateBegin(beginState);
        }
        else
        {
            // An unknown ID leaves the current state unchanged.
            Debug.LogError(string.Format("State with id {0} does not exist in {1}!", newStateID, this.name));
        }
    }

    public virtual void AddState(T state)
    {
        var id = state.ID;
        _states.Add(id, state);
        // Added states start disabled; SetState enables only the one it enters.
        state.enabled = false;
    }

    public void RemoveState(T state)
    {
        var id = state.ID;
        _states.Remove(id);
    }

    public T CurrentState()
    {
        if (_currentID == StateComponent.IDNone) return null;
        return _currentState;
    }

    public bool IsCurrentState(int stateID)
    {
        return _currentID == stateID;
    }

    public bool IsCurrentState<U>() where U : StateComponent
    {
        return (_currentID == StateComponent.GetID<U>());
    }
}
}
