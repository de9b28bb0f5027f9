/*
 * Stumble motor function built from two states, an idle watcher and a backwards stumble, passed to
 * the base through OriginalStates.
 */
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    [FGResolve("Character")]
    public sealed class MotorFunctionStumble : MotorFunction
    {
        private readonly MotorFunctionState[] _originalStates = {
            new MotorFunctionStumbleStateInactive(),
            new MotorFunctionStumbleStateStumbleBackwards()
        };

        protected override MotorFunctionState[] OriginalStates => _originalStates;
    }
}
