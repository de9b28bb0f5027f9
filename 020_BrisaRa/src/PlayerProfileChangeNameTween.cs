/*
 * Plays a short highlight on a name label. The text jumps to a larger scale and the glow colour,
 * then a DOTween sequence eases both back to the values captured in Awake over the glow duration,
 * so Awake must run before PlayTween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileChangeNameTween : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _nameText;

    [SerializeField]
    private Color _glowColor = Color.yellow;

    [SerializeField]
    private float _glowDuration = 0.25f;

    [SerializeField]
    private float _textMaxScale = 1.25f;

    #region Uninitialized Fields

    private Tween _playingSequence;

    private Color _startColor;

    private Vector3 _startScale;

    #endregion

    private void Awake()
    {
        _startColor = _nameText.color;
        _startScale = _nameText.transform.localScale;
    }

    public void PlayTween()
    {
        // Completing a running sequence snaps it to its end, so an older tween does not keep
        // animating the same label against the new one.
        _playingSequence?.Complete();

        _nameText.transform.localScale = Vector3.one * _textMaxScale;
        _nameText.color = _glowColor;
        var sequence = DOTween.Sequence();

        sequence.Append(_nameText.DOColor(_startColor, _glowDuration));

        // Join runs the scale tween alongside the colour tween, and OutBack briefly overshoots the
        // resting scale before it settles.
        sequence.Join(_nameText.transform.DOScale(_startScale, _glowDuration).SetEase(Ease.OutBack));

        _playingSequence = sequence;
    }
}
