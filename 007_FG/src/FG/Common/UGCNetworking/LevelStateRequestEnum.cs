/*
 * Level states with fixed values 0 to 3; the explicit numbers keep each value the same even if
 * members are reordered.
 */
namespace FG.Common.UGCNetworking
{
    public enum LevelStateRequestEnum
    {
        Published = 0,
        Unpublished = 1,
        Republished = 2,
        Archived = 3
    }
}
