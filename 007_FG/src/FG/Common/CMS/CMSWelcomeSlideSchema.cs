/*
 * One welcome slide: localised title and message references, an image name, and layout elements.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CMSWelcomeSlideSchema : CMSDataCollection
    {
        [CMSField("title")]
        [CMSReference]
        public LocalisedString Title { get; private set; }

        [CMSField("message")]
        [CMSReference]
        public LocalisedString Message { get; private set; }

        [CMSField("image")]
        [CMSDefault("")]
        public string Image { get; private set; }

        [CMSField("layout_elements")]
        [CMSDefault()]
        public LayoutElement[] LayoutElements { get; private set; }

        /// <summary>
        /// Builds the asset path from Image; for example, Image "intro" gives
        /// "WelcomeSlides/intro.png". Image must therefore hold the bare name, without a folder or
        /// an extension.
        /// </summary>
        public string ImageAddressablePath => $"WelcomeSlides/{Image}.png";
    }
}
