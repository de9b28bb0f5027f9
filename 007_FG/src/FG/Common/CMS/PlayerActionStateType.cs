/*
 * Player action states; Moving is an alias that shares Running's value 0, so the two compare
 * equal.
 */
namespace FG.Common.CMS
{
    public enum PlayerActionStateType
    {
        Running,
        Jumping,
        Diving,
        Falling,
        Sliding,
        Moving = Running,
    }
}
