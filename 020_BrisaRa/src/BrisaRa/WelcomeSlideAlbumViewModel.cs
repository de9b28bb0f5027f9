using System;
using FG.Common.CMS;
using BrisaRa.UI.Core;

namespace BrisaRa
{
    /// <summary>
    /// Popup that pages through the welcome slides of the CMS album; it closes after the last
    /// slide, or on skip when it was opened as skippable.
    /// </summary>
    public class WelcomeSlideAlbumViewModel : ScreenViewModel
    {
        public class Data
        {
            public bool Skippable;
        }

        private CMSWelcomeSlideSchema[] _slides = Array.Empty<CMSWelcomeSlideSchema>();
        private int _slideIndex;

        public bool Skippable { get; private set; }

        public CMSWelcomeSlideSchema CurrentSlide => _slideIndex < _slides.Length ? _slides[_slideIndex] : null;

        /// <summary>
        /// True when the CMS holds an album with at least one slide.
        /// </summary>
        public static bool HasSlidesToShow()
        {
            return GetSlides().Length > 0;
        }

        /// <summary>
        /// The slides of the first album that has any.
        /// </summary>
        private static CMSWelcomeSlideSchema[] GetSlides()
        {
            WelcomeSlideAlbumData albums = CMSLoader.Instance?.CMSData?.WelcomeSlideAlbum;
            if (albums != null)
            {
                foreach (CMSWelcomeSlideAlbumSchema album in albums.Values)
                {
                    if (album?.Slides != null && album.Slides.Length > 0)
                    {
                        return album.Slides;
                    }
                }
            }
            return Array.Empty<CMSWelcomeSlideSchema>();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // Opened without data (the first-time showing) the slides cannot be skipped.
            Skippable = data is Data albumData && albumData.Skippable;
            _slides = GetSlides();
            _slideIndex = 0;
            RaiseAllPropertiesChanged();
        }

        public void OnNextPressed()
        {
            if (_slideIndex + 1 < _slides.Length)
            {
                _slideIndex++;
                RaisePropertyChanged(nameof(CurrentSlide));
            }
            else
            {
                HideScreen();
            }
        }

        public void OnSkipPressed()
        {
            if (Skippable)
            {
                HideScreen();
            }
        }
    }
}
