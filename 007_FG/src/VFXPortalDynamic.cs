/*
 * Dresses a portal renderer for one of five variants by writing ring colour, icon background, icon
 * texture and blocked-state values into a property block. Indices 0 to 3 pick the blue, red, green
 * or yellow set and also write the shared blocked set; index 4 writes only the blocked properties
 * from the evil set and forces blocked activation on. Because of ExecuteInEditMode, Start also
 * runs in the editor and applies the _test index, so the serialized fields can be previewed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VFXPortalDynamic : MonoBehaviour
{
    // Materials
    private Material _portalmat;
    private MaterialPropertyBlock _block;
    private Renderer _renderer;

    [SerializeField] private Color _bluering;
    [SerializeField] private Color _redring;
    [SerializeField] private Color _greenring;
    [SerializeField] private Color _yellowring;
    [SerializeField] private Color _blockring;
    [SerializeField] private Color _evilring;

    [SerializeField] private Color _bluebackground;
    [SerializeField] private Color _redbackground;
    [SerializeField] private Color _greenbackground;
    [SerializeField] private Color _yellowbackground;
    [SerializeField] private Color _blockbackground;
    [SerializeField] private Color _evilbackground;

    /// <summary>
    /// These go to _IconTexture, while _blockicon and _evilicon go to _BlockedIconTexture.
    /// </summary>
    [SerializeField] private Texture2D _blueicon;
    [SerializeField] private Texture2D _redicon;
    [SerializeField] private Texture2D _greenicon;
    [SerializeField] private Texture2D _yellowicon;
    [SerializeField] private Texture2D _blockicon;
    [SerializeField] private Texture2D _evilicon;

    /// <summary>
    /// Written to _BlockedActivation for indices 0 to 3; index 4 ignores it and uses 1.
    /// </summary>
    [SerializeField] private float _blocked;
    /// <summary>
    /// Written to _BackfaceLerpToggle by every variant.
    /// </summary>
    [SerializeField] private float _backface;
    /// <summary>
    /// Variant index applied in Start.
    /// </summary>
    [SerializeField] private int _test;

    void Start()
    {
        // Create material property block
        _block = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
        SetPortalVFX(_test);
    }

    /// <summary>
    /// Rebuilds the block and re-fetches the renderer on each call, so it works even before Start
    /// has run. An index outside 0 to 4 matches no branch and leaves the renderer untouched; the
    /// checks are separate ifs, but only one value can match.
    /// </summary>
    public void SetPortalVFX(int portalcolors)
    {
        // Create material property block
        _block = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();

        if (portalcolors == 0)
        {
            // Reading the existing block first keeps any properties this branch does not set.
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_RingColour", _bluering);
            _block.SetColor("_IconBackgroundColour", _bluebackground);
            _block.SetTexture("_IconTexture", _blueicon);
            _block.SetColor("_BlockedRingColour", _blockring);
            _block.SetColor("_BlockedIconBackgroundColour", _blockbackground);
            // The blocked background uses the same colour as the blocked icon background.
            _block.SetColor("_BlockedBackgroundColour", _blockbackground);
            _block.SetTexture("_BlockedIconTexture", _blockicon);
            _block.SetFloat("_BlockedActivation", _blocked);
            _block.SetFloat("_BackfaceLerpToggle", _backface);
            _renderer.SetPropertyBlock(_block);
        }
        // Same writes as index 0, with the red set.
        if (portalcolors == 1)
        {
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_RingColour", _redring);
            _block.SetColor("_IconBackgroundColour", _redbackground);
            _block.SetTexture("_IconTexture", _redicon);
            _block.SetColor("_BlockedRingColour", _blockring);
            _block.SetColor("_BlockedIconBackgroundColour", _blockbackground);
            _block.SetColor("_BlockedBackgroundColour", _blockbackground);
            _block.SetTexture("_BlockedIconTexture", _blockicon);
            _block.SetFloat("_BlockedActivation", _blocked);
            _block.SetFloat("_BackfaceLerpToggle", _backface);
            _renderer.SetPropertyBlock(_block);
        }
        if (portalcolors == 2)
        {
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_RingColour", _greenring);
            _block.SetColor("_IconBackgroundColour", _greenbackground);
            _block.SetTexture("_IconTexture", _greenicon);
            _block.SetColor("_BlockedRingColour", _blockring);
            _block.SetColor("_BlockedIconBackgroundColour", _blockbackground);
            _block.SetColor("_BlockedBackgroundColour", _blockbackground);
            _block.SetTexture("_BlockedIconTexture", _blockicon);
            _block.SetFloat("_BlockedActivation", _blocked);
            _block.SetFloat("_BackfaceLerpToggle", _backface);
            _renderer.SetPropertyBlock(_block);
        }
        if (portalcolors == 3)
        {
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_RingColour", _yellowring);
            _block.SetColor("_IconBackgroundColour", _yellowbackground);
            _block.SetTexture("_IconTexture", _yellowicon);
            _block.SetColor("_BlockedRingColour", _blockring);
            _block.SetColor("_BlockedIconBackgroundColour", _blockbackground);
            _block.SetColor("_BlockedBackgroundColour", _blockbackground);
            _block.SetTexture("_BlockedIconTexture", _blockicon);
            _block.SetFloat("_BlockedActivation", _blocked);
            _block.SetFloat("_BackfaceLerpToggle", _backface);
            _renderer.SetPropertyBlock(_block);
        }
        // Ring, icon background and icon texture are not written here, so they keep the values
        // read from the renderer's current block, for example those left by an earlier call with
        // index 0 to 3.
        if (portalcolors == 4)
        {
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_BlockedRingColour", _evilring); //Blocked Colors
            _block.SetColor("_BlockedIconBackgroundColour", _evilbackground); //Blocked Colors
            _block.SetColor("_BlockedBackgroundColour", _evilbackground);
            _block.SetTexture("_BlockedIconTexture", _evilicon);
            // Forced on regardless of _blocked.
            _block.SetFloat("_BlockedActivation", 1);
            _block.SetFloat("_BackfaceLerpToggle", _backface);
            _renderer.SetPropertyBlock(_block);
        }
    }

    private void Update()
    {
        
    }
}
