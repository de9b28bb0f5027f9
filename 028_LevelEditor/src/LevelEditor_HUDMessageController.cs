/*
 * Drives one HUD message popup in the level editor. SetMessage fills in the text, icon and
 * background for a message type. Show reveals the popup, optionally with a grow tween and an
 * auto-hide timer, and Hide shrinks or deactivates it and fires the completion callback. The size
 * and scale captured once in LoadInitSizes are the targets every reset and tween returns to. The
 * flags _isDisplaying, _isAnimating and _isLeaving track the lifecycle, so overlapping Show and
 * Hide calls kill stale tweens and timers before starting new ones.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rennelor.Tools.Utils;
using Albenia.Framework;

public class LevelEditor_HUDMessageController : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI _messageText;
    [SerializeField]
    private TextMeshProUGUI _splitTextPrefab;

    [SerializeField]
    private Image _background;

    [SerializeField]
    private Image _buttonPromptPrefab;

    [SerializeField]
    private HUDMessageVisual[] _messageVisuals;

    [SerializeField]
    private float _animDuration = 0.4f;

    /// <summary>
    /// Objects created for each message by SetMessage; ClearMessage destroys them and empties the
    /// lists.
    /// </summary>
    private List<TextMeshProUGUI> _instantiatedTexts = new List<TextMeshProUGUI>();
    private List<Image> _instantiatedPrompts = new List<Image>();

    /// <summary>
    /// Show and StayRoutine read type, IsTimed and StayTimer from this copy.
    /// </summary>
    private LevelEditorMessageData.HudMessageData _messageData = new LevelEditorMessageData.HudMessageData();
    public LevelEditorMessageData.HudMessageData MessageData { get => _messageData; }
    public HUD_MessageType MessageType { get => _messageData.type; }

    private Tweener _tweenScale = null;
    private Tweener _tweenSize = null;
    private Action<LevelEditor_HUDMessageController> _completeCallback;

    private RectTransform _rectTransform;
    private Vector3 _initialScale;
    private Vector2 _initialSizeDelta;
    private RectTransform _textRect;

    /// <summary>
    /// Guards LoadInitSizes so the baseline is captured only once; capturing again after a shrink
    /// tween would record the shrunken size as the baseline.
    /// </summary>
    private bool _loadedSizes = false;

    public enum HUD_MessageType
    {
        Warning,
        Info,
        Error
    }

    [System.Serializable]
    private struct HUDMessageVisual
    {
        public HUD_MessageType Type;
        public GameObject Icon;
        public Color Color;
        public Sprite BGSprite;
    }

    private void Awake()
    {
        LoadInitSizes();
    }

    private void LoadInitSizes()
    {
        if (_loadedSizes)
        {
            return;
        }

        _rectTransform = GetComponent<RectTransform>();
        // The tweens and rebuilds use the parent of the message text, not the text object itself.
        _textRect = _messageText.transform.parent.GetComponent<RectTransform>();

        _initialScale = this.transform.localScale;
        _initialSizeDelta = _rectTransform.sizeDelta;

        _loadedSizes = true;
    }

    public void SetMessage(LevelEditorMessageData.HudMessageData message, string extra)
    {
        // Ensure the display data is loaded to guarantee that we can preserve sizes and initial values
        LoadInitSizes();

        // Ensure we're clear
        ClearMessage();

        // Save to our local HUD message data so we're not grabbing static data
        _messageData.CopyFrom(message);

        // Update Background, Text Color, and Icon based on message type
        foreach (var visual in _messageVisuals)
        {
            // Each visual's icon is toggled on or off. The background takes the colour and sprite
            // of the matching entry, or keeps its current ones if no entry matches.
            bool isVisible = message.type == visual.Type;
            visual.Icon.SetActive(isVisible);
            _background.color = isVisible ? visual.Color : _background.color;
            _background.sprite = isVisible ? visual.BGSprite : _background.sprite;
        }

        if (message.includesPrompt)
        {
            // Example: "Press <PROMPT> to jump" splits into "Press " and " to jump". A marker at
            // either end yields an empty piece, which still gets its own text object. On this path
            // extra is ignored.
            var strings = message.message.Split(new[] { "<PROMPT>" }, StringSplitOptions.None);

            for (int i = 0; i < strings.Length; i++)
            {
                var newTextObj = Instantiate<TextMeshProUGUI>(_splitTextPrefab, _splitTextPrefab.transform.parent);
                _instantiatedTexts.Add(newTextObj);
                newTextObj.gameObject.SetActive(true);

                newTextObj.text = strings[i];
                newTextObj.ForceMeshUpdate();
                // Pieces take even sibling indices 0, 2, 4 and so on, leaving one slot between
                // neighbouring pieces.
                newTextObj.rectTransform.SetSiblingIndex(i * 2);
                // ForceMeshUpdate above makes the preferred-width measurement reflect the new
                // text, so each piece is sized to fit its content.
                newTextObj.rectTransform.sizeDelta = new Vector2(newTextObj.GetPreferredValues().x, newTextObj.rectTransform.sizeDelta.y);

            }
        }
        else
        {
            // Update Message Text with extra data
            if (extra.IsNotNull())
            {
                // The message is used as a format string, so "Placed {0}" with extra "Ramp" gives
                // "Placed Ramp".
                _messageText.text = string.Format(message.message, extra);
            }
            else
            {
                _messageText.text = message.message;
            }
        }

        // Turns literal backslash-n sequences from the data into real line breaks. On the prompt
        // path _messageText is still empty from ClearMessage, so this only affects the single-text
        // path.
        _messageText.text = _messageText.text.Replace("\\n", "\n");

        // The text container is rebuilt first, so the outer rebuild sees the text's new size.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
    }

    public void ClearMessage()
    {
        // Ensure the display data is loaded to guarantee that we can reset things to appropriate initial sizes and values
        LoadInitSizes();

        // Reset all the visuals
        foreach (var visual in _messageVisuals)
        {
            visual.Icon.SetActive(false);
        }

        // Restores the captured baseline, undoing any shrunken or half-finished tween state.
        this.transform.localScale = _initialScale;
        _rectTransform.sizeDelta = _initialSizeDelta;

        _buttonPromptPrefab.gameObject.SetActive(false);
        _messageText.text = "";

        for (int i = _instantiatedPrompts.Count - 1; i >= 0; i--)
        {
            Destroy(_instantiatedPrompts[i].gameObject);
        }

        _instantiatedPrompts.Clear();

        for (int i = _instantiatedTexts.Count - 1; i >= 0; i--)
        {
            Destroy(_instantiatedTexts[i].gameObject);
        }

        _instantiatedTexts.Clear();
        _splitTextPrefab.text = "";
        _splitTextPrefab.gameObject.SetActive(false);
        _messageText.gameObject.SetActive(true);

        // After clearing, a Hide with no new Show goes straight to OnHide when no tween is
        // running.
        _isDisplaying = false;
    }

    #region Stay Timer

    private System.Collections.IEnumerator _stayRoutine = null;

    private System.Collections.IEnumerator StayRoutine()
    {
        // Wait for our stay timer + our show transition
        yield return CoroutineUtils.WaitForSeconds.Get(_messageData.StayTimer + _animDuration);
        // Cleared before calling Hide, so Hide's timer check finds nothing to stop.
        _stayRoutine = null;

        // Auto-hide
        Hide(true);
    }

    #endregion

    #region Show / Hide

    private bool _isDisplaying = false;
    private bool _isAnimating = false;
    private bool _isLeaving = false;
    public bool IsDisplaying => _isDisplaying;
    public bool IsAnimating => _isAnimating;
    /// <summary>
    /// True only while a hide transition is running.
    /// </summary>
    public bool IsLeaving => _isLeaving && IsAnimating;

    public void Show(bool shouldAnimate, Action<LevelEditor_HUDMessageController> completeCallback = null)
    {
        // Error messages play the error pop-up sound; Warning and Info both play the info sound.
        AudioManager.PlayOneShot(_messageData.type == HUD_MessageType.Error ? AudioManager.EventMasterData.CreativeModePopUpError : AudioManager.EventMasterData.CreativeModePopUpInfo, Vector3.zero);

        _completeCallback = completeCallback;

        // The object is activated before the timer coroutine starts, because Unity cannot start
        // coroutines on an inactive object.
        this.gameObject.SetActive(true);

        _isDisplaying = true;

        // If we have an existing timer, kill it
        if (_stayRoutine.IsNotNull())
        {
            this.StopCoroutine(_stayRoutine);
            _stayRoutine = null;
        }

        // If we're still animating, cancel that tween...we can manipulate the values here
        if (IsAnimating)
        {
            if (_tweenSize.IsNotNull())
            {
                _tweenSize.Kill();
            }

            if (_tweenScale.IsNotNull())
            {
                _tweenScale.Kill();
            }
        }

        // When animating, size and scale start at zero so AnimateTransition grows the popup to its
        // captured values.
        if (shouldAnimate)
        {
            _rectTransform.sizeDelta = Vector2.zero;
            this.transform.localScale = Vector3.zero;

            AnimateTransition(false);
        }
        else
        {
            // Without animation, the popup snaps to its captured size and the parent layout is
            // rebuilt at once.
            _rectTransform.sizeDelta = _initialSizeDelta;
            this.transform.localScale = _initialScale;

            LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.parent.GetComponent<RectTransform>());
        }

        // Only start a timer if we're a timed message and have a stay timer value
        if (_messageData.IsTimed && _messageData.StayTimer > 0)
        {
            // Example: a timed message with StayTimer 3 and the default 0.4 s animation auto-hides
            // after 3.4 s. A StayTimer of 0 or less keeps the popup up until Hide is called.
            _stayRoutine = StayRoutine();
            this.StartCoroutine(_stayRoutine);
        }
    }

    public void Hide(bool shouldAnimate)
    {
        // A Hide on a popup that is not displaying still deactivates it and fires any pending
        // callback, unless a tween is running, in which case nothing is done here.
        if (!_isDisplaying)
        {
            if (!_isAnimating)
            {
                OnHide();
            }
            return;
        }

        // The popup is marked hidden at once, so IsDisplaying is already false while the hide
        // tween plays.
        _isDisplaying = false;

        if (_stayRoutine.IsNotNull())
        {
            this.StopCoroutine(_stayRoutine);
            _stayRoutine = null;
        }


        if (!shouldAnimate)
        {
            OnHide();
        }
        else
        {
            AnimateTransition(true);
        }
    }

    #endregion

    #region Animate

    /// <summary>
    /// Tweens sizeDelta and scale together over _animDuration, either to the captured values when
    /// entering or to zero when leaving, with a back ease that overshoots. Any earlier tweens are
    /// killed first so only one transition drives the values.
    /// </summary>
    private void AnimateTransition(bool isLeaving)
    {
        _isAnimating = true;
        _isLeaving = isLeaving;

        // If we're still animating, cancel that tween
        if (_tweenSize.IsNotNull())
        {
            _tweenSize.Kill();
        }

        if (_tweenScale.IsNotNull())
        {
            _tweenScale.Kill();
        }

        var ratio = isLeaving ? 0.0f : 1.0f;
        var anim = isLeaving ? Ease.InBack : Ease.OutBack;
        var dur = _animDuration;
        var targetSize = (_initialSizeDelta * ratio);

        var parentRect = this.transform.parent.GetComponent<RectTransform>();
        // Every size step rebuilds the text container and the parent layout, so neighbouring
        // elements reflow as the popup grows or shrinks.
        _tweenSize = DOTween.To(() => _rectTransform.sizeDelta, val => {
            _rectTransform.sizeDelta = val;
            LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(parentRect);
        }, targetSize, dur).SetEase(anim);
        _tweenScale = this.transform.DOScale(_initialScale * ratio, dur).SetEase(anim);

        // Only the scale tween gets a completion handler; both tweens share one duration, so it
        // marks the end of the transition. Leaving also deactivates the object, while entering
        // only clears the flags.
        if (isLeaving)
        {
            _tweenScale.OnComplete(OnTweenComplete);
        }
        else
        {
            _tweenScale.OnComplete(FinishAnimating);
        }
    }

    private void OnTweenComplete()
    {
        FinishAnimating();
        OnHide();
    }

    private void FinishAnimating()
    {
        _isAnimating = false;
        _isLeaving = false;
    }
    #endregion

    /// <summary>
    /// The callback is invoked and then dropped, so it runs at most once per Show, before the
    /// object is deactivated.
    /// </summary>
    private void OnHide()
    {
        _isDisplaying = false;

        _completeCallback?.Invoke(this);
        _completeCallback = null;

        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Clear out any dangling callback reference
        _completeCallback = null;
    }
}
