using System.Collections.Generic;
using Rennelor.Tools.MVVM;

namespace BrisaRa.Store
{
    /// <summary>
    /// One storefront of the store, shown with its sections; its highlight follows the store's focus.
    /// </summary>
    public class SymphonyStorefrontViewModel : ViewModel
    {
        public bool IsHighlighted { get; private set; }

        public List<SymphonyStoreSectionData> Sections { get; private set; }

        public override void SetData(object data)
        {
            base.SetData(data);
            Sections = (data as SymphonyStorefrontData)?.Sections;
            RaisePropertyChanged(nameof(Sections));
        }

        public void ToggleHighlight(bool highlight)
        {
            IsHighlighted = highlight;
            RaisePropertyChanged(nameof(IsHighlighted));
        }
    }
}
