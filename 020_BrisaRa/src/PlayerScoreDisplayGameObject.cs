/*
 * World-space version of the score popup, driving a TextMesh through its MeshRenderer's material
 * and the icon through a SpriteRenderer. Awake subscribes to SetPlayerScoreTagUIVisible and
 * OnDestroy unsubscribes; each event replays the popup with "10" and the current icon sprite.
 * OnEnable records the body's local position and hides both elements with an instant sequence.
 * DoAnimation stores the text and sprite and runs a rise-then-fade chain like the canvas version.
 * These sequences carry no id and nothing kills them, so a second DoAnimation starts alongside any
 * sequence still running. The PlayerInfoDisplay overrides are all empty.
 */
using Events;
using DG.Tweening;
using static SROptions;
using TMPro;
using UnityEngine;

public class PlayerScoreDisplayGameObject : PlayerInfoDisplay {
    [Header("Object References")]
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private MeshRenderer _textMeshRenderer;
    [SerializeField]
    private SpriteRenderer _iconRenderer;
    [SerializeField]
    private Transform _body;

    private bool _isAnimating = false;
    public bool IsAnimating { get { return _isAnimating; } }

    /// <summary>
    /// Absolute local end position, including a Z of 5, reached by the 0.5 s move rather than added
    /// to the origin.
    /// </summary>
    private readonly Vector3 TransitionPos = new Vector3(0f, 0.25f, 5f);
    private Vector3 _bodyOrigin;
    private EventSystem.Handle? _onSetPlayerScoreTagUIVisible;

    public void Awake()
    {
        // Registers only when no handle is stored yet.
        if (_onSetPlayerScoreTagUIVisible == null)
        {
            _onSetPlayerScoreTagUIVisible = Broadcaster.Instance.Register<SetPlayerScoreTagUIVisible>(OnSetPlayerScoreTagUIVisible);
        }
    }

    void OnDestroy()
    {
        if (_onSetPlayerScoreTagUIVisible != null)
        {
            // Clearing the handle makes a repeated OnDestroy call a no-op.
            Broadcaster.Instance.Deregister<SetPlayerScoreTagUIVisible>(OnSetPlayerScoreTagUIVisible);
            _onSetPlayerScoreTagUIVisible = null;
        }
    }

    protected void OnSetPlayerScoreTagUIVisible(SetPlayerScoreTagUIVisible evt)
    {
        // Unlike the canvas version, alpha is not raised here; AnimPart1's zero-length fades make
        // the elements visible.
        DoAnimation("10", _iconRenderer.sprite);
    }

    public void OnEnable() {
        // Recorded on each enable as the point every animation snaps back to before rising.
        _bodyOrigin = new Vector3(_body.localPosition.x, _body.localPosition.y, _body.localPosition.z);

        // Zero-duration fades hide the icon and text immediately. The completion callback AnimEnd2
        // has an empty body.
        Sequence sequence = DOTween.Sequence()
            .PrependInterval(0f)
            .Append(_iconRenderer.DOFade(0.0f, 0.0f))
            .Append(_textMeshRenderer.material.DOFade(0.0f, 0.0f))
            .SetEase(Ease.OutCubic)
            .OnComplete(AnimEnd2);

        sequence.Play();
    }

    public void DoAnimation(string text, Sprite sprite) {
        _text.text = text;
        _iconRenderer.sprite = sprite;
        // Cleared by AnimEnd when the text fade of the second stage completes.
        _isAnimating = true;

        AnimPart1();
    }

    private void AnimPart1() {
        // Instant show and snap to origin, then a 0.5 s eased rise to TransitionPos. Completion
        // starts the fade stage.
        Sequence moveSequence = DOTween.Sequence()
            .PrependInterval(0f)
            .Append(_iconRenderer.DOFade(1.0f, 0.0f))           // Show Icon
            .Append(_textMeshRenderer.material.DOFade(1.0f, 0.0f))               // Show Score Text
            .Append(_body.DOLocalMove(_bodyOrigin, 0f))       // Move to Origin
            .Append(_body.DOLocalMove(TransitionPos, 0.5f))  // Move to End
            .SetEase(Ease.OutCubic)
            .OnComplete(AnimPart2);

        moveSequence.Play();
    }

    private void AnimPart2()
    {
        // Icon and text fade in parallel over 0.25 s; only the text sequence's completion clears
        // IsAnimating.
        Sequence moveSequence = DOTween.Sequence()
            .Append(_iconRenderer.DOFade(0.0f, 0.25f))          // Hide Icon
            .SetEase(Ease.OutCubic);

        moveSequence.Play();

        Sequence textAnimSequence = DOTween.Sequence()
            .Append(_textMeshRenderer.material.DOFade(0.0f, 0.25f))  // Hide Score Text
            .SetEase(Ease.OutCubic)
            .OnComplete(() => AnimEnd());

        textAnimSequence.Play();
    }

    private void AnimEnd()
    {
        _isAnimating = false; 
    }

    private void AnimEnd2()
    {
    }

    /// <summary>
    /// Empty overrides: the base class's name, alpha, tag, platform and update calls do nothing on
    /// this display.
    /// </summary>
    public override void SetText(string text)
    {
    }
    protected override void SetTextAlpha(float alpha)
    {
    }

    protected override void SetArrowAlpha(float alpha)
    {
    }

    protected override void SetPlatformIconAlpha(float alpha)
    {
    }

    public override void SetPartyMemberTag(bool isLocalPlayer)
    {
    }
    public override void SetSquadMemberTag(bool isLocalPlayer)
    {
    }

    public override void SetPlatformIcon(string platformId)
    {
    }

    public override void UpdateInfo(bool showNamePressed, float alpha)
    {
    }


}
