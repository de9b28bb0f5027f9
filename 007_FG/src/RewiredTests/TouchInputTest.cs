/*
 * Debug component that, on enable, subscribes to move, jump, dive and grab action events for every
 * Rewired player and logs each one with its player id, then unsubscribes on disable.
 */
using UnityEngine;
using Rewired;

namespace RewiredTests
{
    public class TouchInputTest : MonoBehaviour
    {
        void OnEnable()
        {
            // If Rewired isn't ready at enable time, nothing is subscribed. Players added after
            // enable are not covered either.
            if (!ReInput.isReady) return;

            // The false argument leaves out Rewired's System player.
            var players = ReInput.players.GetPlayers(false);
            for (int i = 0; i < players.Count; i++)
            {
                var player = players[i];
                // Fires when the axis value changes, measured without its dead zone.
                player.AddInputEventDelegate(OnMoveReceivedX, UpdateLoopType.Update, InputActionEventType.AxisActiveNoDeadZoneChanged, "Move Horizontal");
                player.AddInputEventDelegate(OnMoveReceivedY, UpdateLoopType.Update, InputActionEventType.AxisActiveNoDeadZoneChanged, "Move Vertical");

                // Jump and Dive log on release, while Grab logs on press.
                player.AddInputEventDelegate(OnJump, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, "Jump");
                player.AddInputEventDelegate(OnDive, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, "Dive");
                player.AddInputEventDelegate(OnGrab, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Grab");
            }
        }

        void OnDisable()
        {
            if (!ReInput.isReady) return;

            var players = ReInput.players.GetPlayers(false);
            for (int i = 0; i < players.Count; i++)
            {
                var player = players[i];
                // Removal matches by delegate method and target, so the method groups used in
                // OnEnable are found.
                player.RemoveInputEventDelegate(OnMoveReceivedX);
                player.RemoveInputEventDelegate(OnMoveReceivedY);

                player.RemoveInputEventDelegate(OnJump);
                player.RemoveInputEventDelegate(OnDive);
                player.RemoveInputEventDelegate(OnGrab);
            }
        }

        private void OnMoveReceivedX(InputActionEventData data)
        {
            // playerId identifies which subscribed player produced the event.
            Debug.Log($"Player: {data.playerId}; Horizontal: {data.GetAxis() }");
        }

        private void OnMoveReceivedY(InputActionEventData data)
        {
            Debug.Log($"Player: {data.playerId}; Vertical: {data.GetAxis()}");
        }

        private void OnJump(InputActionEventData data)
        {
            Debug.Log($"Player: {data.playerId}; Jump");
        }

        private void OnDive(InputActionEventData data)
        {
            Debug.Log($"Player: {data.playerId}; Dive");
        }

        private void OnGrab(InputActionEventData data)
        {
            Debug.Log($"Player: {data.playerId}; Grab");
        }
    }
}
