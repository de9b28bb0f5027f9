using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Character;
using BrisaRa;
using UnityEngine;

/// <summary>
/// This client joins an online lobby, it stays still letting other clients connect and play, or attempt to do
/// any other action against it.
/// </summary>
public class AutomatedClientBeingGrabbedBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;
    private FallGuysCharacterController _fallGuysCharacterController;
    private FallGuysCharacterController _otherFallGuy;
    private GameObject _respawnPoint = null;
    /// <summary>
    /// The spawn point is looked up by this exact scene object name; if it is absent the teleports
    /// fail.
    /// </summary>
    private const string StartingPositionObjectString = "SP_StartingPositions (56)";
    private const string PushBackArgument = "-pushAgainstGrab";
    private bool _shouldPushBack = false;
    private bool _waitingToBeGrabbed = false;
    private bool _isBeingGrabbed = false;
    private bool _resetPositionRequired = false;

    /// <summary>
    /// Each init begins by teleporting to the spawn, then waiting to be grabbed.
    /// </summary>
    public void Init(AutomatedClient client)
    {
        _client = client;
        _resetPositionRequired = true;
        _waitingToBeGrabbed = false;
        _isBeingGrabbed = false;
        
        SetPushback();
    }

    private void SetPushback()
    {
        _shouldPushBack = false;
        string[] s_CmdArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < s_CmdArgs.Length; ++i)
        {
            if (s_CmdArgs[i] == PushBackArgument)
            {
                _shouldPushBack = true;
                return;
            }
        }
    }
    
    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }
    
    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    // Start the coroutine.
    public IEnumerator MatchBehaviour()
    {
        // Each call runs one step of a small state machine: teleport, wait for grab, hold until
        // released.
        InitialiseMatchBehaviourVariables();
        
        // First we need to move the player which will be grabbing to see us.
        if (_resetPositionRequired)
        {
            RequestTeleportPlayer(_fallGuysCharacterController.NetObject, _respawnPoint.transform.position);
            yield return new WaitForSeconds(0.1f);
            _resetPositionRequired = false;
            _waitingToBeGrabbed = true;
        }
        
        // We should be waiting to be grabbed now.
        if (_waitingToBeGrabbed)
        {
            // The grab check only matches the one other character found; grabs by anyone else are
            // not counted.
            if (_fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>()
                .GrabbedBy.Contains(_otherFallGuy))
            {
                _waitingToBeGrabbed = false;
                _isBeingGrabbed = true;
            }
        }
        
        // Wait for the player to let go
        if (_isBeingGrabbed)
        {
            // Maintain pressure away from the client that is grabbing us. 
            if (_shouldPushBack)
            {
                // This is the direction away from the grabber, used as movement
                // input.
                Vector3 directionToSelf = -CalculateInputDirection(_otherFallGuy.gameObject);
                _client.CharacterController.SetInputDirection(directionToSelf);
            }

            if (_fallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>()
                .IsCurrentState<MotorFunctionBeingGrabbedStateInactive>())
            {
                // We have been let go, we should now stop pushing against the other player
                _client.CharacterController.SetInputDirection(Vector3.zero);
                yield return new WaitForSeconds(1);
                
                // We have been dropped, so we need to go back to the spawn
                RequestTeleportPlayer(_fallGuysCharacterController.NetObject, _respawnPoint.transform.position + (Vector3.left * 10.0f));
                yield return new WaitForSeconds(1);
                _isBeingGrabbed = false;
                _resetPositionRequired = true;
            }
        }

        yield return null;
    }

    private void InitialiseMatchBehaviourVariables()
    {
        if(_fallGuysCharacterController == null)
        {
            // Cached once; after a character reload this still holds the old controller because
            // Reset clears nothing.
            _fallGuysCharacterController = _client.StresstestCharacterController.fallGuysCharacterController;
        }

        if (_otherFallGuy == null)
        {
            _otherFallGuy = FindOtherFallGuy();
        }

        if (_respawnPoint == null)
        {
            _respawnPoint = GameObject.Find(StartingPositionObjectString);
        }
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }
    
    public void Reset()
    {

    }

    /// <summary>
    /// With several other characters present, the last one in the list is returned; null if none.
    /// </summary>
    private FallGuysCharacterController FindOtherFallGuy()
    {
        FallGuysCharacterController[] fallGuyCharacterControllerArray = GameObject.FindObjectsOfType<FallGuysCharacterController>();
        FallGuysCharacterController otherFallGuysCharacterController = null;
        for(int i = 0; i < (fallGuyCharacterControllerArray.Length); i++)
        {
            if (fallGuyCharacterControllerArray[i] != _client.StresstestCharacterController.fallGuysCharacterController)
            {
                otherFallGuysCharacterController = fallGuyCharacterControllerArray[i];
            }
        }

        return otherFallGuysCharacterController;
    }
    
    private Vector3 CalculateInputDirection(GameObject targetObject)
    {
        Vector3 currentPosition = _client.StresstestCharacterController.transform.position;
        Vector3 targetPosition = targetObject.transform.position;
        Vector3 directionToTarget = targetPosition - currentPosition;
        directionToTarget.y = 0;

        // Normalize the direction to ensure a unit vector
        directionToTarget.Normalize();
        
        // Adjust input direction based on camera rotation
        directionToTarget = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * directionToTarget;
        
        return directionToTarget;
    }
    
    /// <summary>
    /// Tells the client to move the player character to the given position.
    /// <remarks>Should only be used when the AI client is playing a cinematic or in the lobby.</remarks>
    /// </summary>
    public static void RequestTeleportPlayer(FG.Common.MIVAREXNetObject playerObject, Vector3 newPosition)
    {
        // This serialised string is interpreted as a Vector3 on the server-side.
        string posJson = JsonUtility.ToJson(newPosition);

        FG.Common.Messages.GameMessageClientRequestGeneric requestMessage = FG.Common.GameMessageFactory.AllocateMessage<FG.Common.Messages.GameMessageClientRequestGeneric>();
        requestMessage.Type = FG.Common.Messages.GameMessageClientRequestGeneric.RequestType.Custom;
        requestMessage.Data.IntParam1 = 2;
        requestMessage.Data.StrParam1 = playerObject.NetID.ToString();
        requestMessage.Data.StrParam2 = posJson;

        GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(requestMessage, FG_NetworkManager.DeliveryType.Reliable);
    }
}
