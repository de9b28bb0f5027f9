/*
 * Shows a player's world-space tag as a TextMesh name, an arrow sprite and a platform icon,
 * filling in the abstract setters of PlayerInfoDisplay. The three alpha setters cache the last
 * alpha they wrote and return early when asked for the same value, so repeated calls with an
 * unchanged alpha touch no renderer. The tag setters swap the arrow sprite and scale for other
 * players. For squad members they also move the arrow, text and icon to fixed local heights. Both
 * tag setters set the inherited _alwaysShowArrow flag. SetPlatformIcon looks up a sprite and
 * forces the icon invisible when the lookup returns none.
 */
using UnityEngine;

public class PlayerInfoDisplayGameObject : PlayerInfoDisplay {
    [Header("Object References")]
    [SerializeField]
    private TextMesh _textMesh;
    [SerializeField]
    private SpriteRenderer _arrowRenderer;
    [SerializeField]
    private SpriteRenderer _platformIconRenderer;

    /// <summary>
    /// Local Y values and arrow scale applied only by the tag setters, and only when the tagged
    /// player is not the local one.
    /// </summary>
    [SerializeField]
    private float _arrowPosY = 0.12f;
    [SerializeField]
    private Vector3 _arrowScale = new Vector3(0.35f, 0.35f, 0.35f);
    [SerializeField]
    private float _textSquadPosY = 0.35f;
    [SerializeField]
    private float _platformSquadPosY = 0.48f;

    /// <summary>
    /// -1 lies outside the 0–1 alpha range, so the first call with any normal alpha passes the
    /// equality check and writes.
    /// </summary>
    private float _prevTextAlpha = -1;
    private float _prevArrowAlpha = -1;
    private float _prevPlatformIconAlpha = -1;

    public override void SetText(string text) {
        // One call yields the font, its font asset and its material together. The asset shapes the
        // displayed string, and the font and material go onto the TextMesh and its Renderer as a
        // matched set.
        var (font, tmpFontAsset, material) = GetBestFont(text);
        _textMesh.text = GetRenderableString(tmpFontAsset, text);
        _textMesh.font = font;
        _textMesh.GetComponent<Renderer>().material = material;
    }
    protected override void SetTextAlpha(float alpha) {
        // Exact float comparison against the cached value: only a bit-identical alpha is skipped.
        if (_prevTextAlpha == alpha) {
            return;
        }

        // Color is a struct, so the alpha is changed on a copy and the whole colour written back.
        Color currentColor = _textMesh.color;
        currentColor.a = alpha;
        _textMesh.color = currentColor;
        _prevTextAlpha = alpha;
    }

    protected override void SetArrowAlpha(float alpha) {
        if (_prevArrowAlpha == alpha) {
            return;
        }

        _arrowRenderer.color = _arrowRenderer.color.WithAlpha(alpha);
        _prevArrowAlpha = alpha;
    }

    protected override void SetPlatformIconAlpha(float alpha) {
        // With no sprite the requested alpha is overridden to 0. An empty icon slot stays hidden
        // whatever the caller passes, and the 0 is what gets cached.
        if (_platformIconRenderer.sprite == null) {
            alpha = 0.0f;
        }

        if (_prevPlatformIconAlpha == alpha) {
            return;
        }

        _platformIconRenderer.color = _platformIconRenderer.color.WithAlpha(alpha);
        _prevPlatformIconAlpha = alpha;
    }

    public override void SetPartyMemberTag(bool isLocalPlayer) {
        // For the local player the sprite and scale are left as they are; only the always-show
        // flag changes.
        if (!isLocalPlayer) {
            _arrowRenderer.sprite = _partyArrowSprite;
            _arrowRenderer.transform.localScale = _arrowScale;
        }
        _alwaysShowArrow = true;
    }
    public override void SetSquadMemberTag(bool isLocalPlayer) {
        if (!isLocalPlayer) {
            // Only Y is replaced and X and Z keep their current values. For example, an arrow at
            // (0.1, 0.3, 0) moves to (0.1, 0.12, 0) with the default _arrowPosY.
            Vector3 arrowPosition = _arrowRenderer.transform.localPosition;
            _arrowRenderer.transform.localPosition = new Vector3(arrowPosition.x, _arrowPosY, arrowPosition.z);
            _arrowRenderer.transform.localScale = _arrowScale;
            _arrowRenderer.sprite = _squadArrowSprite;


            Vector3 textMeshPosition = _textMesh.transform.localPosition;
            _textMesh.transform.localPosition = new Vector3(textMeshPosition.x, _textSquadPosY, textMeshPosition.z);

            Vector3 platformIconPos = _platformIconRenderer.transform.localPosition;
            _platformIconRenderer.transform.localPosition = new Vector3(platformIconPos.x, _platformSquadPosY, platformIconPos.z);
        }
        _alwaysShowArrow = true;
    }

    /// <summary>
    /// The lookup takes the crossplay matchmaking setting as well as the platform id, so the same
    /// id can yield a different sprite or none.
    /// </summary>
    public override void SetPlatformIcon(string platformId) {
        bool crossplayEnabled = BrisaRa.GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
        Sprite icon = SpriteManager.Instance.GetPlatformIcon(platformId, crossplayEnabled);
        _platformIconRenderer.sprite = icon;
        // A null sprite hides the icon at once. A non-null sprite leaves the current alpha
        // untouched for the next SetPlatformIconAlpha call.
        if (icon == null) {
            SetPlatformIconAlpha(0.0f);
        }
    }
}
