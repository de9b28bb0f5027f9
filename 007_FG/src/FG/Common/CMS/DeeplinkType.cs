/*
 * Two deeplink kinds: Local (0) and Url (1).
 */
namespace FG.Common.CMS
{
    public enum DeeplinkType
    {
        Local,
        Url
    }
}
