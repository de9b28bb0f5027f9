/*
 * Targets a special button can link to, from None (0) through Url (5).
 */
namespace FG.Common.CMS
{
    public enum SpecialButtonLinkType
    {
        None,
        Shop,
        Customization,
        Seasons,
        Settings,
        Url
    }
}
