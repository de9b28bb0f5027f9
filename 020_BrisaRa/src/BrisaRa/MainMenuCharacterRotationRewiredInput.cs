/*
 * Each frame reads a rotation axis from Rewired player 0, negates it, and when the result is
 * nonzero sends it through the Broadcaster as a MainMenuCharacterRotateEvent, reusing a single
 * event instance created in Start.
 */
using Events;
using Rewired;
using UnityEngine;

namespace BrisaRa
{
    public class MainMenuCharacterRotationRewiredInput : MonoBehaviour
    {
        private const int RotateCharacterActionId = 72;

        private Player _rewiredPlayer;
        private MainMenuCharacterRotateEvent _mainMenuCharacterRotateEvent;
        private float _rotatePlinthAxis;
        
        private void Start()
        {
            _rewiredPlayer = ReInput.players.GetPlayer(0);

            //To avoid runtime allocs, just create one event, and mutate its axis value whenever we want to send it out.
            _mainMenuCharacterRotateEvent = new MainMenuCharacterRotateEvent(0);
        }

        private void Update()
        {
            // The sign is flipped before sending, so an axis reading of 0.5 goes out as -0.5; an
            // exact zero fails the check below and sends nothing.
            _rotatePlinthAxis = -_rewiredPlayer.GetAxis(RotateCharacterActionId);
            
            if (_rotatePlinthAxis > 0f || _rotatePlinthAxis < 0f)
            {
                HandleCharacterRotation(_rotatePlinthAxis);
            }
        }

        private void HandleCharacterRotation(float rotationAxis)
        {
            _mainMenuCharacterRotateEvent.AxisValue = rotationAxis;
            Broadcaster.Instance.Broadcast(_mainMenuCharacterRotateEvent);
        }
    }
}
