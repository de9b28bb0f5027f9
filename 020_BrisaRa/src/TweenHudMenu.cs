/*
 * Plays an intro for a HUD menu. Two top rects are squashed to half width and shifted, then each
 * slides and springs back to full scale in its own sequence. When either sequence finishes, two
 * hidden rects pop up in a chain. Nothing here starts it on its own; a caller runs OnAwake or
 * TweenHud.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TweenHudMenu : MonoBehaviour
{
    /// <summary>
    /// Field initializers read the screen size once, when the component is constructed, not when
    /// the animation runs.
    /// </summary>
    private float width = Screen.width / 3f;
    private float height = -Screen.height / 15f;

    [SerializeField]
    private Vector3 minimumAmount = new Vector3(0.0f, 0.0f, 0.0f);
    [SerializeField]
    private RectTransform _rect0 = null;
    [SerializeField]
    private RectTransform _rect1 = null;
    [SerializeField]
    private RectTransform _rect2 = null;
    [SerializeField]
    private RectTransform _rect3 = null;
    [SerializeField]
    private RectTransform _rect4 = null;

    public void OnAwake()
    {
        TweenHud();
    }

    public void TweenHud()
    {
        _rect0.transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
        // Anchored position is built from the world position: x times width, y shifted by the
        // negative height. For example, on 1920x1080 width is 640 and height is -72, so world x 2
        // gives anchored x 1280.
        _rect0.anchoredPosition3D = new Vector3(_rect0.position.x * width, _rect0.position.y + height, _rect0.position.z);        

        _rect3.transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
        _rect3.anchoredPosition3D = new Vector3(_rect3.position.x * width, _rect3.position.y + height, _rect3.position.z);

        // Hidden at minimumAmount (zero by default) until ScaleUp1 and ScaleUp2 grow them to 1.
        _rect1.transform.localScale = minimumAmount;
        _rect2.transform.localScale = minimumAmount;

        TopMenuAnim();
    }

    private void ScaleUp1()
    {
        // This global DOTween default affects tweens created afterwards, so these scales run in
        // unscaled time.
        DOTween.defaultTimeScaleIndependent = true;
        _rect1.transform.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack).OnComplete(ScaleUp2);
        _rect4.transform.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack);
    }
    private void ScaleUp2()
    {
        DOTween.defaultTimeScaleIndependent = true;
        _rect2.transform.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack);
    }

    private void TopMenuAnim()
    {
        var seq = DOTween.Sequence();
        // SetEase is chained on Append's return value, so it applies to the whole sequence, not
        // only the move.
        seq.Append(_rect0.DOAnchorPos3D(new Vector3(_rect0.position.x * (width / 10), _rect0.position.y + height, _rect0.position.z), .1f)).SetEase(Ease.InExpo);
        // Both sequences finish with ScaleUp1, so the pop-up chain is started once per sequence.
        seq.Append(_rect0.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.8f).SetEase(Ease.InOutElastic).OnComplete(ScaleUp1));
        // includeDelay true and -1 keep the sequence's own delay unchanged.
        seq.Restart(true, -1);

        var seq2 = DOTween.Sequence();
        seq2.Append(_rect3.DOAnchorPos3D(new Vector3(_rect3.position.x * (width / 10), _rect3.position.y  + height, _rect3.position.z), .1f)).SetEase(Ease.InExpo);
        seq2.Append(_rect3.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.8f).SetEase(Ease.InOutElastic).OnComplete(ScaleUp1));
        seq2.Restart(true, -1);
    }
}
