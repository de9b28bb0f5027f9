/*
 * Declares the customisable_image group, which pairs an optional referenced image with an optional
 * referenced colour; bundle schemas use it for pattern and gradient backgrounds.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("customisable_image", true)]
    public class CMSStoreSymphonyCustomisableImageSchema : CMSDataGroup
    {
        [CMSField("custom_image")]
        [CMSReference]
        [CMSDefault(null)]
        public DlcImagesSchema CustomImage { get; private set; }

        [CMSField("custom_colour")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour CustomColour { get; private set; }
    }
}
