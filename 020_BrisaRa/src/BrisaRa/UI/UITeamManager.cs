using DG.Tweening;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// One team's panel of the scoring HUD: hidden (scaled to zero) when initialised and scaled
    /// back up to its authored size once the scores are set up.
    /// </summary>
    public class UITeamManager : MonoBehaviour
    {
        [SerializeField]
        private float _scaleUpDuration = 0.25f;

        private Vector3 _initialScale = Vector3.one;

        public void Initialise()
        {
            _initialScale = transform.localScale;
            transform.localScale = Vector3.zero;
        }

        public void ScaleUp()
        {
            transform.DOScale(_initialScale, _scaleUpDuration);
        }
    }
}
