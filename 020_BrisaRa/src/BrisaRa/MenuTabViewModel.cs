/*
 * Holds a tab's disabled and active sprites and a pip flag as bindable properties; each setter
 * stores the value and raises a change under the property's own name.
 */
using UnityEngine;
using UnityEngine.UI;
using Rennelor.Tools.MVVM;

namespace BrisaRa
{
	public class MenuTabViewModel : ViewModel
	{
		private Sprite _disableImage;

		private Sprite _activeImage;

		private bool _showPip;
		public Sprite DisableImage
		{
			get { return _disableImage; }
			set { _disableImage = value; RaisePropertyChanged("DisableImage"); }
		}

		public Sprite ActiveImage
		{
			get { return _activeImage; }
			set { _activeImage = value; RaisePropertyChanged("ActiveImage"); }
		}

		public bool ShowPip
		{
			get { return _showPip; }
			set { _showPip = value; RaisePropertyChanged("ShowPip"); }
		}
	}
}
