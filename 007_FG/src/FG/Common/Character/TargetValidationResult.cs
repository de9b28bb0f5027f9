
/*
 * Validation outcome pairing a result type with an optional reason string; Success carries a null
 * reason.
 */
namespace FG.Common.Character
{
    public struct TargetValidationResult
    {
        public static TargetValidationResult Success = new TargetValidationResult
        {
            result = TargetValidationResultType.Success,
            reason = null,
        };

        public TargetValidationResultType result;
        public string reason;
    }
}
