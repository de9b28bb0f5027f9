/*
 * Controls which one of four content roots is visible on the plinth. The choice is driven by a
 * State value, passed to SetState directly or sent through the broadcaster by the static
 * CreatePlinthSetStateEvent. The broadcast reaches every registered instance. The handler is
 * registered in Awake and removed in OnDestroy, so it stays subscribed while the component is
 * disabled. The gem root also needs the hard-currency setting enabled. StateChanged is raised
 * after each SetState call.
 */
using FG.Common.Utils;
using MIVAREX.Utility;
using System;
using UnityEngine;
using Events;

// This class is responsible for what appears on the the Fall Guys plinth within the Main Menu scene
public class PlinthController : MonoBehaviour
{
    public enum State
    {
        /// <summary>
        /// None deactivates all four roots.
        /// </summary>
        None,
        Character,
        Kudos,
        Crown,
        Gems
    }

    /// <summary>
    /// Private, so outside code can only send it through CreatePlinthSetStateEvent.
    /// </summary>
    private readonly struct PlinthControllerSetStateEvent : IEvent
    {
        public readonly State NewState;
        public PlinthControllerSetStateEvent(State newState)
        {
            NewState = newState;
        }
    }

    // == - Serialized Fields - == //
    [Header("References")]

    [SerializeField]
    private GameObject _characterRoot;

    [SerializeField]
    private GameObject _kudosRoot;

    [SerializeField]
    private GameObject _crownRoot;

    [SerializeField]
    private GameObject _gemRoot;

    [SerializeField]
    private bool _setCharacterStateOnEnable = true;


    private State _currentState;


    // == - Unity Messages - == //
    private void Awake()
    {
        GDbg.assert(_characterRoot != null);
        GDbg.assert(_kudosRoot != null);
        GDbg.assert(_crownRoot != null);
        GDbg.assert(_gemRoot != null);

        Broadcaster.Instance.Register<PlinthControllerSetStateEvent>(OnStateEvent);
    }

    public static void CreatePlinthSetStateEvent(State newState)
    {
        Broadcaster.Instance.Broadcast(new PlinthControllerSetStateEvent(newState));
    }

    private void OnStateEvent(PlinthControllerSetStateEvent obj)
    {
        SetState(obj.NewState);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister<PlinthControllerSetStateEvent>(OnStateEvent);
    }

    private void OnEnable()
    {
        // Each enable puts the plinth back to the character view unless this flag is cleared.
        if (_setCharacterStateOnEnable)
        {
            SetState(State.Character);
        }
    }

    // == - Public functions - == //
    public void SetState(State state)
    {
        // Stored even when the gem root stays hidden by the currency check, so IsCharacterActive
        // follows the requested state.
        _currentState = state;

        if (_characterRoot != null)
        {
            GameObjectUtils.ChangeActive(_characterRoot, state == State.Character);
        }

        if (_kudosRoot != null)
        {
            GameObjectUtils.ChangeActive(_kudosRoot, state == State.Kudos);
        }

        if (_crownRoot != null)
        {
            GameObjectUtils.ChangeActive(_crownRoot, state == State.Crown);
        }

        if (_gemRoot != null)
        {
            // Gems shows its root only while hard currency is enabled; otherwise all four roots
            // end up inactive.
            GameObjectUtils.ChangeActive(_gemRoot, state == State.Gems && BrisaRa.PlayerTargetSettings.HardCurrencyEnabled);
        }

        // Raised on every call, including a repeat of the current state.
        StateChanged?.Invoke(state);
    }

    public GameObject KudosRoot => _kudosRoot;
    public GameObject CrownRoot => _crownRoot;
    public GameObject GemRoot => _gemRoot;

    public bool IsCharacterActive { get { return _currentState == State.Character; } }

    public event Action<State> StateChanged;
}
