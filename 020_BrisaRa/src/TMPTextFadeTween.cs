/*
 * Swaps a TextMeshPro label's text using a DOTween sequence that fades out, waits briefly, sets
 * the new text and fades back in.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPTextFadeTween : MonoBehaviour
{
#region Exposed

    [Header("References")]
    [SerializeField]
    private TextMeshProUGUI _text;


    public float _fadeDuration = 0.5f;

#endregion

#region Privates

    
    private Tween _tween;

#endregion

#region Methods

    void Awake()
    {
        Assert.IsNotNull(_text);
    }

    void Reset()
    {
        _text = GetComponent<TextMeshProUGUI>();
    }

    public void SetText(string text)
    {
        // Killing the running sequence first means a quick second call drops the earlier text
        // change if that callback has not fired yet.
        _tween?.Kill();
        _tween = DOTextTween(text);
    }

#endregion

#region TWEENING

    private Tween DOTextTween(string text)
    {
        Sequence sequence = DOTween.Sequence();
        
        sequence.Append(_text.DOFade(0, _fadeDuration).SetEase(Ease.OutCubic));
        sequence.AppendInterval(0.05f);
        sequence.AppendCallback(() => _text.text = text);
        sequence.Append(_text.DOFade(1, _fadeDuration).SetEase(Ease.InCubic));
        
        return sequence;
    }
#endregion
}
