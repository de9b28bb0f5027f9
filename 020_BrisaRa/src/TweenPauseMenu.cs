/*
 * Pops a menu in two stages: on enable the first rect is set to initialScale and the rest to
 * buttonScale, then the first scales to 1 over 0.4 s with OutBack and, once done, the others scale
 * to 1 together over 0.12 s.
 */
using DG.Tweening;
using UnityEngine;

public class TweenPauseMenu : MonoBehaviour
{
    [SerializeField] private Vector3 initialScale = new Vector3(0, 0, 0);
    [SerializeField] private Vector3 buttonScale = new Vector3(0.6f, 0.9f, 1);
    [SerializeField] private RectTransform[] _rects = null;
    [SerializeField] private bool autoPlayOnEnable = true;

    public void StartScale()
    {
        if (_rects.Length > 0)
        {
            _rects[0].localScale = initialScale;
        }

        for (int i = 1; i < _rects.Length; i++)
        {
            _rects[i].localScale = buttonScale;
        }
    }

    private void OnEnable()
    {
        if (autoPlayOnEnable)
        {
            StartScale();
            ScaleUp1();
        }
    }

    private void ScaleUp1()
    {
        // A global DOTween default that only affects tweens created afterwards, so it is set
        // before DOScale to let the pop run while Time.timeScale is zero.
        DOTween.defaultTimeScaleIndependent = true;

        if (_rects.Length > 0)
        {
            _rects[0].DOScale(1, 0.4f).SetEase(Ease.OutBack).OnComplete(ScaleUp2);
        }
    }

    private void ScaleUp2()
    {
        DOTween.defaultTimeScaleIndependent = true;

        for (int i = 1; i < _rects.Length; i++)
        {
            _rects[i].DOScale(1, 0.12f).SetEase(Ease.OutBack);
        }
    }
}
