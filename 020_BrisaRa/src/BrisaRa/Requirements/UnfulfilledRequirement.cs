namespace BrisaRa.Requirements
{
    /// <summary>
    /// Requirement that is always unfulfilled.
    /// </summary>
    public class UnfulfilledRequirement : IRequirement
    {

        /// <summary>
        /// Always unfulfilled.
        /// </summary>
        /// <returns>Always FALSE.</returns>
        public bool IsFulfilled()
        {
            // No state is involved, so this holds for every call.
            return false;
        }

        public override string ToString()
        {
            return "UnfulfilledRequirement is always FALSE (unfullfilled)";
        }
    }
}
