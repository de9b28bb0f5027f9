/*
 * Selects the relational test a tween binding applies to its values.
 */
namespace Rennelor.Tools.MVVM
{
    public enum CompareType
    {
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Lesser,
        LesserOrEqual
    }
}
