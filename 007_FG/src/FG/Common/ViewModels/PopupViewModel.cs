using System;

namespace FG.Common.ViewModels
{
	/// <summary>
	/// Base class for View Models who control a popup.
	/// PopupManager pops up the view for the ViewModel's IOCKey, executes the action and Pops the view back
	/// </summary>
	public class PopupViewModel : Rennelor.Tools.MVVM.ViewModel
	{
		/// <summary>
		/// Only one close action is kept; a later call replaces the earlier one.
		/// </summary>
		public void SetCloseAction(Action closeAction)
		{
			_closeAction = closeAction;
		}
		
		protected void OnClose()
		{
			// Does nothing if no close action was set.
			_closeAction?.Invoke();
		}
		
		private Action _closeAction = null;
	}
}
