/*
 * Byte-backed LOD tiers with explicit values 0 to 5: High, Medium, Low, Off, Disabled and Default.
 */
namespace FG.Common.LODs
{
    public enum LodLevel : byte
    {
        High     = 0,
        Medium   = 1,
        Low      = 2,
        Off      = 3,
        Disabled = 4,
        Default  = 5
    }
}
