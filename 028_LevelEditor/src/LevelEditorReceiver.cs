/*
 * Shows a world-space marker on a placed object that transmitters can link to, and keeps that
 * marker in step with the editor's linking mode. Reticle mode broadcasts and hover callbacks
 * update the linking and hover flags. Those callbacks, and the selection callbacks, then rebuild
 * the marker through RefreshWorldSpaceUI, which picks the expected marker type, swaps the icon if
 * needed and recolours it. Start must run before the marker can show, because it fetches the
 * active object the marker is attached to; until then RefreshWorldSpaceUI draws nothing.
 */
using System;
using Events;
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// Receiver components are attached to objects that are capable of being triggered by a transmitter. Typically this would be my an active Object attached to a prefab in the level editor.
/// </summary>
public class LevelEditorReceiver : LevelEditorObjectInteraction
{
    [Header("Dependencies")]
    [SerializeField]
    private LevelEditorPlaceableObject _placeableObject;

    private LevelEditorActiveObjectBase _activeObjectBase;

    private bool _isReticleAttemptingLink;
    private bool _isReticleHoveringOverSelf;

    private LevelEditorTransmitter _currentLinkSourceTransmitter;
    private LevelEditorWorldSpaceUI _spawnedWorldSpaceUI;
    private LevelEditorDrawableData _drawableData;

    void Awake()
    {
        _drawableData = GetComponent<LevelEditorDrawableData>();
        // Registered in Awake and removed in OnDestroy, so mode changes reach this receiver for
        // its whole lifetime, even before Start has found the active object.
        Broadcaster.Instance.Register<LevelEditorReticleModeChangedEvent>(OnReticleModeChanged);
    }

    void OnDestroy()
    {
        Broadcaster.Instance.Deregister<LevelEditorReticleModeChangedEvent>(OnReticleModeChanged);
    }
    
    void Start()
    {
        GDbg.assert(_placeableObject != null, "Expected _placeableObject in LevelEditorReceiver component", gameObject);
        // The marker is attached to this first active object, and RefreshWorldSpaceUI draws
        // nothing while it is null.
        _activeObjectBase = _placeableObject.GetFirstActiveAOB();
        GDbg.assert(_activeObjectBase != null,
            "Expected parent LevelEditorPlaceableObject component to contain at least one Active Object Base. This is needed to support some Receiver functionality.", gameObject);

        RefreshWorldSpaceUI();
    }

    private void OnReticleModeChanged(LevelEditorReticleModeChangedEvent evt)
    {    
        // Receivers whose placeable object is missing or cannot receive broadcasts ignore mode
        // changes.
        if (!Helpers.IsNotNull(_placeableObject))
        {
            return;
        }

        if (!_placeableObject.CanReceiveBroadcast())
        {
            return;
        }

        // Only changes into or out of Linking go further; a change between two other modes returns
        // here.
        if (evt.NewMode != LevelEditorStateReticleBase.ReticleMode.Linking && evt.PreviousMode != LevelEditorStateReticleBase.ReticleMode.Linking)
        {
            return;
        }

        // When leaving Linking, the transmitter that was being linked is reset to its non-preview
        // look, since OnObjectHover may have left it showing a successful-connection preview.
        if (_currentLinkSourceTransmitter != null && evt.PreviousMode == LevelEditorStateReticleBase.ReticleMode.Linking)
        {
            _currentLinkSourceTransmitter.RefreshWorldSpaceUI(false, false);
        }

        _isReticleAttemptingLink = evt.NewMode == LevelEditorStateReticleBase.ReticleMode.Linking;

        var currentState = LevelEditorManager.Instance.GetCurrentState<LevelEditorStateReticle>();
        // Cleared outside Linking so the hover callbacks stop previewing against a stale
        // transmitter.
        _currentLinkSourceTransmitter = _isReticleAttemptingLink && currentState != null
            ? currentState.CurrentlyLinkingSourceTransmitter
            : null;

        // Resizing through the drawable data is switched off for the duration of linking and
        // switched back on when linking ends.
        SetResizingEnabled(!_isReticleAttemptingLink);

        RefreshWorldSpaceUI();
    }

    private void RefreshWorldSpaceUI()
    {
        var worldSpaceUI = LevelEditorWorldSpaceUIManager.Instance;

        var willDisplayUI = Helpers.IsNotNull(worldSpaceUI) &&
                            Helpers.IsNotNull(_activeObjectBase) && 
                            Helpers.IsNotNull(_placeableObject) && 
                            _placeableObject.CanReceiveBroadcast();

        if (willDisplayUI)
        {
            var spawnedElementType = _spawnedWorldSpaceUI != null ? _spawnedWorldSpaceUI.CurrentType : LevelEditorWorldSpaceUI.WorldSpaceUIType.None;

            GetExpectedWorldSpaceUIType(out var expectedUIType);

            SwapWorldSpaceUIIcon(spawnedElementType, expectedUIType);

            // The same in-hand-and-valid colour is used whatever marker type is shown.
            var outlineColor = LevelEditorOutlineManager.Instance.ColorInHandAndValid;
            SetWorldSpaceUIColor(outlineColor);
        }
    }

    /// <summary>
    /// Method code is inherited from LevelEditorObjectInteraction
    /// </summary>
    public override void OnObjectHover()
    {
        _isReticleHoveringOverSelf = true;

        // Previews a successful link on the transmitter only when this object could accept a
        // connection from it.
        if (_currentLinkSourceTransmitter && _placeableObject.CanConnectToTransmitter(_currentLinkSourceTransmitter))
        {
            _currentLinkSourceTransmitter.RefreshWorldSpaceUI(true, false);
        }

        RefreshWorldSpaceUI();
    }

    /// <summary>
    /// Method code is inherited from LevelEditorObjectInteraction
    /// </summary>
    public override void OnObjectHoverOff()
    {
        // Undoes the preview from OnObjectHover under the same condition, before the marker is
        // rebuilt without the hover flag.
        _isReticleHoveringOverSelf = false;

        if (_currentLinkSourceTransmitter && _placeableObject.CanConnectToTransmitter(_currentLinkSourceTransmitter))
        {
            _currentLinkSourceTransmitter.RefreshWorldSpaceUI(false, false);
        }

        RefreshWorldSpaceUI();
    }

    /// <summary>
    /// Method code is inherited from LevelEditorObjectInteraction
    /// </summary>
    public override void OnObjectSelected()
    {
        RefreshWorldSpaceUI();
    }

    /// <summary>
    /// Method code is inherited from LevelEditorObjectInteraction
    /// </summary>
    public override void OnObjectDeselected()
    {
        RefreshWorldSpaceUI();
    }

    /// <summary>
    /// Method code is inherited from LevelEditorObjectInteraction
    /// </summary>
    public override void OnUIInteracted(LevelEditorWorldSpaceUI uiSelected)
    {
    }

    private void SetWorldSpaceUIColor(Color color)
    {
        if (_spawnedWorldSpaceUI != null)
        {
            _spawnedWorldSpaceUI.SetColourAndScale(color, false, false, false, false, true);
        }
    }

    private void SwapWorldSpaceUIIcon(LevelEditorWorldSpaceUI.WorldSpaceUIType currentUIType, LevelEditorWorldSpaceUI.WorldSpaceUIType expectedUIType)
    {
        if (currentUIType != expectedUIType)
        {
            if (_spawnedWorldSpaceUI != null)
            {
                LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(null, _activeObjectBase,
                    _placeableObject.alwaysShowUIType, LevelEditorWorldSpaceUI.WorldSpaceUIType.None);
                _spawnedWorldSpaceUI = null;
            }
        }

        // A None expectation leaves no widget in place; any other type makes the manager create
        // one for the active object.
        if (expectedUIType != LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
        {
            _spawnedWorldSpaceUI = LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(expectedUIType,
                null, _activeObjectBase, default, true);
        }
    }

    private void GetExpectedWorldSpaceUIType(out LevelEditorWorldSpaceUI.WorldSpaceUIType expectedUI)
    {
        expectedUI = LevelEditorWorldSpaceUI.WorldSpaceUIType.None;

        // For example, while linking and hovering with a compatible transmitter, an object with no
        // links yet gets ReceiverMarker; linking without hovering gives ObjectNoLinkMarker, and
        // outside linking with no links the result stays None.
        var canConnectToSourceTransmitter = _isReticleAttemptingLink && _isReticleHoveringOverSelf && _placeableObject.CanConnectToTransmitter(_currentLinkSourceTransmitter);

        var isHasLinkedTransmitters = _activeObjectBase.LinkedTransmitters.Count > 0 || canConnectToSourceTransmitter;

        if (isHasLinkedTransmitters)
        {
            expectedUI = LevelEditorWorldSpaceUI.WorldSpaceUIType.ReceiverMarker;
        }
        else if (_isReticleAttemptingLink)
        {
            expectedUI = LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker;
        }
    }

    private void SetResizingEnabled(bool enabled)
    {
        if (Helpers.IsNotNull(_drawableData))
        {
            _drawableData.Interactable = enabled;
        }
    }
}
