using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Character;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// This client will go forward in a straight line and flag to bundle up.
/// They will also interact in other ways to make the actions of bundling clients unpredictable.
/// 
/// This client can be used to test that bundling clients can be grabbed by other clients' input.
/// </summary>
public class AutomatedClientBundleBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;
    private Vector3 _targetDirection;
    private Vector3 _targetPosition = Vector3.zero;
    /// <summary>
    /// Counts MatchBehaviour calls, not seconds; an action happens roughly every third call.
    /// </summary>
    private int _randomActionCooldown = _randomActionSeconds;
    private const int _randomActionSeconds = 2;
    
    public void Init(AutomatedClient client)
    {
        _client = client;
    }

    // Confirm selection of main menu gamemode.
    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    // Wait for the game to start.
    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }
    
    public void Reset()
    {
        _targetPosition = Vector3.zero;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    // Start the coroutine.
    public IEnumerator MatchBehaviour()
    {
        _client.CharacterController.ToggleGrab(true);
        
        // Find the first starting position in the level.
        if (_targetPosition == Vector3.zero)
        {
            _targetPosition = FindBundlePoint();
        }
        
        // Bundling clients travel forwards.
        _targetDirection = CalculateInputDirection(_targetPosition);
        _client.CharacterController.SetInputDirection(_targetDirection);
        
        // Randomly interact to make the bundling client's actions unpredictable.
        yield return null;
        DoBundleAction();
    }

    private Vector3 FindBundlePoint()
    {
        MultiplayerStartingPosition[] mpList = GameObject.FindObjectsOfType<MultiplayerStartingPosition>();
        if (mpList.Length != 0)
        {
            return mpList[0].transform.position;
        }
        
        return Vector3.zero;
    }
    
    private Vector3 CalculateInputDirection(Vector3 targetPoint)
    {
        Vector3 currentPosition = _client.StresstestCharacterController.transform.position;
        Vector3 targetPosition = targetPoint;
        Vector3 directionToTarget = targetPosition - currentPosition;
        directionToTarget.y = 0;

        // Normalize the direction to ensure a unit vector
        directionToTarget.Normalize();
        
        // Adjust input direction based on camera rotation
        directionToTarget = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * directionToTarget;
        
        return directionToTarget;
    }
    
    private enum BundleActions
    {
        JUMP,
        DIVE
    }

    private void DoBundleAction()
    {
        _randomActionCooldown--;
        // Runs when the count goes below zero, so starting from 2 the third call acts and then
        // resets to 2.
        if (_randomActionCooldown < 0)
        {
            int randomValue = UnityEngine.Random.Range(0, Enum.GetNames(typeof(BundleActions)).Length);
            BundleActions action = (BundleActions)randomValue;
            switch (action)
            {
                case BundleActions.DIVE:
                    _client.CharacterController.Dive();
                    break;
                case BundleActions.JUMP:
                    _client.CharacterController.Jump();
                    break;
            }

            _randomActionCooldown = _randomActionSeconds;
        }
    }
}
