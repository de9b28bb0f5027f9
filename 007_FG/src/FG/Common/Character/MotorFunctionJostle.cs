/*
 * Groups the inactive and active jostle states into one motor function and hands them to the base
 * class through OriginalStates.
 */
namespace FG.Common.Character
{
    using MotorSystem;

    public sealed class MotorFunctionJostle : MotorFunction
    {
        protected override MotorFunctionState[] OriginalStates => _originalStates;

        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
            { new MotorFunctionJostleStateInactive() , new MotorFunctionJostleStateActive()};
    }
}
