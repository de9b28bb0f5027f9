using Rennelor.Tools.MVVM;

namespace BrisaRa.Store
{
    /// <summary>
    /// One storefront of the store; its highlight follows the store's focus.
    /// </summary>
    public class SymphonyStorefrontViewModel : ViewModel
    {
        public bool IsHighlighted { get; private set; }

        public void ToggleHighlight(bool highlight)
        {
            IsHighlighted = highlight;
            RaisePropertyChanged(nameof(IsHighlighted));
        }
    }
}
