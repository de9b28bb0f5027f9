/*
 * Fades a CanvasGroup in with a scale punch, or fades it out, using DOTween tweens started by
 * SetEnable. The group starts fully transparent from Awake.
 */
using DG.Tweening;
using FG.Common;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

public class RewardScreenLevelUpTween : MonoBehaviour
{
    [Header("Show tween")]
    [SerializeField] private float _showDuration = 0.25f;
    [SerializeField] private float _showPunch = 1.15f;
    
    [Header("Hide tween")]
    [SerializeField] private float _hideDuration = 0.15f;

    [Header("References")]
    [SerializeField] private CanvasGroup _canvasGroup;

    private void Awake()
    {
        _canvasGroup.alpha = 0f;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset; it picks the
    /// CanvasGroup on the same object.
    /// </summary>
    private void Reset()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetEnable(bool enable)
    {
        if (enable)
        {
            ShowTween();
        }
        else
        {
            HideTween();
        }
    }

    private void ShowTween()
    {
        _canvasGroup.DOFade(1f, _showDuration);
        // The punch vector is Vector3.one times _showPunch (1.15 on each axis by default) and runs
        // over the same duration as the fade.
        transform.DOPunchScale(Vector3.one * _showPunch, _showDuration);
    }

    private void HideTween()
    {
        // Hiding only fades; the scale is left untouched.
        _canvasGroup.DOFade(0f, _hideDuration);
    }
}
