using System;
using System.Collections;
using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Scripted player that walks at a random other player with grab held, and after the grab breaks
/// teleports back to start and then 6 units behind the same target.
/// </summary>
public class AutomatedClientGrabbingBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;
    private GameObject _targetObject;
    private Vector3 _targetDirection;
    private Vector3 _startingPos;
    private bool _waitingToStart = false;
    private bool _grabbedSomeone = false;

    public void Init(AutomatedClient client)
    {
        _client = client;
        _waitingToStart = true;
        _grabbedSomeone = false;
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
        // Respawn after being teleported
        if (_waitingToStart)
        {
            // The zero vector means unset; the start position is captured once and reused for
            // every return.
            if (_startingPos == default(Vector3))
            {
                _startingPos = _client.StresstestCharacterController.fallGuysCharacterController.transform.position;
            }

            yield return new WaitForSeconds(2);
            _waitingToStart = false;

            // Move near target fall guy
            if (_targetObject != null)
            {
                // The target is kept across cycles, so each repeat starts 6 units behind the same
                // player.
                RequestTeleportPlayer(_client.StresstestCharacterController.fallGuysCharacterController.NetObject,_targetObject.transform.position + Vector3.back *6);
                yield return new WaitForSeconds(.1f);
            }
        }

        // End of the round after we grab the target
        if (_client.StresstestCharacterController.fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>().IsCurrentState<MotorFunctionPlayerGrabStateActive>())
        {
            _client.CharacterController.SetInputDirection(Vector3.zero);
            _grabbedSomeone = true;
        }
        else if (_grabbedSomeone && _client.StresstestCharacterController.fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>().IsCurrentState<MotorFunctionPlayerGrabStateBreak>())
        {
            yield return new WaitForSeconds(.5f);
            ReturnToStartPos();
            yield break;
            
        }
        else if (_grabbedSomeone && _client.StresstestCharacterController.fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>().IsCurrentState<MotorFunctionPlayerGrabStateInactive>())
        {
            yield return new WaitForSeconds(.5f);
            // This seems to happen on occasion when we don't count a successful grab
            Debug.LogError("[Automation] Grab state inactive triggered before grab break?");
            ReturnToStartPos();
            yield break;
        }
        // Perform Action or track a target
        else
        {
            // Grab doesn't work with no target?
            _client.CharacterController.ToggleGrab(true);

            if (_targetObject == null)
            {
                _targetObject = FindRandomFallGuy();
            }

            if (_targetObject != null)
            {
                _targetDirection = CalculateInputDirection(_targetObject);
            }
            // When no target was found the last direction is reused, which is zero before the
            // first target.
            _client.CharacterController.SetInputDirection(_targetDirection);

            yield return null;
        }
    }

    /// <summary>
    /// Releasing grab and raising the waiting flag makes the next match frame run the 2 second
    /// pause and reposition.
    /// </summary>
    private void ReturnToStartPos()
    {
        _client.CharacterController.ToggleGrab(false);
        RequestTeleportPlayer(_client.StresstestCharacterController.fallGuysCharacterController.NetObject, _startingPos);
        _grabbedSomeone = false;
        _waitingToStart = true;
    }

    private GameObject FindRandomFallGuy()
    {
        var fallGuys = UnityEngine.Object.FindObjectsOfType<FallGuysCharacterController>();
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
        direction.Normalize(); // Normalise to a magnitude of 1

        // Adjust our vector according to the camera's angle in relation to our character
        direction = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * direction;

        return direction;
    }

    // Spectator
    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {

    }

    /// <summary>
    /// Teleports through a server debug request; type 2 expects the position as JSON in StrParam2.
    /// </summary>
    public static void RequestTeleportPlayer(MIVAREXNetObject playerObject, Vector3 newPosition)
    {
        string positionData = JsonUtility.ToJson(newPosition);
        FG.Common.Messages.GameMessageClientRequestGeneric msg = GameMessageFactory.AllocateMessage<FG.Common.Messages.GameMessageClientRequestGeneric>();
        msg.Type = FG.Common.Messages.GameMessageClientRequestGeneric.RequestType.MatchRequest;
        msg.Data.IntParam1 = 2; // Debug Carry Teleport PlayerObject, Teleports client owned carried object
        msg.Data.StrParam1 = playerObject.NetID.ToString(); // PlayerNetId but not used
        msg.Data.StrParam2 = positionData;
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(msg);
    }
}
