/*
 * Plays a loading-screen title card as a chain of DOTween sequences. OnEnable collapses the title,
 * border, body and collectable panel to zero width. Play slides the title to its stored x and
 * widens it, then its border; its completion scales in the body, whose completion shows the text
 * and holds it for _uiDisplayTime seconds before TweenBodyEnd collapses everything and moves the
 * title offscreen. The collectable panel joins each stage only when
 * CollectableManager.CollectablesEnabledInRound is true, and the CollectablesInitEvent registered
 * in Awake shows or hides that panel. Play relies on StartPos having stored the title origin
 * first.
 */
using UnityEngine;
using DG.Tweening;
using Events;
using LiveOps.Collections;

using GDbg = MIVAREX.Utility.GDbg;

namespace FG.Common
{
    public class TweenLoadingScreenLevelTitle : MonoBehaviour
    {
        [SerializeField] private RectTransform _Title = null;
        [SerializeField] private RectTransform _TitleBorder = null;

        [SerializeField] private RectTransform _Body = null;
        [SerializeField] private GameObject _BodyText = null;

        [SerializeField] private RectTransform _CollectablePanelBody = null;
        [SerializeField] private GameObject _CollectablePanelBodyText = null;

        /// <summary>
        /// Applied as a local position by DOLocalMove in TweenBodyEnd, so the next Play slides the
        /// title in from here.
        /// </summary>
        private readonly Vector3          OffscreenUIPos = new Vector3(-2500,0,0);
        private          Vector3          _TitleOrigin;
        private const    float            _initialDelay = 1.0f;
        
        /// <summary>
        /// Seconds the body text stays visible before the outro starts.
        /// </summary>
        private float _uiDisplayTime = 7f;

        /// <summary>
        /// Kept so OnDestroy can deregister the same handle that Awake registered.
        /// </summary>
        private Events.EventSystem.Handle? _collectablesInitEvent;

        private bool _titleOriginStored;

        private void Awake()
        {
            _collectablesInitEvent = Broadcaster.Instance.Register<CollectablesInitEvent>(OnCollectablesInitEvent);
        }

        public void OnEnable()
        {
            StartPos();
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_collectablesInitEvent);
        }

        private void OnCollectablesInitEvent(CollectablesInitEvent evt)
        {
            if (_CollectablePanelBody == null)
            {
                GDbg.DebugLogError("TweenLoadingScreenLevelTitle.OnCollectablesInitEvent - _CollectablePanelBody is null");
                return;
            }
            
            if (CollectableManager.CollectablesEnabledInRound)
            {
                _CollectablePanelBody.gameObject.SetActive(true);
            }
            else
            {
                _CollectablePanelBody.gameObject.SetActive(false);
            }
        }

        private void StartPos()
        {
            // Read on the first enable only, so a title still offscreen from an earlier run does
            // not replace the origin.
            if (!_titleOriginStored)
            {
                _TitleOrigin = new Vector3(_Title.anchoredPosition3D.x, _Title.anchoredPosition3D.y, _Title.anchoredPosition3D.z);
                _titleOriginStored = true;
            }
            
            // Zero x scale keeps each element's height, so the later scale-to-one tweens make it
            // grow sideways.
            _Title.transform.localScale       = new Vector3(0, 1, 1);
            _TitleBorder.transform.localScale = new Vector3(0, 1, 1);
            _Body.transform.localScale        = new Vector3(0, 1, 1);
            
            if(_CollectablePanelBody != null)
                _CollectablePanelBody.transform.localScale = new Vector3(0, 1, 1);
            else
                GDbg.DebugLogError("FG.Common.TweenLoadingScreenLevelTitle.StartPos - _CollectablePanelBody is null");
        }
        
        public void Play()
        {
            // Steps run back to back: 1s delay, 0.7s slide, 0.6s title widen and 0.3s border
            // overshoot, so the body starts about 2.6s after Play.
            Sequence move = DOTween.Sequence()
                .PrependInterval(_initialDelay)
                .Append(_Title.DOAnchorPosX(_TitleOrigin.x, 0.7f, false))
                .Append(_Title.transform.DOScale(new Vector3(1, 1, 1), 0.6f))
                .Append(_TitleBorder.transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack))
                .OnComplete(TweenBody);

            move.Play();
        }

        private void TweenBody()
        {
            // Completion of this body scale-in is what triggers Text and the display timer.
            Sequence move = DOTween.Sequence()
                .Append(_Body.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack))
                .OnComplete(Text);
            
            // With collectables enabled, the collectable panel is scaled in with the same 0.5s
            // OutBack timing as the body.
            if (CollectableManager.CollectablesEnabledInRound)
            {
                move = DOTween.Sequence()
                    .Append(_CollectablePanelBody.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
            }
            
            move.Play();
        }

        private void Text()
        {
            _BodyText.gameObject.SetActive(true);

            if (CollectableManager.CollectablesEnabledInRound)
            {
                _CollectablePanelBodyText.gameObject.SetActive(true);
            }
            
            
            // An empty sequence with only an interval acts as a timer that calls TweenBodyEnd
            // after _uiDisplayTime.
            Sequence move = DOTween.Sequence()
                .PrependInterval(_uiDisplayTime)
                .OnComplete(TweenBodyEnd);

            move.Play();
        }

        private void TweenBodyEnd()
        {
            _BodyText.gameObject.SetActive(false);

            // SetEase on the sequence eases the whole timeline. Total outro: 0.15s + 1s body +
            // 0.6s border + 1s title move = 2.75s.
            Sequence move = DOTween.Sequence()
                .PrependInterval(0.15f)
                .Append(_Body.transform.DOScale(new Vector3(0, 1, 1), 1f))
                .SetEase(Ease.OutBack)
                .Append(_TitleBorder.transform.DOScale(new Vector3(0, 1, 1), 0.6f))
                .Append(_Title.DOLocalMove(OffscreenUIPos, 1.0f, false));

            if (CollectableManager.CollectablesEnabledInRound)
            {
                // The panel text is hidden before its panel collapses, matching how the body text
                // is handled above.
                _CollectablePanelBodyText.gameObject.SetActive(false);

                move = DOTween.Sequence()
                    .PrependInterval(0.15f)
                    .Append(_CollectablePanelBody.transform.DOScale(new Vector3(0, 1, 1), 1f))
                    .SetEase(Ease.OutBack);
            }
            
            move.Play();
        }
    }
}
