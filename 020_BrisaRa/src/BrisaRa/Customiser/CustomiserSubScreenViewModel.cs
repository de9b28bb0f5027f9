/*
 * Sets the nav prompts shared by the customiser submenus: favourite toggle, randomise, support
 * returns and back. It listens for highlight events only while enabled. When an event arrives
 * before this view is on top, such as during a focus animation, its favourite and none-option
 * flags are stored and used for the prompts when focus is gained. Prompt actions broadcast
 * randomise and favourite-toggle events, open support returns, or call the parent's ExitSubMenu.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.UI;
using BrisaRa.Support;
using UnityEngine;

namespace BrisaRa.Customiser
{
    public class CustomiserSubScreenViewModel : FocusableViewModel
    {
        [SerializeField] protected CustomiserScreenViewModel _customiserScreenViewModel;

        private Events.EventSystem.Handle _favouriteNavOptionsEventHandle;
        /// <summary>
        /// Reset on every enable to "not favourite" and "none option", so the first prompts after
        /// opening leave out the favourite toggle until a highlight event says otherwise.
        /// </summary>
        private bool initialIsFavourite = false;
        private bool initialIsNoneOption = false;

        private void OnEnable()
        {
            _favouriteNavOptionsEventHandle = Events.Broadcaster.Instance.Register<CustomiserFavouriteNavOptionsEvent>(UpdateNavOptionsOnHighlight);
            initialIsFavourite = false;
            initialIsNoneOption = true;
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            UpdateNavPrompts(initialIsFavourite, initialIsNoneOption);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        private void OnDisable()
        {
            Events.Broadcaster.Instance.Deregister(_favouriteNavOptionsEventHandle);
        }

        /// <summary>
        /// On top, the prompts are rebuilt at once. Otherwise the flags are kept for OnGainFocus.
        /// </summary>
        private void UpdateNavOptionsOnHighlight(CustomiserFavouriteNavOptionsEvent customiserUpdateNavOptionsEvent)
        {
            if(IsViewOnTop)
                UpdateNavPrompts(customiserUpdateNavOptionsEvent.IsFavourite, customiserUpdateNavOptionsEvent.IsNoneOption);
            else// This happens when screen root still animating during focus.
            {
                initialIsFavourite = customiserUpdateNavOptionsEvent.IsFavourite;
                initialIsNoneOption = customiserUpdateNavOptionsEvent.IsNoneOption;
            }
        }

        /// <summary>
        /// Virtual so a submenu can supply its own prompt set. The favourite prompt is added only
        /// when the feature flag is on and the item is not a none option. isFavourite picks the
        /// Favourite or the Unfavourite prompt, and both raise the same toggle event. Back and
        /// TouchBack both run the parent's ExitSubMenu, which may show the keep-changes popup.
        /// </summary>
        protected virtual void UpdateNavPrompts(bool isFavourite, bool isNoneOption = false)
        {
            var navOptions = new Dictionary<NavPrompt, System.Action>
            {
                {NavPrompt.Select, null},
                {NavPrompt.Confirm, null},
            }; 

            if (PlayerTargetSettings.CosmeticFavouritesEnabled && !isNoneOption)
            {
                navOptions.Add(isFavourite ? NavPrompt.Favourite : NavPrompt.Unfavourite,
                    RaiseCustomiserFavouriteToggleEvent);
            }

            navOptions.Add(NavPrompt.Random, RaiseCustomiserRandomiseEvent);
            navOptions.Add(NavPrompt.SupportReturns, OpenSupportReturn);
            navOptions.Add(NavPrompt.Back, _customiserScreenViewModel.ExitSubMenu);
            navOptions.Add(NavPrompt.TouchBack, _customiserScreenViewModel.ExitSubMenu);

            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navOptions));
        }

        /// <summary>
        /// The "customiser" argument is the context passed to the support-returns page.
        /// </summary>
        protected void OpenSupportReturn()
        {
            SupportUtils.OpenSupportReturn("customiser");
        }

        protected void RaiseCustomiserRandomiseEvent()
        {
            Events.Broadcaster.Instance.Broadcast(new CustomiserRandomiseEvent());
        }

        protected void RaiseCustomiserFavouriteToggleEvent()
        {
            Events.Broadcaster.Instance.Broadcast(new CustomiserFavouriteToggleEvent());
        }
        
    }
}
