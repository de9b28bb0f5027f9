/*
 * Shows one level-editor HUD message. SetMessage resets the view, builds its labels and shows it,
 * and Show and Hide either grow or shrink it with paired size and scale tweens or switch it at
 * once. For prompt messages, the text is split at prompt markers, and cloned text and
 * button-prompt objects are laid out in alternating order. Timed messages hide themselves after a
 * coroutine delay, and a close event carrying the message's id also hides it. When hiding ends,
 * the object is deactivated and a remove event with that id and this object is broadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Events;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Albenia.Framework;
using Helpers = Albenia.Framework.Helpers;

public class LevelEditorMessageView : MonoBehaviour
{
    [Serializable]
    private struct HUDMessageVisual
    {
        public LevelEditor_HUDMessageController.HUD_MessageType Type;
        public GameObject Icon;
        public Color Color;
        public Sprite BGSprite;
    }
    
    /// <summary>
    /// Guards LoadInitSizes so the scale and size are captured once, from the object's first state,
    /// and later calls never capture a shrunk mid-animation value.
    /// </summary>
    private bool _loadedSizes = false;
    private Vector3 _initialScale;
    private Vector2 _initialSizeDelta;

    [SerializeField] private float _animDuration = 0.4f;
    [SerializeField] private TextMeshProUGUI _messageText;
    [SerializeField] private TextMeshProUGUI _splitTextPrefab;
    [SerializeField] private Image _buttonPromptPrefab;
    [SerializeField] private RectTransform _textRect;
    
    private List<TextMeshProUGUI> _instantiatedTexts = new List<TextMeshProUGUI>();
    private List<Image> _instantiatedPrompts = new List<Image>();
    
    private RectTransform _rectTransform;
    private RectTransform _parentRectTransform;
    private Tweener _tweenScale = null;
    private Tweener _tweenSize = null;
    /// <summary>
    /// Handle to the running StayRoutine, kept so Show and Hide can stop a pending timed hide.
    /// </summary>
    private IEnumerator _stayRoutine = null;
    private bool _isDisplaying = false;
    private bool _isAnimating = false;
    private bool _isLeaving = false;

    private LevelEditorMessageData.HudMessageData _hudMessageData;
    private LevelEditorMessageViewModel.MessageViewModelData _messageData;
    public LevelEditorMessageViewModel.MessageViewModelData MessageData
    {
        get { return _messageData; }
        private set
        {
            // A value with a HudMessage goes through SetMessage, which rebuilds and shows the
            // view; otherwise the value is only stored.
            if (Helpers.IsNull(value)  || Helpers.IsNull(value.HudMessage))
                _messageData = value;
            else
                SetMessage(value);
        }
    }
    public bool IsDisplaying { get { return _isDisplaying; } }
    public bool IsAnimating { get { return _isAnimating; } }
    /// <summary>
    /// True only while the leave animation runs; FinishAnimating clears both flags when it ends.
    /// </summary>
    public bool IsLeaving { get { return _isLeaving && IsAnimating; } }

    private void Awake()
    {
        LoadInitSizes();
        
        Broadcaster.Instance.Register<EditorMessageUICloseEvent>(OnCloseUIEvent);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister<EditorMessageUICloseEvent>(OnCloseUIEvent);
    }

    /// <summary>
    /// SetMessage and ClearMessage also call this, so they get the captured sizes even when they
    /// run before Awake.
    /// </summary>
    private void LoadInitSizes()
    {
        if (_loadedSizes)
            return;

        _rectTransform = this.GetComponent<RectTransform>();
        _parentRectTransform = this.transform.parent.GetComponent<RectTransform>();
        
        _initialScale = transform.localScale;
        _initialSizeDelta = _rectTransform.sizeDelta;
        _loadedSizes = true;
    }

    public void SetMessage(LevelEditorMessageViewModel.MessageViewModelData message)
    {
        LoadInitSizes();
        
        // Destroys clones from the previous message and restores the initial scale and size before
        // the new labels are built.
        ClearMessage();
        _hudMessageData = message.HudMessage;
        _messageData = message;
        
        SetupMessageLabels(message.HudMessage);
        
        Show(message.AnimateEnter);
    }

    private void SetupMessageLabels(LevelEditorMessageData.HudMessageData message)
    {
        if (message.includesPrompt)
        {
            // Splitting on both forms drops the spaces around a spaced marker; for example, "Press
            // <PROMPT> to jump" gives "Press" and "to jump".
            var splitText = message.message.Split(new []{" <PROMPT> ", "<PROMPT>"}, StringSplitOptions.None);
            
            for (int i = 0; i < splitText.Length; i++)
            {
                var splitPrefab =
                    GameObject.Instantiate(_splitTextPrefab, _splitTextPrefab.transform.parent);
        
                _instantiatedTexts.Add(splitPrefab);
                splitPrefab.gameObject.SetActive(true);
                splitPrefab.text = splitText[i];
                
                splitPrefab.ForceMeshUpdate();
                // Text pieces take even sibling indices and prompts take odd ones, so with one
                // button action that example lays out as text 0, prompt 1, text 2.
                splitPrefab.rectTransform.SetSiblingIndex(i * 2);
                // ForceMeshUpdate runs first so the preferred width reflects the new text, and the
                // piece is then sized to exactly that width.
                splitPrefab.rectTransform.sizeDelta = new Vector2(splitPrefab.GetPreferredValues().x, splitPrefab.rectTransform.sizeDelta.y);
                
                // Piece i is followed by the prompt for ButtonActions[i]; pieces beyond the number
                // of actions get no prompt.
                if (i < message.ButtonActions.Length)
                {
                    var prefab = GameObject.Instantiate(_buttonPromptPrefab, _buttonPromptPrefab.transform.parent);
                
                    _instantiatedPrompts.Add(prefab);
                    prefab.transform.SetSiblingIndex((i * 2) + 1);
                    
                    ActiveControllerUI activeController = prefab.gameObject.GetComponent<ActiveControllerUI>();
                    activeController.RewiredAction = message.ButtonActions[i].RewiredAction;
                    activeController.RewiredCategory = message.ButtonActions[i].RewiredCategory;

                    prefab.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            _messageText.text = message.message;
        }
        
        // Turns the two-character escape sequence into a real line break; this acts only on
        // _messageText, not on the split pieces.
        _messageText.text = _messageText.text.Replace("\\n", "\n");
        
        // The inner text rect is rebuilt before the outer rect, so the outer one measures updated
        // children.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
    }

    private IEnumerator StayRoutine()
    {
        // Adding _animDuration keeps the enter animation from counting against the stay time: a
        // StayTimer of 2 with the default 0.4 hides after 2.4 seconds.
        yield return new WaitForSeconds(_hudMessageData.StayTimer + _animDuration);

        _stayRoutine = null;
        Hide(true);
    }

    public void Show(bool shouldAnimate)
    {
        if (_hudMessageData.type == LevelEditor_HUDMessageController.HUD_MessageType.Error)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModePopUpError);
        }
        
        this.gameObject.SetActive(true);
        
        foreach (var activeController in _instantiatedPrompts)
        {
            var controller = activeController.GetComponent<ActiveControllerUI>();
            // Disabling and re-enabling each prompt's ActiveControllerUI makes Unity run its
            // OnDisable and OnEnable again now that the object is active.
            controller.enabled = false;
            controller.enabled = true;
        }
        
        _isDisplaying = true;
        
        // A reshown message restarts its timer instead of keeping the old one.
        if (Helpers.IsNotNull(_stayRoutine))
        {
            StopCoroutine(_stayRoutine);
            _stayRoutine = null;
        }
        if (IsAnimating)
        {
            if (Helpers.IsNotNull(_tweenSize))
            {
                // Kill(false) skips completion callbacks, so an interrupted leave tween cannot
                // call OnHide and hide the message now being shown.
                _tweenSize.Kill(false);
            }
            if (Helpers.IsNotNull(_tweenScale))
            {
                _tweenScale.Kill(false);
            }
        }
        
        if (shouldAnimate)
        {
            // Starts from zero size and scale so the enter tween grows the message to its captured
            // size.
            _rectTransform.sizeDelta = Vector2.zero;
            transform.localScale = Vector3.zero;
            AnimateTransition(false);
        }
        else
        {
            _rectTransform.sizeDelta = _initialSizeDelta;
            transform.localScale = _initialScale;
                        
            LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
            
            LayoutRebuilder.ForceRebuildLayoutImmediate(_parentRectTransform);
            
            // Repeats the layout rebuild at the end of the frame and then forces a canvas update.
            StartCoroutine(UpdateEndFrame());
        }

        // activate stay routine if this is a timed message
        if (_hudMessageData.IsTimed && _hudMessageData.StayTimer > 0f)
        {
            _stayRoutine = StayRoutine();
            StartCoroutine(_stayRoutine);
        }
    }

    private IEnumerator UpdateEndFrame()
    {
        yield return Helpers.SafeWaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(_parentRectTransform);
        
        Canvas.ForceUpdateCanvases();
    }

    public void Hide(bool shouldAnimate)
    {
        // Not displaying but still animating means a leave tween is running and will call OnHide
        // itself; otherwise OnHide runs at once, which still deactivates and broadcasts removal.
        if (!IsDisplaying)
        {
            if (!IsAnimating)
            {
                OnHide();
            }
        }
        else
        {
            _isDisplaying = false;

            if (Helpers.IsNotNull(_stayRoutine))
            {
                StopCoroutine(_stayRoutine);
                _stayRoutine = null;
            }
            
            if (!shouldAnimate)
                OnHide();
            else
                AnimateTransition(true);
        }
    }

    private void AnimateTransition(bool isLeaving)
    {
        _isAnimating = true;
        _isLeaving = isLeaving;
        
        if (Helpers.IsNotNull(_tweenSize))
        {
            _tweenSize.Kill(false);
        }
        if (Helpers.IsNotNull(_tweenScale))
        {
            _tweenScale.Kill(false);
        }

        float targetScale = isLeaving ? 0f : 1f;
        var easing = isLeaving ? Ease.InBack : Ease.OutBack;
        float animDuration = _animDuration;

        // Leaving targets zero, while entering targets the captured size and scale.
        Vector2 targetSize = _initialSizeDelta * targetScale;
        
        RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
        
        // Each size step rebuilds the text and parent layouts, so sibling elements reflow as the
        // message grows or shrinks.
        _tweenSize = DOTween.To(() => _rectTransform.sizeDelta, (val) =>
        {
            _rectTransform.sizeDelta = val;
            LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(parentRect);
        }, targetSize, animDuration)
                                .SetEase(easing);
        // Both tweens share one duration and ease, so completion is hooked to the scale tween
        // only.
        _tweenScale = transform.DOScale(_initialScale * targetScale, animDuration).SetEase(easing);

        if (isLeaving)
        {
            _tweenScale.OnComplete(OnLeaveAnimationComplete);
        }
        else
        {
            _tweenScale.OnComplete(FinishAnimating);
        }
    }
    
    private void OnLeaveAnimationComplete()
    {
        FinishAnimating();
        OnHide();
    }

    private void FinishAnimating()
    {
        _isAnimating = false;
        _isLeaving = false;
    }

    private void OnHide()
    {
        _isDisplaying = false;
        this.gameObject.SetActive(false);
        // Listeners receive the message id and this object on every hide, animated or not.
        Broadcaster.Instance.Broadcast(new EditorMessageUIRemoveEvent(_messageData.MessageUIId, this.gameObject));
    }

    public void ClearMessage()
    {
        LoadInitSizes();
        
        transform.localScale = _initialScale;
        _rectTransform.sizeDelta = _initialSizeDelta;
        
        // Templates are hidden and the plain text is shown, as for a message without prompts,
        // until SetupMessageLabels adds clones.
        _buttonPromptPrefab.gameObject.SetActive(false);

        _messageText.text = "";

        // Clones are destroyed in reverse order and the lists are then cleared, so the lists hold
        // no destroyed objects.
        for (int i = _instantiatedPrompts.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(_instantiatedPrompts[i].gameObject);
        }
        
        _instantiatedPrompts.Clear();

        for (int i = _instantiatedTexts.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(_instantiatedTexts[i].gameObject);
        }
        
        _instantiatedTexts.Clear();
        
        _splitTextPrefab.text = "";
        _splitTextPrefab.gameObject.SetActive(false);
        _messageText.gameObject.SetActive(true);
    }

    private void OnCloseUIEvent(EditorMessageUICloseEvent closeEvent)
    {
        // Ignores close events while hidden or already leaving, and events for other message ids.
        if (!_isDisplaying || _isLeaving)
            return;

        if (closeEvent.MessageId != _messageData.MessageUIId)
            return;
        
        // LeaveInstantly hides without animation; otherwise the leave tween plays.
        Hide(!closeEvent.LeaveInstantly);
    }
}
