/*
 * A party member's name tag as a view model. It shows the name, nickname, leader and platform
 * icons, a localised status line with a ready icon, and voice chat icons. Callers push member data
 * in through the Set and TryRetrieve methods. Ready and FillColor notify bindings through the
 * ViewModel property events. The username arrives through the name retriever, possibly later, and
 * each update rebuilds the layout one frame later. A broadcast capture-tools event toggles the
 * arrow marker.
 */
using FG.Common; 
using BrisaRa;
using DG.Tweening;
using Events;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PartyNameTag : ViewModel
{
    [SerializeField]
    private RectTransform _layoutGroupRect;

    [SerializeField]
    private RectTransform _nameplateLayoutGroupRect;

    [SerializeField]
    private GameObject _readyIconGO = null;

    [SerializeField]
    private TextMeshProUGUI _usernameText = null;

    [SerializeField]
    private TextMeshProUGUI _nicknameText = null;
    
    [SerializeField]
    private TextMeshProUGUI _statusText = null;

    [SerializeField]
    private GameObject _arrowIcon = null;

    [SerializeField]
    private GameObject _partyLeaderIcon = null;

    [SerializeField]
    private Image _platformIcon = null;

    [SerializeField]
    private GameObject _voiceChatIconsHolder = null;

    [SerializeField]
    private GameObject _micIcon = null;

    [SerializeField]
    private GameObject _speakingIcon = null;

    [SerializeField]
    private GameObject _notSpeakingIcon = null;
    
    [SerializeField]
    private GameObject _mutedStrikethrough = null;

    /// <summary>
    /// The attribute name suggests the first instance found is used when this field is left unset.
    /// </summary>
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings = null;

    [Header("Filling colors")]
    [SerializeField]
    private Color _fillColorDefault = default;
    /// <summary>
    /// Looked up by state in TryChangeFillColor. The first entry matching the state wins.
    /// </summary>
    [SerializeField]
    private List<FillingColor> _fillColorOverrides = default;

    private const float ScalePunch = 1.1f;

    private const string JoiningKey = "party_joining_text";
    private const string ReadyKey = "party_ready_text";
    private const string NotReadyKey = "party_not_ready_text";
    private const string MatchmakingKey = "party_matchmaking_text";
    private const string SpectatorKey = "party_spectator_text";
    private const string PlayingKey = "party_playing_text";

    /// <summary>
    /// Scale of the ready icon captured in Awake. It is used to size the punch and to restore the
    /// icon once the punch ends.
    /// </summary>
    private Vector3 _readyInitScale = default;

    /// <summary>
    /// The setter raises a change event even when the value is unchanged. UpdateStatusDisplay reads
    /// the old value before it assigns the new one.
    /// </summary>
    public bool Ready
    {
        get => _currentIsReady;
        set
        {
            _currentIsReady = value;
            RaisePropertiesChanged(new string[] { nameof(Ready) });
        }
    }

    private bool _currentIsReady = false;

    private string _lastNameKey = null;

    private CrossPlatformMemberID _assignedMemberId = CrossPlatformMemberID.Unknown;

    /// <summary>
    /// Keeps the last requested name key and the live name subscription for this tag.
    /// </summary>
    private PartyMemberNameRetriever _nameRetriever = new PartyMemberNameRetriever();

    private void Awake()
    {
        if (_readyIconGO != null)
        {
            _readyInitScale = _readyIconGO.transform.localScale;
        }

        // The handle is kept so OnDestroy can deregister this listener.
        _captureToolsToggleUIHandle = Broadcaster.Instance.Register<CaptureToolsManager.CaptureToolsToggleUIEvent>(HandleCaptureToolsToggleFallGuyMarker);

        if (_nicknameText != null)
        {
            _nicknameText.gameObject.SetActive(false);
        }

        // MutedOther and Speaking share the speaking icon. MutedOther is told apart only by the
        // strikethrough that SetVoiceIcon turns on.
        if (_chatIconDictionary == null)
        {
            _chatIconDictionary = new Dictionary<VoiceChatIconState, GameObject>();
            _chatIconDictionary[VoiceChatIconState.MutedOther] = _speakingIcon;
            _chatIconDictionary[VoiceChatIconState.MutedSelf] = _micIcon;
            _chatIconDictionary[VoiceChatIconState.Speaking] = _speakingIcon;
            _chatIconDictionary[VoiceChatIconState.NotSpeaking] = _notSpeakingIcon;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(RebuildLayout());
    }

    private void OnDisable()
    {
        // Drops the live name subscription so a disabled tag stops receiving name updates.
        _nameRetriever.Cancel();
    }

    protected override void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_captureToolsToggleUIHandle);

        _nameRetriever.Dispose();
        base.OnDestroy();
    }

    private void HandleCaptureToolsToggleFallGuyMarker(CaptureToolsManager.CaptureToolsToggleUIEvent evt)
    {
        _arrowIcon.SetActive(evt.visible);
    }

    /// <summary>
    /// Waits one frame so the new text sizes are known, then rebuilds both layout groups.
    /// </summary>
    private IEnumerator RebuildLayout()
    {
        yield return null;
        LayoutRebuilder.ForceRebuildLayoutImmediate(_layoutGroupRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_nameplateLayoutGroupRect);
    }

    public void SetNickname(string nickname)
    {
        if (_nicknameText == null)
        {
            return;
        }

        _nicknameText.text = nickname;
    }

    public void TryRetrievePlayerName(IPartyMember member)
    {
        _nameRetriever.TryRetrieve(member, SetUsernameText);
    }

    private void SetUsernameText(string username)
    {
        _usernameText.SetText(username);
        // Coroutines cannot start on an inactive object. OnEnable rebuilds the layout when the tag
        // is shown again anyway.
        if (isActiveAndEnabled)
        {
            StartCoroutine(RebuildLayout());
        }
    }

    public void SetPartyLeader(bool enable)
    {
        _partyLeaderIcon.SetActive(enable);
    }

    private void OnPunchScaleComplete()
    {
        if (_readyIconGO != null)
        {
            _readyIconGO.transform.localScale = _readyInitScale;
        }
    }

    /// <summary>
    /// Sets the status text and the ready icon, then the fill colour. Only Ready shows the ready
    /// icon. For example, PreRound shows the matchmaking text, and any state not listed falls to
    /// the not-ready text.
    /// </summary>
    public void SetStatus(PartyService.MemberGameState gameState)
    {
        switch (gameState)
        {
            case PartyService.MemberGameState.Joining:
                UpdateStatusDisplay(false, _localisedStrings.GetString(JoiningKey));
                break;
            case PartyService.MemberGameState.Ready:
                UpdateStatusDisplay(true, _localisedStrings.GetString(ReadyKey));
                break;
            case PartyService.MemberGameState.MatchMaking:
            case PartyService.MemberGameState.PreRound:
            case PartyService.MemberGameState.Programming:
            case PartyService.MemberGameState.RaceComplete:
            case PartyService.MemberGameState.Round:
            case PartyService.MemberGameState.RoundComplete:
                UpdateStatusDisplay(false, _localisedStrings.GetString(MatchmakingKey));
                break;
            case PartyService.MemberGameState.Playing:
                UpdateStatusDisplay(false, _localisedStrings.GetString(PlayingKey));
                break;
            case PartyService.MemberGameState.Spectating:
            case PartyService.MemberGameState.Spectator:
                UpdateStatusDisplay(false, _localisedStrings.GetString(SpectatorKey));
                break;
            default:
                UpdateStatusDisplay(false, _localisedStrings.GetString(NotReadyKey));
                break;
        }

        TryChangeFillColor(gameState);       
    }

    public void SetVoiceChatState(IPartyMember partyMember)
    {
        bool shouldShowVoiceChatState = false;
        if (PartyStateManager.Instance != null)
        {
            // Voice icons are hidden when no PartyStateManager exists, when voice chat is off, or
            // when the member has left voice chat.
            shouldShowVoiceChatState = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabled() && !partyMember.HasLeftVoiceChat;
        }
        if (!shouldShowVoiceChatState)
        {
            _voiceChatIconsHolder.SetActive(false);
            return;
        }

        _voiceChatIconsHolder.SetActive(true);
        if (partyMember.DisplayAsMuted)
        {
            // The local member always shows the mic icon. A remote member shows it only if they
            // muted themselves and are not also muted locally. Every other muted case shows the
            // speaking icon with the strikethrough.
            bool isMutedSelf = partyMember.IsLocal || (partyMember.IsMutedSelf && !partyMember.IsMutedLocally);
            SetVoiceIcon(isMutedSelf ? VoiceChatIconState.MutedSelf : VoiceChatIconState.MutedOther);
        }
        else
        {
            SetVoiceIcon(partyMember.IsSpeaking ? VoiceChatIconState.Speaking : VoiceChatIconState.NotSpeaking);
        }
    }

    private enum VoiceChatIconState
    {
        Speaking,
        NotSpeaking,
        MutedOther,
        MutedSelf
    }

    private void SetVoiceIcon(VoiceChatIconState state)
    {
        _mutedStrikethrough.SetActive(state == VoiceChatIconState.MutedOther || state == VoiceChatIconState.MutedSelf);
        // Turns off the icon for the previous state before turning on the new one.
        // _currentIconState starts as Speaking, so the first call turns that icon off.
        _chatIconDictionary[_currentIconState].SetActive(false);
        _currentIconState = state;
        _chatIconDictionary[_currentIconState].SetActive(true);
    }

    private void UpdateStatusDisplay(bool ready, string statusString)
    {
        if (_readyIconGO != null)
        {
            _readyIconGO.SetActive(ready);
        }

        // The punch plays only when the tag goes from not ready to ready. It uses a vector of 1.1
        // times the stored scale over 0.2 seconds, and the scale is restored when it completes.
        if (ready && !_currentIsReady && _readyIconGO != null)
        {
            _readyIconGO.transform.DOPunchScale(_readyInitScale * ScalePunch, 0.2f).OnComplete(OnPunchScaleComplete);
        }

        Ready = ready;

        // The outer layout is rebuilt at once, and only when the text actually changes.
        if (_statusText.text != statusString)
        {
            _statusText.text = statusString;

            LayoutRebuilder.ForceRebuildLayoutImmediate(_layoutGroupRect);
        }
    }
    
    public void SetMemberId(CrossPlatformMemberID memberId)
    {        
        _assignedMemberId = memberId;         
    }

    [System.Serializable]
    public class FillingColor
    {
        public Color Color = default;
        public PartyService.MemberGameState State = default;
    }

    private void TryChangeFillColor(PartyService.MemberGameState gameState)
    {
        // Find returns null when no override matches, and then the default colour is used.
        var colorOverride = _fillColorOverrides.Find(element => element.State == gameState);
        if (colorOverride != null)
        {
            FillColor = colorOverride.Color;
        }
        else
        {
            FillColor = _fillColorDefault;
        }
    }

    private Color _fillColor;
    public Color FillColor
    {
        get => _fillColor;
        set
        {
            // The change event is raised only when the colour differs from the current one.
            if (_fillColor != value)
            {
                _fillColor = value;
                RaisePropertyChanged(nameof(FillColor), FillColor);
            }
        }
    }

    private Dictionary<VoiceChatIconState, GameObject> _chatIconDictionary = null;
    private VoiceChatIconState _currentIconState = VoiceChatIconState.Speaking;
    private EventSystem.Handle? _captureToolsToggleUIHandle;

    public void SetPlatformIcon(string platformID)
    {
        if (_platformIcon != null)
        {
            bool crossplayEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled(); 
            var sprite = SpriteManager.Instance.GetPlatformIcon(platformID, crossplayEnabled); 
            _platformIcon.sprite = sprite;
            // The image is hidden when no sprite is returned for the platform.
            _platformIcon.gameObject.SetActive(sprite != null);
        }
    }
}
