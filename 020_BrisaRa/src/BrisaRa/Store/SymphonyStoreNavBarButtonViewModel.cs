/*
 * Binds one store nav tab: on Start its toggle joins the nearest parent ToggleGroup, and SetData
 * copies title and icon id from storefront data, sets UseIcon false and ignores other data.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Store
{
	public class SymphonyStoreNavBarButtonViewModel : ViewModel
	{
		[SerializeField]
		private Toggle _toggle;
		
		public bool UseIcon { get; private set; }
		public string IconId { get; private set; }
		public string StorefrontName { get; private set; }

        private void Start()
        {
			_toggle.group = this.GetComponentInParent<ToggleGroup>();
        }

        public override void SetData(object data)
		{
			if (data is SymphonyStorefrontData storefrontData)
			{
				StorefrontName = storefrontData.QuickNavTitle;
				IconId = storefrontData.QuickNavIconId;
				UseIcon = false;

				RaiseAllPropertiesChanged();
			}
		}
	}
}
