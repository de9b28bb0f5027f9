/*
 * Drives a single camera-facing marker in the level editor's world space that can be reset and
 * reused. InitialiseUIObject fetches the camera, line renderer and mesh renderer once and stores
 * the marker's data asset; Update uses that camera, so initialisation has to come first.
 * UpdatePosition anchors the marker to a transmitter-receiver link (the midpoint, with a line
 * drawn between them), a lone transmitter or receiver, an IWorldSpaceUI object or GenericOwner, in
 * that priority, then adds an offset. Each frame the marker copies the camera's rotation and
 * scales with its distance from the camera. SetColourAndScale is throttled, and it swaps the
 * marker's texture to the valid, invalid or highlighted sprite that matches the editor colour
 * passed in.
 */
using System;
using FG.Common;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;


public class LevelEditorWorldSpaceUI : MonoBehaviour
{
    /// <summary>
    /// The shader property ID is looked up once and reused for every line colour change.
    /// </summary>
    private static readonly int _shaderColorId = Shader.PropertyToID("_Color");

    /// <summary>
    /// Fallback anchor, used by UpdatePosition only when no transmitter, receiver or IWorldSpaceUI
    /// is set.
    /// </summary>
    public Transform GenericOwner { get; set; }
    
    private LevelEditorWorldSpaceUIManager _worldSpaceUIManager;

    private LevelEditorWorldSpaceUIData _currentUIData;

    /// <summary>
    /// Guards FindComponents so components are fetched only once, even when InitialiseUIObject runs
    /// again on a reused marker.
    /// </summary>
    private bool _compFound;
    /// <summary>
    /// Set by each call that SetColourAndScale accepts; while true, Update multiplies the distance
    /// scale by the manager's hover multiplier.
    /// </summary>
    private bool _hoverScale;

    private MeshRenderer _renderer;
    private Camera _buildCamera;
    private LineRenderer _lineRenderer;
    private MaterialPropertyBlock _mpb;

    private LevelEditorTransmitter _transmitter;
    private LevelEditorActiveObjectBase _receiver;

    private IWorldSpaceUI _worldSpaceUI;
    /// <summary>
    /// Offset added to the anchor position; it is rotated by the anchor's rotation, except for
    /// links, where it is added as is.
    /// </summary>
    private Vector3 _givenLocalPos = Vector3.zero;

    /// <summary>
    /// Time of the last accepted SetColourAndScale call; with the 0.1 s minimum, calls arriving
    /// sooner are dropped unless skipTimeCheck is set.
    /// </summary>
    private float _lastSetColourAndScaleTime = 0f;
    private const float _MinSetColourAndScaleTime = 0.1f;
    
    public enum WorldSpaceUIType
    {
        None,
        ObjectLinkMarker,
        ObjectNoLinkMarker,
        TriggerMarker,
        ReceiverMarker,
        CameraVolumeMarker,
        Resize,
        MultiselectPivot,
        TriggerCappedMarker,
        ObjectOverlapping,
    };

    public bool IsOutlined { get; private set; }

    public WorldSpaceUIType CurrentType => Helpers.IsNull(_currentUIData) ? WorldSpaceUIType.None : _currentUIData.Type;
    public string SelectAudioEvent => Helpers.IsNull(_currentUIData) ? null : _currentUIData.SelectAudioEvent;
    public MeshRenderer Renderer => _renderer;
    public LevelEditorTransmitter Transmitter => _transmitter;
    public LevelEditorActiveObjectBase Receiver => _receiver;
    public IWorldSpaceUI WorldSpaceUI => _worldSpaceUI;
    public Vector3 GivenLocalPos => _givenLocalPos;

    /// <summary>
    /// Bounds on the distance-based scale applied in Update.
    /// </summary>
    private const float _MinWSUIScale = 0.25f;
    private const float _MaxWSUIScale = 2.5f;

    private void Start() {
        _worldSpaceUIManager = LevelEditorWorldSpaceUIManager.Instance;
    }

    /// <summary>
    /// Passing true hides the marker for play, and also hides the line for link markers only;
    /// passing false does nothing.
    /// </summary>
    public void StartPlayState(bool newState) {
        if (newState) {
            _renderer.enabled = false;
            if (_currentUIData.Type == WorldSpaceUIType.ObjectLinkMarker) _lineRenderer.enabled = false;
        }
    }

    public void StartBuildState(bool newState) {
        if (newState) {
            _renderer.enabled = true;
            if (_currentUIData.Type == WorldSpaceUIType.ObjectLinkMarker) _lineRenderer.enabled = true;
        }
    }

    /// <summary>
    /// Scale is distance / 300 clamped to [0.25, 2.5]: 150 units gives 0.5, 30 gives 0.1 raised to
    /// 0.25, and 1000 gives 3.33 capped at 2.5. The hover multiplier is applied after the clamp, so
    /// it can push the scale past 2.5.
    /// </summary>
    private void Update() {

        Transform camTransform = _buildCamera.transform;
        Transform currentTransform = transform;

        currentTransform.rotation = camTransform.rotation;

        float distance = Vector3.Distance(currentTransform.position, camTransform.position);

        float scale = Mathf.Clamp(distance / 300f, _MinWSUIScale, _MaxWSUIScale);
        if (_hoverScale) scale *= _worldSpaceUIManager.scaleMultiplierOnHover;

        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Repositions without touching colours, because ignoreColourChange is true.
    /// </summary>
    public void UpdateOffset(Vector3 newOffset)
    {
        _givenLocalPos = newOffset;
        UpdatePosition(false, true);
    }
    
    /// <summary>
    /// The line is enabled and drawn only when both ends and a line renderer exist; it runs from
    /// the transmitter's centre plus its transmitter offset to the receiver's centre. Passing nulls
    /// leaves the line's enabled state as it was.
    /// </summary>
    public void SetTransmitterAndReceiver(LevelEditorTransmitter transmitter, LevelEditorActiveObjectBase receiver)
    {
        _transmitter = transmitter;
        _receiver = receiver;

        if (Helpers.IsNotNull(_transmitter) && Helpers.IsNotNull(_receiver) && Helpers.IsNotNull(_lineRenderer))
        {
            _lineRenderer.enabled = true;
            _lineRenderer.SetPosition(0, _transmitter.placeableObject.GetCenteredPosition() + _transmitter.placeableObject.GetTransmitterOffset());
            _lineRenderer.SetPosition(1, _receiver._placeableObject.GetCenteredPosition());
        }
    }

    public void SetWorldSpaceUI(IWorldSpaceUI objInterface)
    {
        _worldSpaceUI = objInterface;
    }
    
    /// <summary>
    /// Returns the marker to a neutral state before reuse. The final colour call is not exempt from
    /// the 0.1 s throttle, so it takes effect only if enough time has passed since the last
    /// accepted call.
    /// </summary>
    public void ResetMarker()
    {
        SetTransmitterAndReceiver(null, null);
        SetWorldSpaceUI(null);
        _givenLocalPos = Vector3.zero;
        GenericOwner = null;

        if (Helpers.IsNotNull(gameObject))
        {
            gameObject.SetActive(false);
        }

        SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid, false, false, false, false, false);
    }
    
    /// <summary>
    /// The first present anchor wins. For a link the marker sits halfway between the transmitter
    /// point and the receiver centre. For other anchors the offset is rotated first: an anchor at
    /// the origin turned 90° about Y with offset (1,0,0) puts the marker at (0,0,-1). With no
    /// anchor at all, the position is just the offset.
    /// </summary>
    public void UpdatePosition(bool valid, bool ignoreColourChange = false)
    {
        Vector3 newPosition = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        
        bool performSimpleAddition = true;

        if (Helpers.IsNotNull(_transmitter) && Helpers.IsNotNull(_receiver))
        {
            newPosition = 0.5f * (_transmitter.placeableObject.GetCenteredPosition() + _transmitter.placeableObject.GetTransmitterOffset() + _receiver._placeableObject.GetCenteredPosition());
            performSimpleAddition = false;
        }
        else if(Helpers.IsNotNull(_transmitter))
        {
            newPosition = _transmitter.placeableObject.GetCenteredPosition() + _transmitter.placeableObject.GetTransmitterOffset();
            rotation = _transmitter.placeableObject.transform.rotation;

        }
        else if(Helpers.IsNotNull(_receiver))
        {
            newPosition = _receiver._placeableObject.GetCenteredPosition();
            rotation = _receiver._placeableObject.transform.rotation;
        }
        else if (Helpers.IsNotNull(_worldSpaceUI))
        {
            newPosition = _worldSpaceUI.gameObject.transform.position;
            rotation = _worldSpaceUI.gameObject.transform.rotation;
        }
        else if (Helpers.IsNotNull(GenericOwner))
        {
            newPosition = GenericOwner.position;
            rotation = GenericOwner.rotation;
        }
        
        if (performSimpleAddition)
        {
            newPosition += rotation * _givenLocalPos;
        }
        else
        {
            newPosition += _givenLocalPos;
        }
        
        gameObject.transform.position = newPosition;

        // For links, the line endpoints follow the moved objects. Unless colours are ignored, the
        // marker colour comes from the valid argument and the line colour comes from whether the
        // transmitter can connect to the receiver.
        if (Helpers.IsNotNull(_transmitter) && Helpers.IsNotNull(_receiver) && Helpers.IsNotNull(_lineRenderer))
        {
            _lineRenderer.SetPosition(0, _transmitter.placeableObject.GetCenteredPosition() + _transmitter.placeableObject.GetTransmitterOffset());
            _lineRenderer.SetPosition(1, _receiver._placeableObject.GetCenteredPosition());

            if (!ignoreColourChange)
            {
                Color spriteColour = valid ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;
                Color lineColour = _transmitter.CanConnect(_receiver) ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;;

                SetColourAndScale(spriteColour);
                SetLineColour(lineColour);
            }
        }
    }

    /// <summary>
    /// The existing block is read first, so other per-renderer properties survive and only the
    /// colour is overwritten; property blocks change this renderer without touching the shared
    /// material.
    /// </summary>
    private void SetLineColour(Color lineColor)
    {
        if (Helpers.IsNotNull(_lineRenderer))
        {
            _lineRenderer.GetPropertyBlock(_mpb);
            _mpb.SetColor(_shaderColorId, lineColor);
            _lineRenderer.SetPropertyBlock(_mpb);
        }
    }

    /// <summary>
    /// Must run before Update and before any colour call, since they use the camera, renderer and
    /// data set here. The property block is created only when a line renderer exists; without one,
    /// SetLineColour does nothing.
    /// </summary>
    public void InitialiseUIObject(LevelEditorWorldSpaceUIData data)
    {
        FindComponents();

        _currentUIData = data;

        if (Helpers.IsNotNull(_lineRenderer))
        {
            _mpb = new MaterialPropertyBlock();
            SetLineColour(LevelEditorOutlineManager.Instance.ColorInHandAndValid);
            _lineRenderer.enabled = false;
            _lineRenderer.startWidth = 0.5f;
            _lineRenderer.endWidth = 0.5f;
        }
    }

    /// <summary>
    /// The mesh renderer starts hidden; StartBuildState is what shows it.
    /// </summary>
    private void FindComponents()
    {
        if(!_compFound)
        {
            _buildCamera = LevelEditorManager.Instance.Camera.Controller._camera;
            _lineRenderer = GetComponent<LineRenderer>();
            _renderer = GetComponentInChildren<MeshRenderer>();

            _renderer.enabled = false;
            
            _compFound = true;
        }
    }

    /// <summary>
    /// Throttle example: accepted at t=1.00, dropped at 1.05, accepted at 1.12. The timestamp and
    /// hover flag are updated before the fromRaycast check, so a raycast call on a type that does
    /// not recolour on highlight still resets the throttle and sets hover scaling.
    /// </summary>
    public void SetColourAndScale(Color colour, bool scale = false, bool fromRaycast = false, bool skipColourCheck = false, bool playHoverAudio = false, bool skipTimeCheck = false)
    {
        var time = Time.time;
        var dt = time - _lastSetColourAndScaleTime;

        if (!skipTimeCheck && dt < _MinSetColourAndScaleTime)
        {
            return;
        }
        
        _lastSetColourAndScaleTime = time;
        _hoverScale = scale;

        if(fromRaycast)
        {
            if(!ColourOnHighlight())
            {
                return;
            }
        }
        
        if(_currentUIData.AffectLineRenderer)
        {
            SetLineColour(colour);
        }
        SetSprite(colour, skipColourCheck);

        if(playHoverAudio && !string.IsNullOrEmpty(_currentUIData.HoverAudioEvent))
        {
            AudioManager.PlayOneShot(_currentUIData.HoverAudioEvent);
        }
    }

    /// <summary>
    /// Only the four editor colours and the skip flag pick a sprite; any other colour leaves the
    /// texture unchanged. The changeSprite checks avoid reassigning the texture the material
    /// already has.
    /// </summary>
    private void SetSprite(Color colour, bool skipColourCheck = false)
    {
        if(_currentUIData)
        {
            Sprite outputSprite = null;

            bool hasHighlightedInvalid = Helpers.IsNotNull(_currentUIData.UIInvalidHighlighted);
            bool changeSprite = false;

            Texture currentTexture = _renderer.material.mainTexture;
            
            if (skipColourCheck)
            {
                changeSprite = true;

                // The highlighted variant follows the current state: valid-highlighted if the
                // texture is currently the valid one, otherwise invalid-highlighted.
                if (hasHighlightedInvalid)
                    outputSprite = _renderer.material.mainTexture == _currentUIData.UIValid.texture ? _currentUIData.UIValidHighlighted : _currentUIData.UIInvalidHighlighted;
                else
                {
                    outputSprite = _currentUIData.UIValidHighlighted;
                }
            }
            else if (colour == LevelEditorOutlineManager.Instance.ColorHover)
            {
                if (hasHighlightedInvalid)
                {
                    // && binds tighter than ||, so the texture changes when there is none or when
                    // it is neither highlighted variant.
                    changeSprite = Helpers.IsNull(currentTexture) || currentTexture != _currentUIData.UIValidHighlighted.texture && currentTexture != _currentUIData.UIInvalidHighlighted.texture;
                    outputSprite = _renderer.material.mainTexture == _currentUIData.UIValid.texture ? _currentUIData.UIValidHighlighted : _currentUIData.UIInvalidHighlighted;
                }
                else
                {
                    changeSprite = Helpers.IsNull(currentTexture) || currentTexture != _currentUIData.UIValidHighlighted.texture;
                    outputSprite = _currentUIData.UIValidHighlighted;
                }
            }
            else if (colour == LevelEditorOutlineManager.Instance.ColorInHandAndValid)
            {
                changeSprite = Helpers.IsNull(currentTexture) || currentTexture != _currentUIData.UIValid.texture;
                outputSprite = _currentUIData.UIValid;
            }
            else if (colour == LevelEditorOutlineManager.Instance.ColorInHandAndInvalid)
            {
                changeSprite = Helpers.IsNull(currentTexture) || currentTexture != _currentUIData.UIInvalid.texture;
                outputSprite = _currentUIData.UIInvalid;
            }

            if (changeSprite)
            {
                _renderer.material.mainTexture = outputSprite.texture;
            }
        }
    }

    /// <summary>
    /// Outlines each anchored object in the hover colour; IsOutlined records the request even when
    /// no anchor is set.
    /// </summary>
    public void SetOutlined(bool outlined)
    {
        if (Helpers.IsNotNull(_transmitter))
        {
            _transmitter.placeableObject.SetOutlined(outlined, LevelEditorOutlineManager.Instance.ColorHover);
        }
        if (Helpers.IsNotNull(_receiver))
        {
            _receiver._placeableObject.SetOutlined(outlined, LevelEditorOutlineManager.Instance.ColorHover);
        }

        IsOutlined = outlined;
    }

    /// <summary>
    /// The same five types as ColourOnHighlight; DisplayDescription lists these types minus
    /// ObjectLinkMarker.
    /// </summary>
    public bool IsInteractable()
    {
        return _currentUIData.Type == WorldSpaceUIType.ObjectLinkMarker ||
               _currentUIData.Type == WorldSpaceUIType.TriggerMarker ||
               _currentUIData.Type == WorldSpaceUIType.TriggerCappedMarker ||
               _currentUIData.Type == WorldSpaceUIType.Resize ||
               _currentUIData.Type == WorldSpaceUIType.CameraVolumeMarker;
    }

    private bool ColourOnHighlight()
    {
        return _currentUIData.Type == WorldSpaceUIType.ObjectLinkMarker ||
               _currentUIData.Type == WorldSpaceUIType.Resize || 
               _currentUIData.Type == WorldSpaceUIType.CameraVolumeMarker ||
               _currentUIData.Type == WorldSpaceUIType.TriggerMarker ||
               _currentUIData.Type == WorldSpaceUIType.TriggerCappedMarker;
    }

    public bool DisplayDescription()
    {
        return _currentUIData.Type == WorldSpaceUIType.TriggerMarker ||
               _currentUIData.Type == WorldSpaceUIType.TriggerCappedMarker ||
               _currentUIData.Type == WorldSpaceUIType.CameraVolumeMarker || _currentUIData.Type == WorldSpaceUIType.Resize;
    }

    /// <summary>
    /// Looks up transmitter, then receiver, then a placeable component on the IWorldSpaceUI object,
    /// and returns null when none yields one.
    /// </summary>
    public PlaceableVariant_Base GetBaseObjectData()
    {
        if (Helpers.IsNotNull(_transmitter))
        {
            return _transmitter.placeableObject.ObjectData;
        }

        if (Helpers.IsNotNull(_receiver))
        {
            return _receiver._placeableObject.ObjectData;
        }

        if (Helpers.IsNotNull(_worldSpaceUI))
        {
            var component = _worldSpaceUI.gameObject.GetComponent<LevelEditorPlaceableObject>();

            if (Helpers.IsNotNull(component))
            {
                return component.ObjectData;
            }
        }

        return null;
    }

    public LevelEditorPlaceableObject GetPlaceable()
    {
        if (Helpers.IsNotNull(_transmitter))
        {
            return _transmitter.placeableObject;
        }

        if (Helpers.IsNotNull(_receiver))
        {
            return _receiver._placeableObject;
        }

        if (Helpers.IsNotNull(_worldSpaceUI))
        {
            return _worldSpaceUI.gameObject.GetComponent<LevelEditorPlaceableObject>();
        }

        return null;
    }

    /// <returns>Returns true if you should proceed in whatever called this.</returns>
    public bool OnSelected()
    {
        // The select sound plays before the type check, for every marker type that has an event
        // set.
        if (!string.IsNullOrEmpty(_currentUIData.SelectAudioEvent))
        {
            AudioManager.PlayOneShot(_currentUIData.SelectAudioEvent);
        }

        if (Helpers.IsNotNull(_currentUIData))
        {
            switch (_currentUIData.Type)
            {
                case WorldSpaceUIType.Resize:
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    /// <summary>
    /// Only Resize markers act, forwarding themselves to their owning IWorldSpaceUI; every other
    /// type does nothing here.
    /// </summary>
    public void OnInteracted()
    {
        if (Helpers.IsNotNull(_currentUIData))
        {
            switch (_currentUIData.Type)
            {
                case WorldSpaceUIType.Resize:
                {
                    if (Helpers.IsNotNull(WorldSpaceUI))
                    {
                        WorldSpaceUI.OnUIInteracted(this);
                    }
                }
                break;
            }
        }
    }
}
