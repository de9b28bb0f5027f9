namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionTeleportStateInactive : MotorFunctionTeleportStateInactive
    {
        public OfflineMotorFunctionTeleportStateInactive() : base(isServerOnlyUpdateState: false)
        {
            //Use the base state's id so this state stands in for it, we need to override the cachedId
            _cachedId = typeof(MotorFunctionTeleportStateInactive).GetHashCode();
        }
    }
}
