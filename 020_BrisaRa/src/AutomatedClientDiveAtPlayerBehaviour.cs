/*
 * Makes a test client dive repeatedly at another character. After a two-second pause it records
 * its position once, picks a random other character, steers toward it on each call, and dives
 * while within 7.5 units. When the dive reaches its landing state, it stops, waits a second,
 * clears the target, teleports back to the recorded position and re-arms the pause. The target,
 * start position and pause flag persist between MatchBehaviour calls, each of which performs one
 * step.
 */
using System.Collections;
using FG.Common;
using FG.Common.Character;
using UnityEngine;

public class AutomatedClientDiveAtPlayerBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;
    private GameObject _targetFallGuy;
    private Vector3 _targetDirection;
    private Vector3 _startPosition;
    private bool _pauseBetweenDive;
    
    public void Init(AutomatedClient client)
    {
        _client = client;
        _pauseBetweenDive = true;
    }

    // Main Menu
    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    // Spawn Room / Dressing room
    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    // In Game
    public IEnumerator MatchBehaviour()
    {
        if (_pauseBetweenDive)
        {
            yield return new WaitForSeconds(2);
            _pauseBetweenDive = false;
        }

        // Recorded only the first time, so every later teleport returns to that first position.
        if (_startPosition == default(Vector3))
        {
            _startPosition = _client.StresstestCharacterController.fallGuysCharacterController.transform.position;
        }
        if (_targetFallGuy == null)
        {
            // This can return null when the random pick lands on this client; nothing is steered
            // this call and the next call tries again.
            _targetFallGuy = FindRandomFallGuy();
        }
        else
        {
            _targetDirection = CalculateInputDirection(_targetFallGuy);
            _client.CharacterController.SetInputDirection(_targetDirection);
            // Dive is requested on every call while within 7.5 units, until the landing check
            // below fires.
            if (IsNear(_targetFallGuy.transform.position, 7.5f))
            {
                _client.CharacterController.Dive();
            }
        }


        // Landing is checked on every call, including the call that just chose a new target.
        if (_client.StresstestCharacterController.fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionDive>().IsCurrentState<MotorFunctionDiveStateLand>())
        {
            _client.CharacterController.SetInputDirection(Vector3.zero);
            yield return new WaitForSeconds(1f);
            _targetDirection = Vector3.zero;
            _targetFallGuy = null;
            AutomatedClient.RequestTeleportPlayer(_client.StresstestCharacterController.fallGuysCharacterController.NetObject, _startPosition);
            _pauseBetweenDive = true;
        }

        yield return null;
    }

    public bool IsNear(Vector3 position, float distance = 1f)
    {
        return Vector3.Distance(_client.StresstestCharacterController.fallGuysCharacterController.transform.position, position) < distance;
    }

    // Spectator
    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }
    public void Reset()
    {

    }

    private GameObject FindRandomFallGuy()
    {
        var fallGuys = UnityEngine.Object.FindObjectsOfType<FallGuysCharacterController>();
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        var index = UnityEngine.Random.Range(0, fallGuys.Length);
        if (fallGuys[index] != _client.StresstestCharacterController.fallGuysCharacterController)
        {
            return fallGuys[index].gameObject;
        }
        return null;
    }
    private Vector3 CalculateInputDirection(GameObject targetObject)
    {
        Vector3 currentPos = _client.StresstestCharacterController.transform.position;
        Vector3 targetPos = targetObject.transform.position;

        // Plot a direction vector towards our target object
        Vector3 direction = targetPos - currentPos;
        direction.y = 0; // We want to stay in the same plane so that we don't fly up and over
        // Flattening before normalising keeps a unit length in the horizontal plane; a target
        // straight above or below gives a zero vector.
        direction.Normalize(); // Normalise to a magnitude of 1

        // Adjust our vector according to the camera's angle in relation to our character
        direction = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * direction;

        // Rotating by the negative camera yaw makes the input camera-relative. For example, with
        // the camera at 90° yaw, world +X becomes +Z, which is forward input.
        return direction;
    }
}
