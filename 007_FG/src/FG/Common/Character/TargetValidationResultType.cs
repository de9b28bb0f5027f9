/*
 * Target validation outcomes: Success (0), target too far, or angle too wide.
 */
namespace FG.Common.Character
{
    public enum TargetValidationResultType
    {
        Success,
        TargetIsTooFar,
        TargetAngleIsTooWide
    }
}
