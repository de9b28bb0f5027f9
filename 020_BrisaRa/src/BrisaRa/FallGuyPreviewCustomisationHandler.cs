/*
 * Applies a previewed cosmetic to a Fall Guy model and restores the player's saved customisation
 * on cancel. Two flags record what a preview changed, so a cancel reverses only that. The costume
 * is shown again only if it was hidden, and the profile selections are reapplied only if a preview
 * actually ran.
 */
using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    public class FallGuyPreviewCustomisationHandler : BasePreviewHandler
    {
        [SerializeField] FallguyCustomisationHandler _customisationHandler = null;
        [SerializeField, DefaultToFirstInstance] PlayerProfile _playerProfile = null;

        bool _costumesDisabled = false;
        bool _previewing = false;

        /// <summary>
        /// Unity editor Reset hook that picks up the customisation handler on the same GameObject.
        /// </summary>
        private void Reset()
        {
            _customisationHandler = GetComponent<FallguyCustomisationHandler>();

        }

        protected override void OnPreviewItemInternal(PreviewItemEvent evt)
        {
            if (evt.Item == null)
            {
                return;
            }

            // Skin pattern, colour and faceplate previews hide the costume so the body underneath
            // is visible, unless the event forces the costume to show.
            if (!evt.ForceShowCostume && 
                (evt.Item is SkinPatternOption || evt.Item is ColourOption || evt.Item is FaceplateOption))
            {
                _customisationHandler.SetHideCostumeForPreview(true);
                _costumesDisabled = true;
            }

            _customisationHandler.UpdateCustomisation(evt.Item, false);

            _previewing = true;
        }           

        protected override void OnCancelPreviewItemInternal(CancelPreviewItemEvent evt)
        {
            // Returning here leaves both flags set, so a later cancel can still restore the model.
            if (CustomisationManager.Instance == null || _playerProfile.CustomisationSelections == null)
            {
                return;
            }

            if (_costumesDisabled)
            {
                _customisationHandler.SetHideCostumeForPreview(false);
                _costumesDisabled = false;
            }

            if (_previewing)
            {
                CustomisationManager.Instance.ApplyCustomisationsToFallGuy(_customisationHandler.gameObject, _playerProfile.CustomisationSelections);
                _previewing = false;

            }

        }
    }
}
