/*
 * Runs a brief tag on another player instead of a held grab. Begin marks the grab action as busy
 * and sets the attempt animation bool. On the server it calls OnTag for the grabbed character, and
 * for the local player it broadcasts a grab event. UpdateState returns to inactive once the state
 * has been active for more than half a second. End clears the animation, the busy flag and the
 * grab request.
 */
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPlayerGrabStateTag : MotorFunctionState
    {
        /// <summary>
        /// Seconds the tag must have been active before UpdateState returns to inactive.
        /// </summary>
        private const float MinDuration = 0.5f;

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.Tag
        };

        /// <summary>
        /// The tag reuses the "AttemptingGrab" animator bool rather than a parameter of its own.
        /// </summary>
        private static readonly int tagAnimParam = (int)new HashedAnimatorString("AttemptingGrab");

        private MotorTaskGrab _grabTask;

        public MotorFunctionPlayerGrabStateTag() : base(false, false, false, false, false)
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

            // Marks the grab action as busy; End clears the flag.
            GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = true;

            MotorAgent.Animator.SetBool(tagAnimParam, true);

            // Nothing runs the on tag event in PlayerGrabStateActive because it gets stuck in the active state for a while.
            if (MotorAgent.IsGameServer)
            {
                MotorAgent.Character.OnTag(GetMotorFunction<MotorFunctionPlayerGrab>().GetGrabbedCharacter());
            }

            TryTriggerPlayerGrabEvent();
        }

        private void TryTriggerPlayerGrabEvent()
        {
            if (MotorAgent.IsLocalPlayer)
            {
                var @event = new OnLocalPlayerGrab
                {
                    Self = MotorAgent.Character,
                    Target = GetMotorFunction<MotorFunctionPlayerGrab>().GetGrabbedCharacter(),
                };
                
                Events.Broadcaster.Instance.Broadcast(@event);
            }
        }

        public override int UpdateState()
        {
            // At 0.51 seconds active the state exits to inactive; at 0.5 it stays.
            if (TimeActiveLocal > MinDuration)
            {
                return InactiveStateID();
            }
            else return base.UpdateState();
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            MotorAgent.Animator.SetBool(tagAnimParam, false);

            GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = false;
            // Clearing the request means another tag or grab needs a new grab input.
            _grabTask.isRequested = false;
        }
    }
}
