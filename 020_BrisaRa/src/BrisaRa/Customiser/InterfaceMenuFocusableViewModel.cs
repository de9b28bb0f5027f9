/*
 * Supplies the navigation prompts for this customiser sub-screen and raises them together in one
 * NavPromptChanged event.
 */
using System;
using System.Collections.Generic;


namespace BrisaRa.Customiser
{
    public class InterfaceMenuFocusableViewModel : CustomiserSubScreenViewModel
    {
        protected override void UpdateNavPrompts(bool isFavourite, bool isNoneOption = false)
        {
            // Select and Confirm carry no action of their own.
            Dictionary<NavPrompt, Action> navPrompts = new Dictionary<NavPrompt, Action>()
            {
                { NavPrompt.Select, null},
                { NavPrompt.Confirm, null}
            };

            // The favourite prompt appears only when favourites are enabled and the item is not
            // the none option. isFavourite true shows Favourite and false shows Unfavourite; both
            // call the same toggle.
            if (PlayerTargetSettings.CosmeticFavouritesEnabled && !isNoneOption)
            {
                navPrompts.Add((isFavourite) ? NavPrompt.Favourite : NavPrompt.Unfavourite, new Action(RaiseCustomiserFavouriteToggleEvent));
            }

            navPrompts.Add(NavPrompt.SupportReturns, new Action(() => Support.SupportUtils.OpenSupportReturn("customiser")));
            navPrompts.Add(NavPrompt.Back, new Action(_customiserScreenViewModel.ExitSubMenu));
            navPrompts.Add(NavPrompt.TouchBack, new Action(_customiserScreenViewModel.ExitSubMenu));

            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navPrompts));
        }
    }
}
