/*
 * Event asking listeners to toggle favourite for the view model it carries; that view model may be
 * null.
 */
using Events;

namespace BrisaRa
{
	public struct CustomiserFavouriteToggleEvent : IEvent
	{
		public FavouriteOptionViewModel FavouriteViewModel;

		public CustomiserFavouriteToggleEvent(FavouriteOptionViewModel viewModel = null)
		{
			FavouriteViewModel = viewModel;
		}
	}
}
