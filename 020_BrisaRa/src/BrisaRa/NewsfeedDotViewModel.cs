/*
 * Shows a page-indicator dot only while its sibling index matches the parent newsfeed popup's
 * current article index.
 */
using Rennelor.Tools.MVVM;

namespace BrisaRa
{
    public class NewsfeedDotViewModel : ViewModel
    {
        private NewsfeedPopupViewModel _parentViewModel;
        public bool IsVisible { get; private set; } = false;

        private void Awake()
        {
            _parentViewModel = GetComponentInParent<NewsfeedPopupViewModel>();

            if (_parentViewModel != null)
            {
                _parentViewModel.RegisterPropertyListener(
                    nameof(NewsfeedPopupViewModel.CurrentArticleIndex),
                    typeof(NewsfeedPopupViewModel).GetProperty(nameof(NewsfeedPopupViewModel.CurrentArticleIndex)),
                    OnCurrentArticleIndexChanged,
                    null);
            }
        }

        /// <summary>
        /// The dot's position among its siblings is its article number. For example, the second
        /// dot, at index 1, shows when CurrentArticleIndex is 1.
        /// </summary>
        private void OnCurrentArticleIndexChanged(object newArticleIndex)
        {
            IsVisible = transform.GetSiblingIndex() == (int) newArticleIndex;
            RaisePropertyChanged(nameof(IsVisible));
        }
    }
}
