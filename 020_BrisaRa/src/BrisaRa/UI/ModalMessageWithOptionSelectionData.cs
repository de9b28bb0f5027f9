/*
 * Holds the string ids for a popup that steps through options, an optional width for the option
 * label, and a callback given the chosen index. Every instance sets RewiredMapOverride to 14.
 */
using System.Collections.Generic;

namespace BrisaRa.UI
{
    public class ModalMessageWithOptionSelectionData : ModalMessageData
    {
        public List<string> OptionStringIds;

        public int? OptionTextWidthOverride;

        public ModalMessageWithOptionSelectionPopupViewModel.ModalMessageClosedDelegate OnOptionSelectionModalClosed;

        public ModalMessageWithOptionSelectionData()
        {
            RewiredMapOverride = 14;
        }
    }
}
