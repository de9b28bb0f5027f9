/*
 * Direction of a D-pad icon, with None as the default zero value.
 */
namespace BrisaRa.Customiser
{
    public enum DPadIconDirection
    {
        None,
        Top,
        Right,
        Bottom,
        Left
    }
}
