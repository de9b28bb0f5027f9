/*
 * Outcomes of the server's mantle target check; Success is 0, and each other value names the check
 * that failed.
 */
namespace FG.Common.Character
{
    public enum ServerMantleTargetValidationResult
    {
        Success,
        FacingAngleIsWide,
        DistanceIsTooLong,
        NoFreeSpaceAvailable
    }
}
