/*
 * Shows a player's name, arrow and platform icon, with a base class that handles visibility and
 * font choice and a Canvas subclass that applies them to UI Text and Images. UpdateInfo sets the
 * three alphas from showNamePressed, keeping the arrow at full alpha once a party or squad tag has
 * been set. SetText picks a font that can draw the name, then swaps characters that font lacks for
 * a replacement glyph. The Canvas subclass also shows or hides the arrow on two capture-tools
 * broadcast events.
 */
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using BrisaRa;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class PlayerInfoDisplay : MonoBehaviour
{
    [SerializeField]
    protected bool _alwaysShowArrow = false;

    [Header("Arrow Sprites")]
    [SerializeField]
    protected Sprite _partyArrowSprite = null;
    [SerializeField]
    protected Sprite _squadArrowSprite = null;

    // Position and Rotation of the indicator from last frame.
    // We only recalculate the transform if the indicator has moved to try and preserve some performance.
    public Vector3 lastTargetPosition;

    public Vector3 targetIndicatorWorldPos;

    [Header("Fonts")]
    [SerializeField]
    private Font _defaultFont = null;
    [SerializeField]
    private Font _arabicFont = null;
    [SerializeField]
    private Font _fallbackFont = null;

    [Header("TMP Fonts")]
    [SerializeField]
    private TMP_FontAsset _defaultFontTMP = null;
    [SerializeField]
    private TMP_FontAsset _arabicFontTMP = null;
    [SerializeField]
    private TMP_FontAsset _fallbackFontTMP = null;

    [Header("Font Materials")]
    [Tooltip("Only needed by TextMesh")]
    [SerializeField]
    private Material _defaultFontMat = null;
    [SerializeField]
    private Material _arabicFontMat = null;
    [SerializeField]
    private Material _fallbackFontMat = null;

    //Need to support .notdef characters
    protected const char UNICODE_WHITE_SQUARE = '\u25A1';
    protected const char UNICODE_REPLACEMENT_CHARACTER = '\uFFFD';

    public abstract void SetText(string text);
    
    protected abstract void SetTextAlpha(float alpha);
    protected abstract void SetArrowAlpha(float alpha);
    protected abstract void SetPlatformIconAlpha(float alpha);

    public abstract void SetPartyMemberTag(bool isLocalPlayer);
    public abstract void SetSquadMemberTag(bool isLocalPlayer);
    public abstract void SetPlatformIcon(string platformId);

    /// <summary>
    /// TMP reports 0 when no missing-glyph character is configured, and the white square is used
    /// then.
    /// </summary>
    protected static char ReplacementCharacter =>
        TMP_Settings.missingGlyphCharacter == 0 ? UNICODE_WHITE_SQUARE :
        ((char)TMP_Settings.missingGlyphCharacter) ;

    public bool AlwaysShow => _alwaysShowArrow;

    public void HideAll()
    {
        SetTextAlpha(0f);
        SetArrowAlpha(0f);
        SetPlatformIconAlpha(0f);
    }

    /// <summary>
    /// Example: showNamePressed false with alpha 0.8 gives text and icon alpha 0, and the arrow 0
    /// as well unless _alwaysShowArrow keeps it at 1.
    /// </summary>
    public virtual void UpdateInfo(bool showNamePressed, float alpha)
    {
        if(!showNamePressed)
        {
            alpha = 0f;
        }

        SetTextAlpha(alpha);
        if(!_alwaysShowArrow)
        {
            SetArrowAlpha(alpha);
        }
        else
        {
            SetArrowAlpha(1f);
        }

        SetPlatformIconAlpha(alpha);
    }

    /// <summary>
    /// The first character not covered by the default asset decides: the Arabic set if the Arabic
    /// asset has it, otherwise the fallback set; an empty string or one fully covered returns the
    /// default set.
    /// </summary>
    protected (Font textMeshFont, TMP_FontAsset tmpFont, Material fontMat) GetBestFont(string text)
    {
        for(int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // Comparing textAsset rejects characters resolved from another asset, so only glyphs
            // owned by the default asset count; the third argument lets TMP try adding the
            // character.
            if (_defaultFontTMP.HasCharacter(c, includeFallbacks: false, true) && _defaultFontTMP.characterLookupTable[c].textAsset == _defaultFontTMP)
            {
                continue;
            }

            if(_arabicFontTMP.HasCharacter(c))
            {
                return (_arabicFont, _arabicFontTMP, _arabicFontMat);
            }

            return (_fallbackFont, _fallbackFontTMP, _fallbackFontMat);
        }

        return (_defaultFont, _defaultFontTMP, _defaultFontMat);
    }

    /// <summary>
    /// The replacement is the configured missing-glyph character, else U+FFFD, else '?', chosen by
    /// what tmpFont contains.
    /// </summary>
    protected string GetRenderableString(TMP_FontAsset tmpFont, string text)
    {
        char replacementCharacter = '?';

        if(tmpFont.HasCharacter(ReplacementCharacter))
        {
            replacementCharacter = ReplacementCharacter;
        }
        else if(tmpFont.HasCharacter(UNICODE_REPLACEMENT_CHARACTER))
        {
            replacementCharacter = UNICODE_REPLACEMENT_CHARACTER;
        }

        string result = text;
        for(int i = 0; i < result.Length; i++)
        {
            char c = result[i];

            if(!tmpFont.HasCharacter(c))
            {
                // Replace swaps every copy of c at once and keeps the length, so the index stays
                // valid; with 'é' missing, 'éé' becomes two replacement characters in one pass.
                result = result.Replace(c, replacementCharacter);
            }
        }

        return result;
    }
}

/// <summary>
/// Draws the name with legacy UI Text, taking its Font from GetBestFont while the TMP asset only
/// decides which characters are drawable.
/// </summary>
public class PlayerInfoDisplayCanvas : PlayerInfoDisplay
{
    [Header("Object References")]
    [SerializeField]
    private Text _text = null;
    [SerializeField]
    private Image _arrowImage = null;
    [SerializeField]
    private RectTransform _arrowImageRectTransform = null;
    [SerializeField]
    private Image _platformIconImage = null;

    //Squad Member Placements
    [SerializeField]
    private float _arrowPosY = 19.6f;
    [SerializeField]
    private Vector2 _arrowScale = new Vector2(55f, 55f);
    [SerializeField]
    private float _textSquadPosY = 61.5f;
    [SerializeField]
    private float _platformSquadPosY = 81.5f;

    private Events.EventSystem.Handle? _captureToolsToggleUIHandleDebug;
    private Events.EventSystem.Handle? _captureToolsToggleUIHandle;

    private void Awake()
    {
        // Registered in Awake and released through the stored handles in OnDestroy; both events
        // route to overloads that show or hide only the arrow.
        _captureToolsToggleUIHandleDebug = Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.ToggleCaptureToolFallGuyMarkerEvent>(HandleCaptureToolsToggleFallGuyMarker);
        _captureToolsToggleUIHandle = Events.Broadcaster.Instance.Register<BrisaRa.CaptureToolsManager.CaptureToolsToggleUIEvent>(HandleCaptureToolsToggleFallGuyMarker);
    }

    private void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister(_captureToolsToggleUIHandleDebug);
        Events.Broadcaster.Instance.Deregister(_captureToolsToggleUIHandle);
    }

    private void HandleCaptureToolsToggleFallGuyMarker(FGDebug.GlobalDebug.ToggleCaptureToolFallGuyMarkerEvent evt)
    {
        _arrowImage.gameObject.SetActive(evt.visible);
    }

    private void HandleCaptureToolsToggleFallGuyMarker(BrisaRa.CaptureToolsManager.CaptureToolsToggleUIEvent evt)
    {
        _arrowImage.gameObject.SetActive(evt.visible);
    }

    public override void SetText(string text)
    {
        var (font, tmpFont, _) = GetBestFont(text);

        _text.text = GetRenderableString(tmpFont, text);

        _text.font = font;
    }

    protected override void SetTextAlpha(float alpha)
    {
        _text.SetAlpha(alpha);
    }

    protected override void SetArrowAlpha(float alpha)
    {
        _arrowImage.SetAlpha(alpha);
    }

    /// <summary>
    /// A null sprite forces alpha 0 whatever the caller passes, so UpdateInfo cannot reveal an
    /// empty icon.
    /// </summary>
    protected override void SetPlatformIconAlpha(float alpha)
    {
        //Hide the PlayerPlatformIcon on platforms that don't use it.
        if (_platformIconImage.sprite == null)
        {
            alpha = 0.0f;
        }

        _platformIconImage.SetAlpha(alpha);
    }

    /// <summary>
    /// Only other players get the party sprite and size, but the arrow is always shown afterwards,
    /// the local player included.
    /// </summary>
    public override void SetPartyMemberTag(bool isLocalPlayer)
    {
        if (!isLocalPlayer)
        {
            _arrowImage.sprite = _partyArrowSprite;
            _arrowImageRectTransform.sizeDelta = _arrowScale;
        }

        _alwaysShowArrow = true;
    }

    /// <summary>
    /// For other players the arrow, name and platform icon move to the fixed squad heights and the
    /// squad sprite is applied; the local player only gets the always-shown arrow.
    /// </summary>
    public override void SetSquadMemberTag(bool isLocalPlayer)
    {
        if (!isLocalPlayer)
        {
            Vector3 arrowPos = _arrowImage.transform.localPosition;
            _arrowImage.transform.localPosition = new Vector3(arrowPos.x, _arrowPosY, arrowPos.z);
            _arrowImageRectTransform.sizeDelta = _arrowScale;
            _arrowImage.sprite = _squadArrowSprite;

            Vector3 textPos = _text.transform.localPosition;
            _text.transform.localPosition = new Vector3(textPos.x, _textSquadPosY, textPos.z);

            Vector3 platformPos = _platformIconImage.transform.localPosition;
            _platformIconImage.transform.localPosition = new Vector3(platformPos.x, _platformSquadPosY, platformPos.z);
        }

        _alwaysShowArrow = true;
    }

    public override void SetPlatformIcon(string platformId)
    {
        // The crossplay matchmaking setting is passed to the sprite lookup along with the platform
        // id.
        bool isCrossplayEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();

        Sprite icon = SpriteManager.Instance.GetPlatformIcon(platformId, isCrossplayEnabled);

        _platformIconImage.sprite = icon;

        // Hide the PlayerPlatformIcon if it's null.
        if(icon == null)
        {
            SetPlatformIconAlpha(0.0f);
        }
    }
}
