/*
 * Names what a placement is doing: placing a new object, cloning one or modifying one. None is 0,
 * so it is the default value.
 */
namespace BrisaRa
{
    public enum ObjectPlacementContext
    {
        None = 0,
        PlacingNewObject = 1,
        CloningExistingObject = 2,
        ModifyingExistingObject = 3
    }
}
