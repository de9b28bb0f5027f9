using FG.Common.UI;

namespace BrisaRa
{
    /// <summary>
    /// The season screen's button leading to the tier skips; it follows the screen's focus.
    /// </summary>
    public class TierSkipButtonViewModel : FocusableViewModel
    {
    }
}
