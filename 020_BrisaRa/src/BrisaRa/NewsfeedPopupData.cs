/*
 * Carries the newsfeed popup's articles, close-button visibility and entry point string.
 */
using System.Collections.Generic;

namespace BrisaRa
{
    public class NewsfeedPopupData
    {
        public List<Newsfeed.Article> Articles { get; set; }
        public bool IsCloseButtonVisible { get; set; }
        public string EntryPoint { get; set; }
    }
}
