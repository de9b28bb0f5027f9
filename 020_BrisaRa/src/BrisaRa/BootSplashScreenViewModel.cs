namespace BrisaRa
{
    using System.Collections;
    using BrisaRa.UI.Core;
    using UnityEngine;

    /// <summary>
    /// The slide show of logos shown once on boot before the title screen. Begin shows each slide
    /// in turn for its time and then hides the screen, which hands on to the screen's closed action.
    /// </summary>
    public class BootSplashScreenViewModel : ScreenViewModel
    {
        [SerializeField] private GameObject[] _slides = new GameObject[0];
        [SerializeField] private float _slideDuration = 2.0f;

        public void Begin()
        {
            StartCoroutine(ShowSlides());
        }

        private IEnumerator ShowSlides()
        {
            foreach (GameObject slide in _slides)
            {
                if (slide == null)
                {
                    continue;
                }

                slide.SetActive(true);
                yield return new WaitForSeconds(_slideDuration);
                slide.SetActive(false);
            }

            HideScreen();
        }
    }
}
