
/*
 * Customiser sub-screen for the outfit menu, adding nothing to its base.
 */
namespace BrisaRa.Customiser
{
    public class OutfitMenuFocusableViewModel : CustomiserSubScreenViewModel
    {
    }
}
