/*
 * Extension methods that parse a DeeplinkSchema's Url into a Uri, then classify it or split it.
 * IsLocal accepts Local links with the fg scheme, IsUrl accepts Url links with the https scheme,
 * and StrippedSegments returns the path parts without separators. All three go through AsUri, so a
 * null Url gives null or false, while a malformed or relative Url makes the Uri constructor throw
 * UriFormatException.
 */
using System;
using System.Collections.Generic;

namespace FG.Common.Deeplink
{
    public static class DeeplinkExtensions 
    {
        static Uri AsUri(this FG.Common.CMS.DeeplinkSchema dl)
        {
            switch (dl.Url)
            {
                case null:
                    return null;
                default:
                    return new Uri(dl.Url);
            }
        }

        public static string[] StrippedSegments(this FG.Common.CMS.DeeplinkSchema dl)
        {
            Uri uri = AsUri(dl);
            if (uri == null)
                return null;

            var segments = uri.Segments;
            if (segments == null)
                return null;

            var strippedStrings = new List<string>();

            foreach (string segment in segments)
            {
                // Trim only touches the ends, so item/ becomes item and the root / becomes empty
                // and is dropped; dots inside a segment stay.
                string strippedSegment = segment.Trim(new[] { '/', '*', '.' });
                if (!strippedSegment.IsNullOrEmpty())
                {
                    strippedStrings.Add(strippedSegment);
                }
            }

            return strippedStrings.ToArray();
        }

        public static bool IsLocal(this FG.Common.CMS.DeeplinkSchema dl)
        {
            Uri uri = AsUri(dl);
            
            if (uri == null || (dl.Link != CMS.DeeplinkType.Local))
                return false;
            
            return string.Compare(uri.Scheme, "fg",
                StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool IsUrl(this FG.Common.CMS.DeeplinkSchema dl)
        {
            Uri uri = AsUri(dl);
            
            if (uri == null || (CMS.DeeplinkType.Url != dl.Link) )
                return false;
            
            return string.Compare(uri.Scheme, "https",
                StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
