using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Default idle state. It routes a grab request to Tag, Active or AttemptGrab, depending on
    /// what is grabbable.
    /// </summary>
    public sealed class MotorFunctionPlayerGrabStateInactive : MotorFunctionState
    {
        private MotorTaskGrab _grabTask;
        private MotorFunctionGrab _grabMotorFunction;
        private MotorFunctionPlayerGrab _motorFunctionPlayerGrab;

        private static readonly int attemptGrabStateId = GetID<MotorFunctionPlayerGrabStateAttemptGrab>();
        private static readonly int grabActiveStateId = GetID<MotorFunctionPlayerGrabStateActive>();
        private static readonly int tagGrabStateId = GetID<MotorFunctionPlayerGrabStateTag>();

        public MotorFunctionPlayerGrabStateInactive() : base(false, false, false, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            _grabTask = GetTask<MotorTaskGrab>();
            _motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            _grabMotorFunction = GetOtherMotorFunction<MotorFunctionGrab>();
            _motorFunctionPlayerGrab.IsGrabbingCarriedObject = false;

            // A prevState of -1 means this is the initial entry, so there is no hurt pose to show.
            if (prevState != -1)
            {
                // Show hurt if stumbled into from another state.
                MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.ArmsLayerIndex, 0f, 0.25f);
            }
        }

        public override int UpdateState()
        {
            // CanPerformGrabAction gates the whole request, so a grab during cooldown is ignored
            // until the cooldown ends.
            if (_grabTask.isRequested && _grabMotorFunction.CanPerformGrabAction)
            {
                if (_motorFunctionPlayerGrab.CanGrabPlayer())
                {
                    if (_motorFunctionPlayerGrab.ShouldTag())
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

                // On clients a tag-eligible target also falls through to AttemptGrab until the
                // server switches the state.
                return attemptGrabStateId;
            }
            else return base.UpdateState();
        }

        public override void End(int nextState)
        {
            // We didn't call Begin() since the prev state was the same so this is here to
            // stay symmetrical and be more robust.
            base.Begin(nextState);

            // Clear hurt weight. Enabling this here also pops us back to idle so it has to be cleared on End()
            MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.ArmsLayerIndex, 1f, 0.25f);
        }
    }
}
