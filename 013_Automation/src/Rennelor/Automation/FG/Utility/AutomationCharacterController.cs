/*
 * Simulates a player by feeding a Rewired custom controller from fields that callers set. Each
 * pass of the inherited input loop calls UpdateState, which steers toward the movement target and
 * fires queued proximity actions. It then calls UpdateController, which copies the fields onto the
 * controller's axes and buttons. Last it calls ResetInput, which clears Start and releases jump,
 * dive and emotes once their cooldowns run out. Init must run before actions are queued or
 * cleared, since it creates the action list. Collision tracking is a separate latch that only the
 * public OnCollision method sets.
 */
using Rennelor.Automation.Utility;
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

namespace Rennelor.Automation.FG.Utility
{
    public class AutomationCharacterController : AutomationCustomController
    {
        private const string MoveHorizontal = "Move Horizontal";
        private const string MoveVertical = "Move Vertical";
        private const string StartButton = "Start";
        private const string GrabButton = "Grab";
        private const string JumpButton = "Jump";
        private const string DiveButton = "Dive";
        private const string Emote1Button = "D-Pad Up";
        private const string Emote2Button = "D-Pad Right";
        private const string Emote3Button = "D-Pad Down";
        private const string Emote4Button = "D-Pad Left";
        private const string CameraHorizontal = "Camera Horizontal";

        // Cooldowns
        private int diveCooldown;
        private int jumpCooldown;
        private int emoteCooldown;

        /// <summary>
        /// These are release delays counted in input-loop passes. Jump, Dive and Emote load them
        /// into the counters, and a held button is sent for max+1 passes before ResetInput releases
        /// it: 31 passes with the default of 30.
        /// </summary>
        private int diveMaxCooldown = 30;
        private int jumpMaxCooldown = 30;
        private int emoteMaxCooldown = 30;

        /// <summary>
        /// Scales both movement axes in UpdateController. SetMovementTarget sets it, and ResetState
        /// returns it to 1.
        /// </summary>
        private float _movementSpeedModifier = 1f;

        // State
        private bool[] _emote = new bool[4];
        private bool _start;
        private bool _grab;
        private bool _jump;
        private bool _dive;
        /// <summary>
        /// x feeds the horizontal move axis and z the vertical one; y is never sent.
        /// </summary>
        private Vector3 _directionInput;
        /// <summary>
        /// Only x is sent, to the horizontal camera axis.
        /// </summary>
        private Vector3 _cameraDirectionInput;

        // Movement Targeting State
        private GameObject _movementTarget;
        /// <summary>
        /// Only a collision with this exact object sets the latch in OnCollision.
        /// </summary>
        private GameObject _collisionTarget;

        // Movement Collision State
        private bool _collisionOccurred = false;

        // Configuration
        private float _targetStopDistance = 1;

        // Action Queue
        private List<AutomationAction> _actions;

        /// <summary>
        /// The base Init starts the input loop, and StartCoroutine runs the first UpdateState
        /// before _actions exists; the null check in HandleQueuedActions covers that pass.
        /// QueueAction, ClearActions and ResetState use the list without a check, so Init must come
        /// first.
        /// </summary>
        public void Init(int playerNumber)
        {
            Init(playerNumber, 0, 2);
            _actions = new List<AutomationAction>();
        }

        /// <summary>
        /// Recomputes the steering direction before UpdateController writes it, then fires any
        /// queued actions whose targets are in range.
        /// </summary>
        public override void UpdateState()
        {
            UpdateMovementTarget();
            HandleQueuedActions();
        }

        /// <summary>
        /// Sets the Rewired custom controller state to match the input state of the class up until the
        /// ResetInput routine is called by the input loop.
        /// </summary>
        public override void UpdateController()
        {
            // Nothing is written until Rewired is ready.
            if (ReInput.isReady)
            {
                // The modifier scales stick deflection. For example, a full forward input of 1
                // with a modifier of 0.5 sends 0.5 on the vertical axis.
                _controller.SetAxisValue(MoveHorizontal, _directionInput.x * _movementSpeedModifier);
                _controller.SetAxisValue(MoveVertical, _directionInput.z * _movementSpeedModifier);

                _controller.SetButtonValue(StartButton, _start);
                _controller.SetButtonValue(JumpButton, _jump);
                _controller.SetButtonValue(GrabButton, _grab);
                _controller.SetButtonValue(DiveButton, _dive);

                // emotes
                _controller.SetButtonValue(Emote1Button, _emote[0]);
                _controller.SetButtonValue(Emote2Button, _emote[1]);
                _controller.SetButtonValue(Emote3Button, _emote[2]);
                _controller.SetButtonValue(Emote4Button, _emote[3]);
                
                //camera
                _controller.SetAxisValue(CameraHorizontal, _cameraDirectionInput.x);
            }
        }


        /// <summary>
        /// Stops the loop, then ResetState clears every field and pushes the zeroed inputs to the
        /// controller once.
        /// </summary>
        private void OnDisable()
        {
            ToggleActive(false);
            ResetState();
        }


        /// <summary>
        /// Resets the ephemeral input state (that is, brief inputs for one frame or frame window).
        /// </summary>
        public override IEnumerator ResetInput()
        {
            // PushStart sets Start and this pass clears it, so it is sent for exactly one
            // UpdateController call.
            if (_start)
            {
                // Start can occur on a frame-by-frame basis
                _start = false;
            }

            // The remaining actions have a cooldown
            // Once the action is triggered, the input is held for a given number of frames before being released.
            if (_jump)
            {
                // The counter counts down once per pass while the button is held. Jump loads 30,
                // the passes take it to 0, and the pass that finds 0 releases the button and
                // reloads the counter for the next Jump.
                if (jumpCooldown == 0)
                {
                    _jump = false;
                    jumpCooldown = jumpMaxCooldown;
                }
                else { jumpCooldown--; }
            }

            if (_dive)
            {
                if (diveCooldown == 0)
                {
                    _dive = false;
                    diveCooldown = diveMaxCooldown;
                }
                else { diveCooldown--; }
            }

            // All four slots share one counter, so each held slot takes a step from it in the same
            // pass. With two slots held, the count drops by two per pass.
            for (int i = 0; i < _emote.Length; i++)
            {
                if (_emote[i])
                {
                    if (emoteCooldown == 0)
                    {
                        _emote[i] = false;
                        emoteCooldown = emoteMaxCooldown;
                    }
                    else { emoteCooldown--; }
                }
            }

            // Yields once so the loop waits a frame between passes.
            yield return null;
        }

        public void PushStart()
        {
            _start = true;
        }

        public void Jump()
        {
            // Calling Jump again while the button is held reloads the counter. This lengthens the
            // hold instead of producing a new press.
            _jump = true;
            jumpCooldown = jumpMaxCooldown;
        }

        public void Dive()
        {
            _dive = true;
            diveCooldown = diveMaxCooldown;
        }

        /// <summary>
        /// The slot is 1-based: 1 to 4 map to indices 0 to 3, and any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void Emote(int emoteSlotNumber)
        {
            _emote[emoteSlotNumber - 1] = true;
            emoteCooldown = emoteMaxCooldown;
        }

        /// <summary>
        /// Grab is held until changed here or by ResetState; ResetInput never clears it.
        /// </summary>
        public void ToggleGrab(bool grab)
        {
            _grab = grab;
        }

        /// <summary>
        /// This only lasts while no movement target is set, because the next UpdateState recomputes
        /// the direction from the target.
        /// </summary>
        public void Stop()
        {
            _directionInput = Vector3.zero;
        }

        /// <summary>
        /// Like Stop, this is overwritten on the next pass while a movement target is set.
        /// </summary>
        public void SetInputDirection(Vector3 direction)
        {
            _directionInput = direction;
        }
        public void SetCameraInputDirection(Vector3 direction)
        {
            _cameraDirectionInput = direction;
        }

        // Reset the controller to its initial state.
        public void ResetState()
        {
            // Requires Init to have run, because ClearActions below uses the list that Init
            // creates.
            _start = false;
            _jump = false;
            _dive = false;
            _grab = false;
            _directionInput = Vector3.zero;
            _cameraDirectionInput = Vector3.zero;
            for (int i = 0; i < _emote.Length; i++) { _emote[i] = false; }
            SetMovementTarget(null);
            SetCollisionTarget(null);
            diveCooldown = diveMaxCooldown;
            jumpCooldown = jumpMaxCooldown;
            emoteCooldown = emoteMaxCooldown;
            ClearActions();
            // Pushes the cleared values at once, which matters when the loop has already been
            // stopped, as in OnDisable.
            UpdateController();
            _movementSpeedModifier = 1f;
        }

        /// <summary>
        /// The current counter is left as it is, so the new value applies from the next Jump or the
        /// next release.
        /// </summary>
        public void OverrideJumpMaxCooldown(int value)
        {
            jumpMaxCooldown = value;
        }

        # region Action Queueing

        /// <summary>
        /// The action fires once, on the first pass where the 3D distance from this object to the
        /// target is strictly below the given distance, and is then dropped. The target is
        /// dereferenced on every pass, so it must not be null.
        /// </summary>
        public void QueueAction(GameObject target, float distance, Action action)
        {
            AutomationAction actionToQueue = new AutomationAction
            {
                Target = target,
                TriggerDistance = distance,
                TriggerAction = action
            };

            _actions.Add(actionToQueue);
        }

        private void HandleQueuedActions()
        {
            if (_actions == null) { return; }

            // Iterate backwards to make removal of queued actions easier
            for (int i = _actions.Count - 1; i >= 0; i--)
            {
                // Going backwards means removing index i only shifts entries already checked. With
                // A, B and C queued and B in range, C was already tested, and A is still reached
                // at index 0.
                AutomationAction action = _actions[i];
                // Uses the full 3D distance, unlike the horizontal-only stop test in
                // UpdateMovementTarget.
                if (Vector3.Distance(transform.position, action.Target.transform.position) < action.TriggerDistance)
                {
                    // An action queued by the action itself is appended beyond the indices still
                    // to visit, so it is first checked on the next pass.
                    PerformAction(action);
                    _actions.Remove(action); // We can only iterate backwards if we perform the removal this way
                }
            }
        }

        private void PerformAction(AutomationAction action)
        {
            action.TriggerAction.Invoke();
        }

        # endregion

        # region Movement Targeting

        /// <summary>
        /// Reads the state back from the custom controller by name: the first element whose
        /// identifier name matches gives the button value. It returns false when no element
        /// matches, the same as a released button.
        /// </summary>
        public bool GetInputState(string inputElementName)
        {
            foreach (var element in _controller.Elements)
            {
                if (element.elementIdentifier.name == inputElementName)
                {
                    return _controller.GetButtonById(element.id);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the distance from the current movement target to the player position.
        /// </summary>
        public float DistanceFromMovementTarget()
        {
            // Returns 0 both when no target was set and when it has been reached, because reaching
            // the target clears it.
            float distance = 0;

            if (_movementTarget != null)
            {
                distance = Vector3.Distance(transform.position, _movementTarget.transform.position);
            }

            return distance;
        }

        /// <summary>
        /// Sets the target that the input direction should take the character bot toward
        /// until it is within target distance (see _targetStopDistance).
        /// </summary>
        public void SetMovementTarget(GameObject target, float speedModifier = 1)
        {
            // Updating here sets the direction at once, and a target already within stop distance
            // is dropped in this same call.
            _movementTarget = target;
            UpdateMovementTarget();
            _movementSpeedModifier = speedModifier;
            if (target == null) { _directionInput = Vector3.zero; } // So that the character stops where it is after hitting its target
        }

        public void SetCollisionTarget(GameObject target)
        {
            _collisionTarget = target;
        }

        private void UpdateMovementTarget()
        {
            if (_movementTarget != null)
            {
                // Flattening to the ground plane makes the stop test and the direction ignore
                // height differences.
                Vector3 direction = _movementTarget.transform.position - transform.position;
                direction.y = 0;
                float distance = direction.magnitude;
                Vector3 inputDirection = Vector3.zero;
                direction.Normalize();
                inputDirection = new Vector3(direction.x, 0, direction.z);

                // Rotate the input direction so that it's based on the camera's perspective
                inputDirection = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * inputDirection;
                // Camera.main must exist while a target is set. Example: a target due +x with the
                // camera yawed 90 degrees gives (1,0,0) rotated by -90, which is (0,0,1), full
                // forward on the vertical axis.
                _directionInput = inputDirection;

                // Compares the horizontal distance against 1 unit. On arrival, this pass's
                // direction is replaced by zero and the target cleared.
                if (distance < _targetStopDistance)
                {
                    _directionInput = Vector3.zero;
                    _movementTarget = null;
                }
            }
        }

        /// <summary>
        /// Gets the appropriate input direction to face from a given position to a given target position.
        /// Has no side effects.
        /// </summary>
        /// <returns>Input direction.</returns>
        public Vector3 GetInputDirectionTo(Vector3 target)
        {
            // Uses the same flattening and camera rotation as UpdateMovementTarget, without any
            // stop test. A target straight above or below gives a zero vector, because Normalize
            // leaves a zero-length vector at zero.
            Vector3 direction = target - transform.position;
            direction.y = 0;
            float distance = direction.magnitude;
            Vector3 inputDirection = Vector3.zero;
            direction.Normalize();
            inputDirection = new Vector3(direction.x, 0, direction.z);

            // Rotate the input direction so that it's based on the camera's perspective
            inputDirection = Quaternion.Euler(0, -Camera.main.transform.eulerAngles.y, 0) * inputDirection;

            return inputDirection;
        }

        public void ClearActions()
        {
            _actions.Clear();
        }

        # endregion

        # region Collision Targeting

        /// <summary>
        /// The latch is cleared only here; SetCollisionTarget and ResetState leave it as it is.
        /// </summary>
        public void ClearCollisionStatus() { _collisionOccurred = false; }

        public bool HasCollidedWithCollisionTarget()
        {
            return _collisionOccurred;
        }

        public void OnCollision(Collision collision)
        {
            // Only the first contact with the target is recorded; later contacts change nothing
            // until the latch is cleared.
            if (!_collisionOccurred)
            {
                if (collision.gameObject == _collisionTarget)
                {
                    _collisionOccurred = true;
                }
            }
        }

        # endregion

        # region Helpers

        /// <summary>
        /// Each queued entry is a distinct instance, so the Remove in HandleQueuedActions finds it
        /// by reference.
        /// </summary>
        private class AutomationAction
        {
            public GameObject Target;
            public float TriggerDistance;
            public Action TriggerAction;
        }

        # endregion
    }
}
