/*
 * Names four customiser screens, with SelectButtons as the default zero value.
 */
namespace BrisaRa.Customiser
{
    public enum CustomiserScreens
    {
        SelectButtons,
        Outfits,
        Theatrics,
        Interface
    }
}
