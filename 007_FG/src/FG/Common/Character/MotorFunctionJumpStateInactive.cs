/*
 * Resting jump state that moves to lift-off when a jump is requested and CanJump allows it. A
 * refused request is buffered for JumpQueueTime seconds and retried on each update, so a press
 * slightly before jumping becomes possible still fires.
 */
namespace FG.Common.Character
{
    using MotorSystem;
    using UnityEngine;

    public sealed class MotorFunctionJumpStateInactive : MotorFunctionState
    {
        private static readonly int jumpLiftOffStateID = GetID<MotorFunctionJumpStateLiftOff>();
        
        private MotorTaskJump _jumpTask;
        private MotorFunctionJump _motorFunctionJump;

        private float _timeOfQueue = 0f;

        protected override void Init()
        {
            base.Init();

            _jumpTask = GetTask<MotorTaskJump>();
        }
        
        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            
            _motorFunctionJump = GetMotorFunction<MotorFunctionJump>();
        }

        public override int UpdateState()
        {
            // E.g. a press refused at t=5.00 sets the queue time to 5.00; if CanJump passes at
            // t=5.08 the jump fires, but by t=5.11 the window has closed.
            if (_jumpTask.isRequested || _timeOfQueue + MotorFunctionJump.JumpQueueTime > Time.time)
            {
                if (_motorFunctionJump.CanJump())
                {
                    // MinValue closes the queue window so the buffered press cannot trigger a
                    // second jump.
                    _timeOfQueue = float.MinValue;
                    return jumpLiftOffStateID;
                }
                else if (_jumpTask.isRequested)
                {
                    // Only a fresh request restarts the window; retries from the buffer leave it
                    // unchanged.
                    _timeOfQueue = Time.time;
                }
            }

            return base.UpdateState();
        }

        public MotorFunctionJumpStateInactive() : base(false, false, false)
        {
        }
    }
}
