/*
 * Builds nav prompts for the theatrics sub-screen: Select and Confirm carry no action, and a
 * favourite toggle appears when favourites are enabled and the option isn't a none option. Back
 * and TouchBack exit the sub-menu.
 */
using UnityEngine;
using Events;
using BrisaRa.CatapultServices;
using System.Collections.Generic;
using FG.Common;

namespace BrisaRa.Customiser
{
    public class TheatricsMenuFocusableViewModel : CustomiserSubScreenViewModel
    {
        [SerializeField] TheatricsMenuViewModel _theatricsMenuViewModel;

        protected override void UpdateNavPrompts(bool isFavourite, bool isNoneOption = false)
        {
            // Null actions mean this class attaches no handler to Select or Confirm.
            var navActions = new Dictionary<NavPrompt, global::System.Action>
            {
                { NavPrompt.Select, null },
                { NavPrompt.Confirm, null },
            };

            // The prompt key is Favourite when isFavourite is true and Unfavourite otherwise; both
            // raise the same toggle event.
            if (PlayerTargetSettings.CosmeticFavouritesEnabled && !isNoneOption)
                navActions.Add(isFavourite ? NavPrompt.Favourite : NavPrompt.Unfavourite, RaiseCustomiserFavouriteToggleEvent);

            navActions.Add(NavPrompt.SupportReturns, () =>
                BrisaRa.Support.SupportUtils.OpenSupportReturn("customiser"));
            navActions.Add(NavPrompt.Back, () => _customiserScreenViewModel.ExitSubMenu());
            navActions.Add(NavPrompt.TouchBack, () => _customiserScreenViewModel.ExitSubMenu());

            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navActions));
        }
    }

}
