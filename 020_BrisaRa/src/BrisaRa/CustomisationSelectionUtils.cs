/*
 * Re-announces a stored set of customisation choices as one selection event per slot on the shared
 * Broadcaster, so listeners that react to single picks can be brought up to date from one saved
 * set.
 */
using Events;
using FG.Common;

namespace BrisaRa
{
    public static class CustomisationSelectionUtils
    {
        public static void BroadcastCustomisationSelections(CustomisationSelections customisationSelections)
        {
            // A null selection set sends nothing, so listeners keep whatever state they already
            // had.
            if (customisationSelections == null)
            {
                return;
            }
            Broadcaster.Instance.Broadcast(new OnColourOptionSelected(customisationSelections.ColourOption));
            Broadcaster.Instance.Broadcast(new OnPatternOptionSelected(customisationSelections.PatternOption));
            // Top, bottom and full costumes all use the same event type, so listeners get three
            // costume events in this fixed order and must tell them apart by the option carried.
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customisationSelections.CostumeTopOption));
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customisationSelections.CostumeBottomOption));
            Broadcaster.Instance.Broadcast(new OnCostumeOptionSelected(customisationSelections.CostumeFullOption));
            Broadcaster.Instance.Broadcast(new OnFaceplateOptionSelected(customisationSelections.FaceplateOption));
            Broadcaster.Instance.Broadcast(new OnNicknameOptionSelected(customisationSelections.NicknameOption));
            Broadcaster.Instance.Broadcast(new OnNameplateOptionSelected(customisationSelections.NameplateOption));
        }
    }
}
