/*
 * CMS group "welcome_slides" whose only field is the array of slides, with no default declared.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("welcome_slides", false)]
    public class CMSWelcomeSlideAlbumSchema : CMSDataGroup
    {
        [CMSField("slides")]
        public CMSWelcomeSlideSchema[] Slides { get; private set; }

    }
}
