// Stand-in for the input library's axis coordinate mode: whether an axis reports a position (sticks) or a movement
// since the last frame (mouse).
namespace Rewired
{
    public enum AxisCoordinateMode { Absolute = 0, Relative = 1 }
}
