/*
 * Makes a test client mirror another character. On the first match call after each menu, spawn
 * room or spectator phase, it picks a target: first a character whose object name contains the
 * -target value, otherwise a random other character. Each call then steers toward the target and
 * copies its actions, jumping while it is airborne, holding grab while it grabs, and diving while
 * it dives. _targetFound limits the search to one attempt per phase, so if that attempt finds
 * nobody, the client walks forward until a non-match phase clears the flag.
 */
using System.Collections;
using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using UnityEngine;

public class AutomatedClientFollowBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;
    /// <summary>
    /// Read once in Init. Without the flag, _targetName stays empty and only the random fallback is
    /// used.
    /// </summary>
    private string _targetNameParam = "-target";
    private FallGuysCharacterController _target;
    private string _targetName = string.Empty;
    private Vector3 _targetDirection;
    private bool _targetFound = false;


    public void Init(AutomatedClient client)
    {
        _client = client;
        if (CommandLineUtils.HasCommandLineArg(_targetNameParam))
        {
            _targetName = CommandLineUtils.GetCommandLineValue(_targetNameParam);
        }
    }

    // Main Menu
    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
        _targetFound = false;
    }

    // In Game
    public IEnumerator MatchBehaviour()
    {
        // _targetFound is set even when the search returns null, so a failed search is not
        // repeated during this match.
        if (!_targetFound && _target == null)
        {
            _target = FindTargetFallGuy();
            _targetFound = true;
        }

        if (_target != null)
        {
            _targetDirection = CalculateInputDirection(_target.gameObject);
            _client.CharacterController.SetInputDirection(_targetDirection);

            // Jump is requested on every call while the target is airborne, not only on the frame
            // it leaves the ground.
            if (IsStateActive<MotorFunctionAirStateInAir>(_target))
            {
                _client.CharacterController.Jump();
            }
            // Grab is mirrored both ways, so it is released as soon as the target stops grabbing.
            if (IsStateActive<MotorFunctionGrabStateGrab>(_target))
            {
                _client.CharacterController.ToggleGrab(true);
            }
            else
            {
                _client.CharacterController.ToggleGrab(false);
            }

            if (IsStateActive<MotorFunctionDiveStateDive>(_target))
            {
                _client.CharacterController.Dive();
            }
        }
        else
        {
            // With no target, the client keeps walking on forward input.
            _client.CharacterController.SetInputDirection(Vector3.forward);
        }

        yield return null;
    }

    private FallGuysCharacterController FindTargetFallGuy()
    {
        var fallGuys = UnityEngine.Object.FindObjectsOfType<FallGuysCharacterController>();
        FallGuysCharacterController target = null;
        // The name test is a substring match, and the first match in FindObjectsOfType order wins.
        if (!_targetName.IsNullOrEmpty())
        {
            foreach (var fallGuy in fallGuys)
            {
                if (fallGuy.gameObject.name.Contains(_targetName))
                {
                    Debug.Log("[AutomatedClient] Found Target " + fallGuy.gameObject.name);
                    target = fallGuy;
                    break;
                }
            }
        }

        if (target == null)
        {
            // The random fallback makes a single pick; landing on this client's own character
            // leaves the target null.
            var index = UnityEngine.Random.Range(0, fallGuys.Length);
            if (fallGuys[index] != _client.StresstestCharacterController.fallGuysCharacterController)
            {
                Debug.Log("[AutomatedClient] Target not found, tracking random Fall Guy");
                target = fallGuys[index];
            }
        }

        return target;
    }

    private Vector3 CalculateInputDirection(GameObject targetObject)
    {
        Vector3 currentPos = _client.StresstestCharacterController.transform.position;
        Vector3 targetPos = targetObject.transform.position;

        // Plot a direction vector towards our target object
        Vector3 direction = targetPos - currentPos;
        direction.y = 0; // We want to stay in the same plane so that we don't fly up and over
        direction.Normalize(); // Normalise to a magnitude of 1

        // Adjust our vector according to the camera's angle in relation to our character
        direction = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * direction;

        return direction;
    }

    /// <summary>
    /// Checks the current state of every motor function, so a state of type T, or one derived from
    /// it, in any function makes this true.
    /// </summary>
    private bool IsStateActive<T>(FallGuysCharacterController target) where T : MotorFunctionState
    {
        bool result = false;
        foreach (MotorFunction function in target.MotorAgent.MotorFunctions)
        {
            MotorFunctionState state = function.CurrentState();
            if (state is T)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Clears only the target. _targetFound is left set, so no new search runs until a non-match
    /// phase clears it.
    /// </summary>
    public void Reset()
    {
        _target = null;
    }

    // Spectator
    public IEnumerator SpectatorBehaviour()
    {
        _targetFound = false;
        yield return null;
    }

    // Spawn Room / Dressing room
    public IEnumerator WaitForGameStartBehaviour()
    {
        _targetFound = false;
        yield return null;
    }
}
