/*
 * Idle brace state: on each update it asks the brace function whether to brace and moves to the
 * active state when it should. Begin passes that state's ID to OnlyUpdateIfResourcesAvailableFor.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionBraceStateInactive : MotorFunctionState
    {
        private static readonly int braceActiveStateID = GetID<MotorFunctionBraceStateActive>();

        private MotorFunctionBrace _motorFunctionBrace;

        protected override void Init()
        {
            base.Init();

            // Cached once at Init, since every update calls into it.
            _motorFunctionBrace = GetMotorFunction<MotorFunctionBrace>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            OnlyUpdateIfResourcesAvailableFor(braceActiveStateID);
        }

        public override int UpdateState()
        {
            if (_motorFunctionBrace.ShouldBrace())
                return braceActiveStateID;

            return base.UpdateState();
        }
    }
}
