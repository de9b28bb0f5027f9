/*
 * Maps string keys to CMSWelcomeSlideAlbumSchema entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class WelcomeSlideAlbumData : Dictionary<string, CMSWelcomeSlideAlbumSchema>
    {
    }
}
