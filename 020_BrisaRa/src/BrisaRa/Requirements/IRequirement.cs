/*
 * A single condition that reports whether it is currently fulfilled.
 */
namespace BrisaRa.Requirements
{
    public interface IRequirement
    {
        bool IsFulfilled();
    }
}
