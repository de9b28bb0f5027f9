using Rennelor.Tools.MVVM;

namespace BrisaRa
{
	// This is a view model for UI elements that can be displayed in an alternative form (not always with default styling)
	public class GenericAlternativeChildViewModel : ViewModel
	{
		public bool ShouldShowAlternate
		{
			get
			{
				return _shouldShowAlternate;
			}
			// Every set raises a change notice, even when the value is unchanged, so bound views
			// always refresh.
			set
			{
				_shouldShowAlternate = value;
				RaisePropertyChanged("ShouldShowAlternate");
			}
		}

		private bool _shouldShowAlternate = false;
	}
}
