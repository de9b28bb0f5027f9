/*
 * Inactive carry state for offline play that moves to the active carry state when a carry is
 * requested and a valid target is found.
 */
using FG.Common;
using FG.Common.Character;


public class OfflineMotorFunctionCarryStateInactive : MotorFunctionCarryStateInactive
{
    private OfflineMotorFunctionCarry _motorFunctionCarry;

    public OfflineMotorFunctionCarryStateInactive() : base()
    {
        // Uses the base inactive state's type hash as its id, so this subclass shares that state's
        // id.
        _cachedId = typeof(MotorFunctionCarryStateInactive).GetHashCode();
    }

    public override void Begin(int prevState)
    {
        base.Begin(prevState);
        _motorFunctionCarry = GetMotorFunction<OfflineMotorFunctionCarry>();
        ArmsLayerIndex = MotorAgent.Animator.GetLayerIndex(ArmsLayerName);
    }
    public override int UpdateState()
    {
        // Returns -1 unless carry is enabled, requested and grabbing is allowed, and the agent is
        // controlled locally; only then is the carry trigger scanned.
        if (!(EnableCarryAbility() && _carryTask.isRequested && _grabMotorFunction.CanPerformGrabAction) || !MotorAgent.IsControlledLocally)
        {
            return -1;
        }

        _motorFunctionCarry.CheckForObjectToCarry(_motorFunctionCarry.CarryTrigger);
        _motorFunctionCarry.carryTarget.CopyChangesTo(_carryTask.carryTarget);
        return _motorFunctionCarry.IsValidTarget(_motorFunctionCarry.carryTarget) ? _carryActiveStateID : -1;
    }
}
