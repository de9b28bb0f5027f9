using BrisaRa.Store;

namespace BrisaRa
{
    /// <summary>
    /// A single button taking part in directional focus navigation: it holds focus as one group
    /// and hands it to its linked neighbours (FocusableId names it to them).
    /// </summary>
    public class FocusableButton : FocusableGroup
    {
    }
}
