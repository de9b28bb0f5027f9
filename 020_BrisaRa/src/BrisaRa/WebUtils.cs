using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Opens the web pages the menus link to (support, terms, social, parental controls) in the
    /// platform's browser.
    /// </summary>
    public static class WebUtils
    {
        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
    }
}
