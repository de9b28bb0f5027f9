/*
 * Grab-target validation outcomes: None is 0, and each other value names a reason, including two
 * server-side distance failures.
 */
namespace FG.Common.Character
{
    public enum InvalidGrabTargetResult
    {
        None,
        TargetOrGameObjectNull,
        TargetIsAPlayerAbort,
        TargetIsACarryObjectAbort,
        TargetDoesntHaveMIVAREXNetObject,
        CantGrabWhileInTheAir,
        ServerFailedTooFarFromGrabPoint,
        ServerFailedTooFarFromTarget,
    }
}
