/*
 * Moves a bot's character at random during a match. Each MatchBehaviour call steers it in a random
 * horizontal direction, every few calls triggers a random jump, dive or grab toggle, and then
 * yields one frame. The menu phase only presses confirm; the other phases and Reset do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using FG.Common;

using Levels;

using MIVAREX.Utility;

public class AutomatedClientRandomBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private Vector3 _targetDirection;
    private int _randomActionCooldown = 5;
    private int _randomDirectionCooldown = 10;
    private bool _isGrabbing = false;

    const int _randomActionCalls = 5;
    public void Init(AutomatedClient client)
    {
        _client = client;
    }

    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    // Use this for random movement during match. 
    public IEnumerator MatchBehaviour()
    {
        // A speed under 0.05, for example when stuck against a wall, picks a new direction at
        // once.
        if (_client.StresstestCharacterController.playerRigidBody.velocity.magnitude < 0.05f)
        {
            _targetDirection = AssignRandomDirection();
        }

        // The counter starts at 10 and is tested before it is decremented, so the direction
        // changes on the 12th call and then on every 12th call after that.
        if (_randomDirectionCooldown < 0)
        {
            _targetDirection = AssignRandomDirection();
            _randomDirectionCooldown = 10;
        }
        else
        {
            _randomDirectionCooldown--;
        }
        _client.CharacterController.SetInputDirection(_targetDirection);
        DoRandomAction();
        yield return null;
    }

    private Vector3 AssignRandomDirection()
    {

        // x and z each fall in [-1, 1] and are not normalised, so the length ranges from 0 to
        // about 1.41; y is 0, so the direction stays horizontal.
        float randX = UnityEngine.Random.Range(-1.0f, 1.0f);
        float randZ = UnityEngine.Random.Range(-1.0f, 1.0f);

        Vector3 targetDirection = new Vector3(randX, 0, randZ);
        return targetDirection;
    }

    private enum RandomActions
    {
        JUMP,
        DIVE,
        GRAB,
        NONE
    }

    private void DoRandomAction()
    {
        _randomActionCooldown--;
        if (_randomActionCooldown < 0)
        {
            // The integer Range excludes its maximum, so each of the four values is equally
            // likely. NONE matches no case and does nothing, but the cooldown is still reset.
            int randomInt = UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(RandomActions)).Length);
            var randomAction = (RandomActions)randomInt;
            switch (randomAction)
            {
                case RandomActions.DIVE:
                    _client.CharacterController.Dive();
                    break;
                case RandomActions.GRAB:
                    // Grab alternates between on and off, tracked locally in _isGrabbing.
                    _isGrabbing = !_isGrabbing;
                    _client.CharacterController.ToggleGrab(_isGrabbing);
                    break;
                case RandomActions.JUMP:
                    _client.CharacterController.Jump();
                    break;
            }
            // The counter is in calls; after reset, an action follows
            // on the sixth call.
            _randomActionCooldown = _randomActionCalls;
        }
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
    }
}
