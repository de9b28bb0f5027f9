using System;

using FG.Common.CMS;
using FG.Common.Requirements;

namespace BrisaRa.Requirements
{
    /// <summary>
    /// Requirement that compares two other requirements based on conditional operators.
    /// </summary>
    public class RequirementsComparison : IRequirement
    {
        private readonly RequirementsManager _requirementsSO;
        private readonly string _leftId;
        private readonly string _rightId;
        private readonly BooleanOperation _operation;

        /// <summary>
        /// Initializes the object according to the input data.
        /// </summary>
        /// <param name="requirementsSO">Requirements manager SO reference.</param>
        public RequirementsComparison(RequirementSchema data, RequirementsManager requirementsSO)
        {
            _requirementsSO = requirementsSO;
            _leftId = data.LeftValue;
            _rightId = data.Value;
            _operation = data.Operation;
        }

        /// <summary>
        /// Compares requirements based on logical operators.
        /// </summary>
        /// <returns>TRUE/FALSE based on comparison.</returns>
        public bool IsFulfilled()
        {
            var left = GetRequirement(_leftId);
            var right = GetRequirement(_rightId);

            // Both IDs are looked up on every call, so a requirement missing from the manager
            // makes the comparison false whatever the operation. A null or empty ID throws
            // instead.
            return left != null && right != null && GetLogicalOperationResult(left, right);
        }

        /// <summary>
        /// Calculates the result of two requirements comparison based on logical operator.
        /// </summary>
        /// <param name="first">First requirement reference.</param>
        /// <param name="second">Second requirement reference.</param>
        /// <returns>TRUE/FALSE based on requirements comparison result.</returns>
        /// <exception cref="ArgumentException">If logical operator is not supported.</exception>
        private bool GetLogicalOperationResult(IRequirement first, IRequirement second)
        {
            // Each case calls IsFulfilled on the two requirements itself, and && and ||
            // short-circuit, so the second one is not always evaluated.
            switch (_operation)
            {
                case BooleanOperation.equal:
                    return first.IsFulfilled() == second.IsFulfilled();

                case BooleanOperation.not_equal:
                    return first.IsFulfilled() != second.IsFulfilled();

                case BooleanOperation.more:
                    return first.IsFulfilled() && !second.IsFulfilled();

                case BooleanOperation.less:
                    return !first.IsFulfilled() && second.IsFulfilled();

                case BooleanOperation.and:
                    return first.IsFulfilled() && second.IsFulfilled();

                case BooleanOperation.or:
                    return first.IsFulfilled() || second.IsFulfilled();

                // True only when both are unfulfilled. For example, false and false gives true,
                // and false and true gives false.
                case BooleanOperation.nor:
                    return !first.IsFulfilled() && !second.IsFulfilled();

                default:
                    throw new ArgumentException($"Boolean operation \"{_operation}\" is not supported on requirements comparison!");
            }
        }


        private IRequirement GetRequirement(string id)
        {
            // An empty ID is treated as a configuration error and throws. An ID that is simply not
            // found returns null.
            if (id.IsNullOrEmpty()) throw new ArgumentException("Requirement ID can't be NULL or empty string!");
            return _requirementsSO.TryGetRequirement(id, out var req) ? req : null;
        }

        public override string ToString()
        {
            // This calls IsFulfilled, so it can throw for the same reasons as evaluation does.
            return $"RequirementsComparison: {GetRequirement(_leftId)} {_operation} to {GetRequirement(_rightId)} = {IsFulfilled()}";
        }
    }
}
