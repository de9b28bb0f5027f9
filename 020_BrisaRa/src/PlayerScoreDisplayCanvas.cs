/*
 * Plays a floating score popup on a UI canvas: a TextMeshPro label and an icon rise from the
 * body's position and then fade out. Awake subscribes to the broadcast SetPlayerScoreTagUIVisible
 * event and OnDestroy unsubscribes, so each event replays the popup. OnEnable hides both elements
 * and records the body's anchored position as the start point. DoAnimation stores the text and
 * sprite and runs a two-stage DOTween chain. The first stage snaps things visible and moves the
 * body, and its completion starts the fade stage, whose end clears IsAnimating. The
 * PlayerInfoDisplay overrides are empty, so name, alpha, tag and platform calls from the base
 * class have no effect here.
 */
using Rennelor.Tools.Utils;
using static SROptions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static DG.Tweening.DOTween;
using static DG.Tweening.DOTweenModuleUI;
using static DG.Tweening.Ease;
using static DG.Tweening.ShortcutExtensions;
using static DG.Tweening.TweenExtensions;
using static DG.Tweening.TweenSettingsExtensions;

using Events;
using System;

public class PlayerScoreDisplayCanvas : PlayerInfoDisplay {
    [Header("Object References")]
    [SerializeField]
    private TextMeshProUGUI _text;
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private RectTransform _body;

    private bool _isAnimating = false;
    public bool IsAnimating { get { return _isAnimating; } }

    /// <summary>
    /// Absolute local position the body moves to, not an offset from _bodyOrigin.
    /// </summary>
    private readonly Vector3 TransitionPos = new Vector3(0f, 75f, 0f);
    private Vector3 _bodyOrigin;
    private EventSystem.Handle? _onSetPlayerScoreTagUIVisible;

    public void Awake()
    {
        // Registers only when no handle is stored, so a second Awake cannot add a duplicate
        // subscription.
        if(_onSetPlayerScoreTagUIVisible == null)
        {
            _onSetPlayerScoreTagUIVisible = Broadcaster.Instance.Register<SetPlayerScoreTagUIVisible>(OnSetPlayerScoreTagUIVisible);
        }
    }

    void OnDestroy()
    {
        if (_onSetPlayerScoreTagUIVisible != null)
        {
            // The handle is cleared after deregistering, so a second OnDestroy call does nothing.
            Broadcaster.Instance.Deregister<SetPlayerScoreTagUIVisible>(OnSetPlayerScoreTagUIVisible);
            _onSetPlayerScoreTagUIVisible = null;
        }
    }

    /// <summary>
    /// The event's contents are not read; the popup always shows the text "10" with whatever sprite
    /// the icon currently holds.
    /// </summary>
    protected void OnSetPlayerScoreTagUIVisible(SetPlayerScoreTagUIVisible evt)
    {
        _text.SetAlpha(1);
        _iconImage.SetAlpha(1);
        DoAnimation("10", _iconImage.sprite);
    }

    public void OnEnable() {
        _text.SetAlpha(0);
        _iconImage.SetAlpha(0);

        // Captured on every enable, so the first move of each animation returns the body to where
        // it sat when last enabled.
        _bodyOrigin = new Vector3(_body.anchoredPosition3D.x, _body.anchoredPosition3D.y, _body.anchoredPosition3D.z);
    }

    public void DoAnimation(string text, Sprite sprite) {
        _text.text = text;
        _iconImage.sprite = sprite;
        // Stays true until the text fade in the second stage completes and AnimEnd runs.
        _isAnimating = true;

        AnimPart1();
    }

    private void AnimPart1() {
        // Every sequence here is tagged with SetId(this), so this kill stops any running first or
        // second stage before a restart. Killed sequences do not fire OnComplete, but _isAnimating
        // was just set true anyway.
        DOTween.Kill(this);
        // The zero-length tweens apply instantly one after another, then the 0.5 s rise runs. The
        // ease is set on the sequence, so it shapes the whole timeline, and completion chains into
        // AnimPart2.
        Sequence moveSequence = DOTween.Sequence()
            .SetId(this)
            .PrependInterval(0f)
            .Append(_iconImage.DOFade(1.0f, 0.0f))           // Show Icon
            .Append(_text.DOFade(1.0f, 0.0f))                // Show Score Text
            .Append(_body.DOLocalMove(_bodyOrigin, 0f))       // Move to Origin
            .Append(_body.DOLocalMove(TransitionPos, 0.5f))  // Move to End
            .SetEase(Ease.OutCubic)
            .OnComplete(AnimPart2);

        moveSequence.Play();
    }

    private void AnimPart2()
    {
        // The icon and text fade in two parallel 0.25 s sequences. Only the text sequence reports
        // completion, so IsAnimating clears when the text fade ends.
        Sequence moveSequence = DOTween.Sequence()
            .SetId(this)
            .Append(_iconImage.DOFade(0.0f, 0.25f))          // Hide Icon
            .SetEase(Ease.OutCubic);

        moveSequence.Play();

        Sequence textAnimSequence = DOTween.Sequence()
            .SetId(this)
            .Append(_text.DOFade(0.0f, 0.25f))  // Hide Score Text
            .SetEase(Ease.OutCubic)
            .OnComplete(() => AnimEnd());

        textAnimSequence.Play();
    }

    private void AnimEnd()
    {
        _isAnimating = false; 
    }

    /// <summary>
    /// Intentionally empty overrides: this popup ignores the base class's tag and visibility API.
    /// </summary>
    public override void SetText(string text) {
    }
    protected override void SetTextAlpha(float alpha) {
    }

    protected override void SetArrowAlpha(float alpha) {
    }

    protected override void SetPlatformIconAlpha(float alpha) {
    }

    public override void SetPartyMemberTag(bool isLocalPlayer) {
    }
    public override void SetSquadMemberTag(bool isLocalPlayer) {
    }

    public override void SetPlatformIcon(string platformId) {
    }

    public override void UpdateInfo(bool showNamePressed, float alpha) {
    }
}
