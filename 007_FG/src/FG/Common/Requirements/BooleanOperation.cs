/*
 * Comparison and logic operators with lower-case names, from equal (0) to nor (8).
 */
namespace FG.Common.Requirements
{
    public enum BooleanOperation
    {
        equal,
        not_equal,
        more,
        less,
        more_equal,
        less_equal,
        and,
        or,
        nor
    }
}
