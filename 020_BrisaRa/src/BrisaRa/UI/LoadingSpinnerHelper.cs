using BrisaRa.UI.Core;

namespace BrisaRa.UI
{
    /// <summary>
    /// Shows one loading spinner popup for its owner and hides it again; a second show while one
    /// is up keeps the first.
    /// </summary>
    public class LoadingSpinnerHelper
    {
        private LoadingSpinnerScreenViewModel _loadingSpinner;

        public void ShowSpinner()
        {
            if (_loadingSpinner != null)
            {
                return;
            }

            _loadingSpinner = UIManager.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup
            });
        }

        public void HideSpinner()
        {
            if (_loadingSpinner != null)
            {
                _loadingSpinner.HideScreen();
                _loadingSpinner = null;
            }
        }
    }
}
