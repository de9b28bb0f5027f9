/*
 * Keeps the grabber in an upper-body-only state while a grab is requested but no player can be
 * grabbed yet. It slows movement and sets the attempt animation. Each update checks the request
 * and moves to the active grab or the tag state as soon as a player becomes grabbable. If the
 * request is withdrawn it returns to inactive. End removes the speed override and the animation
 * flag.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPlayerGrabStateAttemptGrab : MotorFunctionState
    {
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody
        };

        /// <summary>
        /// Animator bool kept true for the whole attempt and cleared in End.
        /// </summary>
        private static readonly int attemptGrabBool = (int)new HashedAnimatorString("AttemptingGrab");

        private static readonly int inactiveGrabStateId = GetID<MotorFunctionPlayerGrabStateInactive>();
        private static readonly int grabActiveStateId = GetID<MotorFunctionPlayerGrabStateActive>();
        private static readonly int tagGrabStateId = GetID<MotorFunctionPlayerGrabStateTag>();

        private MotorTaskGrab _grabTask;

        public MotorFunctionPlayerGrabStateAttemptGrab() : base(false, false, false, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            _grabTask = GetTask<MotorTaskGrab>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            MotorAgent.Animator.SetBool(attemptGrabBool, true);
            // The attempt uses its own speed and turn values, which stay in force until End clears
            // this owner's overrides.
            MotorFunctionMovement.OverrideSpeeds(this, MotorAgent.CharacterData.grabbingAttemptMaxSpeed,
                MotorAgent.CharacterData.grabbingAttemptTurnSpeed);
        }

        /// <summary>
        /// When tagging applies on a client, the state stays here; the client waits for the server,
        /// which alone moves to the tag state.
        /// </summary>
        public override int UpdateState()
        {
            if (_grabTask.isRequested)
            {
                MotorFunctionPlayerGrab motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();

                if (motorFunctionPlayerGrab.CanGrabPlayer())
                {
                    if (motorFunctionPlayerGrab.ShouldTag())
                    {
                        if (MotorAgent.IsGameServer)
                        {
                            return tagGrabStateId;
                        }
                    }
                    else
                    {
                        return grabActiveStateId;
                    }
                }
            }
            else
            {
                // Releasing the grab input drops the attempt immediately.
                return inactiveGrabStateId;
            }

            return base.UpdateState();
        }

        /// <summary>
        /// The override and the animation flag are cleared before the base End runs.
        /// </summary>
        public override void End(int nextState)
        {
            MotorFunctionMovement.ClearSpeedOverrides(this);

            MotorAgent.Animator.SetBool(attemptGrabBool, false);

            base.End(nextState);
        }
    }
}
