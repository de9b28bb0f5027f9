using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Linq;
using FG.Common;
using FG.Common.CMS;
using ScriptableObjects;
using Albenia.Framework;
using Object = UnityEngine.Object;
using Albenia.Framework.ExtensionMethods;
using Levels.Obstacles;

public class LevelEditorWorldSpaceUIManager : MonoBehaviour
{
    #region Variables
    [SerializeField] List<LevelEditorWorldSpaceUIData> _uiItems = new List<LevelEditorWorldSpaceUIData>();

    [Header("Settings")]
    public float scaleMultiplierOnHover = 1.33f;
    [SerializeField] private GameObject _worldSpaceUIPrefab;
    readonly List<MeshRendererDist> _renderersDist = new List<MeshRendererDist>();
    static LevelEditorWorldSpaceUIManager _instance;
    List<LevelEditorWorldSpaceUI> _activeWorldSpaceUIElements = new List<LevelEditorWorldSpaceUI>();
    List<LevelEditorWorldSpaceUI> _unusedWorldSpaceUIElements = new List<LevelEditorWorldSpaceUI>();
    Vector3 _lastCamPos = Vector3.zero;
    private CameraEvent _camEvent = CameraEvent.BeforeImageEffects;
    private CommandBuffer _worldSpaceUICommandBuffer;
    public CommandBuffer WorldSpaceUIBuffer => _worldSpaceUICommandBuffer;
    public CameraEvent WorldSpaceUICamEvent => _camEvent;
    private bool _commandBufferAdded;
    
    struct MeshRendererDist
    {
        public readonly MeshRenderer meshRenderer;
        public float distance;
        public MeshRendererDist(MeshRenderer rend, float dist)
        {
            meshRenderer = rend;
            distance = dist;
        }
    }

    private LevelEditorWorldSpaceUIData GetUIItemData(LevelEditorWorldSpaceUI.WorldSpaceUIType type)
    {
        foreach (var item in _uiItems)
        {
            if (item.Type == type)
            {
                return item;
            }
        }

        return null;
    }
    #endregion

    #region Properties

    public static LevelEditorWorldSpaceUIManager Instance
    {
        get { return _instance; }
    }

    #endregion

    #region Main

    private void Awake()
    {
        _instance = this;
        _worldSpaceUICommandBuffer = new CommandBuffer();
        _worldSpaceUICommandBuffer.name = "World Space UI";
    }
    #endregion

    #region Add And Remove Objects

    /// <summary>
    /// Requests a transmitter or receiver world space UI item
    /// </summary>
    public LevelEditorWorldSpaceUI CreateObjectWorldSpaceUI(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType,
        LevelEditorTransmitter transmitter,
        LevelEditorActiveObjectBase receiver,
        Vector3 givenOffset = default,
        bool remakeCB = true)
    {
        foreach (LevelEditorWorldSpaceUI existingMarker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(existingMarker) && existingMarker.CurrentType == uiType)
            {
                bool markerMatches = false;
                
                if (transmitter.IsNotNull() && receiver.IsNotNull() && existingMarker.Receiver.IsNotNull() &&
                    existingMarker.Transmitter.IsNotNull())
                {
                    markerMatches = existingMarker.Transmitter == transmitter &&
                                    existingMarker.Receiver == receiver &&
                                    transmitter.placeableObject ==
                                    existingMarker.Transmitter.placeableObject;
                }
                else if (transmitter.IsNotNull() && existingMarker.Transmitter.IsNotNull())
                {
                    markerMatches = transmitter == existingMarker.Transmitter ||
                                    transmitter.placeableObject ==
                                    existingMarker.Transmitter.placeableObject;
                }
                else if (receiver.IsNotNull() && existingMarker.Receiver.IsNotNull())
                {
                    markerMatches = receiver == existingMarker.Receiver ||
                                    receiver._placeableObject ==
                                    existingMarker.Receiver._placeableObject;
                }
                
                if (markerMatches && existingMarker.GivenLocalPos == givenOffset)
                {
                    return existingMarker;
                }
            }
        }
        
        return CreateNewMarker(uiType, transmitter, receiver, null, givenOffset, remakeCB);
    }

    /// <summary>
    /// Requests a world space UI on an object interaction type. Useful for things such as boulders where the
    /// receiver is not persistently known
    /// </summary>
    public LevelEditorWorldSpaceUI CreateObjectWorldSpaceUI(
    LevelEditorWorldSpaceUI.WorldSpaceUIType uiType,
    LevelEditorObjectInteraction objectInteraction,
    Vector3 givenOffset = default, bool remakeCB = true)
    {
        if (objectInteraction.IsNotNull())
        {
            foreach (LevelEditorWorldSpaceUI existingMarker in _activeWorldSpaceUIElements)
            {
                if (Helpers.IsNotNull(existingMarker) && existingMarker.CurrentType == uiType)
                {
                    if (existingMarker.Transmitter.IsNull() && existingMarker.Receiver.IsNull() &&
                        existingMarker.WorldSpaceUI.IsNotNull() &&
                        existingMarker.WorldSpaceUI.gameObject == objectInteraction.gameObject && existingMarker.GivenLocalPos == givenOffset)
                    {
                        existingMarker.gameObject.SetActive(true);
                        return existingMarker;
                    }
                }
            }
        }
        
        return CreateNewMarker(uiType, null, null, objectInteraction, givenOffset, remakeCB);
    }



    /// <summary>
    /// Requests a world space UI that doesn't refer to a transmitter or a receiver.
    /// This attaches the WSUI to the given transform.
    /// Useful for things such as the Adjust Manipulator, which isn't an active object.
    /// </summary>
    public LevelEditorWorldSpaceUI CreateObjectWorldSpaceUI(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType, Transform baseTransform
       )
    {
        foreach (LevelEditorWorldSpaceUI marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.CurrentType == uiType && marker.GenericOwner == baseTransform)
            {
                return marker;
            }
        }

        return CreateNewMarker(uiType, baseTransform);
    }

    public LevelEditorWorldSpaceUI CreateObjectWorldSpaceUI(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType, Transform baseTransform, Vector3 position
        )
    {
        foreach (LevelEditorWorldSpaceUI marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.CurrentType == uiType && marker.GenericOwner == baseTransform)
            {
                marker.gameObject.transform.position = position;
                return marker;
            }
        }

        return CreateNewMarker(uiType, baseTransform, position);
    }
    
    

    private LevelEditorWorldSpaceUI CreateNewMarker(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType,
        Transform baseTransform
    )
    {
        Vector3 position = baseTransform.position;
        
        //Create new marker as normal, but set parent
        LevelEditorWorldSpaceUI marker = GetUIOfType(uiType);

        if (Helpers.IsNotNull(marker))
        {
            marker.UpdateOffset(Vector3.zero);
            marker.gameObject.transform.position = position;
            marker.gameObject.SetActive(true);
            marker.GenericOwner = baseTransform;
        }
        return marker;
    }

    private LevelEditorWorldSpaceUI CreateNewMarker(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType,
        Transform baseTransform,
        Vector3 position
    )
    {
        //Create new marker as normal, but set parent
        LevelEditorWorldSpaceUI marker = GetUIOfType(uiType);

        if (Helpers.IsNotNull(marker))
        {
            marker.UpdateOffset(Vector3.zero);
            marker.gameObject.transform.position = position;
            marker.gameObject.SetActive(true);
            marker.GenericOwner = baseTransform;
            marker.Renderer.enabled = true;
        }
        return marker;
    }
    
    private LevelEditorWorldSpaceUI CreateNewMarker(
        LevelEditorWorldSpaceUI.WorldSpaceUIType uiType, 
        LevelEditorTransmitter transmitter, 
        LevelEditorActiveObjectBase receiver, 
        LevelEditorObjectInteraction objectInteraction, 
        Vector3 givenOffset, 
        bool remakeCB)
    {
        Vector3 position;
        Quaternion dirRot = Quaternion.identity;
        switch (uiType)
        {
            default:
                if (transmitter.IsNotNull())
                {
                    position = transmitter.placeableObject.GetCenteredPosition() + transmitter.placeableObject.GetTransmitterOffset();
                    dirRot = transmitter.placeableObject.transform.rotation;
                }
                else if (receiver.IsNotNull())
                {
                    position = receiver._placeableObject.GetCenteredPosition();
                    dirRot = receiver._placeableObject.transform.rotation;
                }
                else
                {
                    position = objectInteraction.transform.position;
                    dirRot = objectInteraction.gameObject.transform.rotation;
                }
                break;
            
            case LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker:
                //Position is midpoint of transmitter and receiver. 
                if (transmitter.IsNotNull() && transmitter.placeableObject.IsNotNull() && receiver.IsNotNull() && receiver._placeableObject.IsNotNull())
                {
                    position = 0.5f * (transmitter.placeableObject.GetCenteredPosition() +
                                       transmitter.placeableObject.GetTransmitterOffset()
                                       + receiver._placeableObject.GetCenteredPosition());
                }
                else
                {
                    position = Vector3.zero;
                }
                break;
        }
        position += dirRot * givenOffset;
        LevelEditorWorldSpaceUI marker = GetUIOfType(uiType);

        if (Helpers.IsNotNull(marker))
        {
            marker.UpdateOffset(givenOffset);
            marker.gameObject.transform.position = position;

            marker.SetTransmitterAndReceiver(transmitter, receiver);
            
            if (objectInteraction.IsNotNull())
            {
                marker.SetWorldSpaceUI(objectInteraction);
            }
            else
            {
                marker.SetWorldSpaceUI(transmitter.IsNotNull() ? transmitter.placeableObject.GetComponentInChildren<IWorldSpaceUI>() : receiver._placeableObject.GetComponentInChildren<IWorldSpaceUI>());
            }
            

            marker.gameObject.SetActive(true);
        }

        if (remakeCB)
            CreateCameraBuffer();

        return marker;
    }

    
    public void ToggleWorldSpaceUI(LevelEditorActiveObjectBase receiver, bool enable, LevelEditorWorldSpaceUI.WorldSpaceUIType type = LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
    {
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNull(marker))
                continue;

            if (marker.Receiver == receiver && (marker.CurrentType == type || type == LevelEditorWorldSpaceUI.WorldSpaceUIType.None) && !IsWorldSpaceUIMarkerRequired(marker))
            {
                marker.gameObject.SetActive(enable);
            }
        }
        
        CreateCameraBuffer();
    }

    public void ToggleWorldSpaceUI(LevelEditorObjectInteraction objectInteraction, bool enable, LevelEditorWorldSpaceUI.WorldSpaceUIType type = LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
    {
        if (objectInteraction.IsNotNull())
        {
            foreach (var marker in _activeWorldSpaceUIElements)
            {
                if (Helpers.IsNull(marker))
                    continue;

                if (marker.WorldSpaceUI.IsNotNull() && marker.WorldSpaceUI.gameObject == objectInteraction.gameObject && !IsWorldSpaceUIMarkerRequired(marker) && (marker.CurrentType == type || type == LevelEditorWorldSpaceUI.WorldSpaceUIType.None))
                {
                    marker.gameObject.SetActive(enable);
                }
            }
        }
        
        CreateCameraBuffer();
    }
    
    private bool IsWorldSpaceUIMarkerRequired(LevelEditorWorldSpaceUI marker)
    {
        LevelEditorPlaceableObject placeable = marker.GetPlaceable();
        if (placeable.IsNotNull())
        {
            if (placeable.alwaysShowUIType.Contains(marker.CurrentType))
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveWorldSpaceUIForObject(LevelEditorTransmitter transmitter, LevelEditorActiveObjectBase receiver, List<LevelEditorWorldSpaceUI.WorldSpaceUIType> dontRemove = null, LevelEditorWorldSpaceUI.WorldSpaceUIType type = LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
    {
        for (int i = _activeWorldSpaceUIElements.Count - 1; i >= 0; i--)
        {
            LevelEditorWorldSpaceUI uiITem = _activeWorldSpaceUIElements[i];
            if (Helpers.IsNull(uiITem))
                continue;

            if (uiITem.Transmitter == transmitter && uiITem.Receiver == receiver && (uiITem.CurrentType == type || type == LevelEditorWorldSpaceUI.WorldSpaceUIType.None) && (dontRemove == null || !dontRemove.Contains(uiITem.CurrentType)))
            {
                uiITem.ResetMarker();
                _unusedWorldSpaceUIElements.Add(uiITem);
                _activeWorldSpaceUIElements.Remove(uiITem);
                CreateCameraBuffer();
                if (type != LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
                    break;
            }
        }
    }

    public void RemoveWorldSpaceUIForObject(LevelEditorWorldSpaceUI uiITem, bool remakeCB = true)
    {
        if (uiITem.IsNotNull() && _activeWorldSpaceUIElements.Contains(uiITem))
        {
            uiITem.ResetMarker();
            _unusedWorldSpaceUIElements.Add(uiITem);
            _activeWorldSpaceUIElements.Remove(uiITem);
            if (remakeCB)
                CreateCameraBuffer();
        }
    }

    public void RemoveAllObjectWorldSpaceUIOfType(LevelEditorWorldSpaceUI.WorldSpaceUIType typeToRemove, bool remakeCB = true)
    {
        if (typeToRemove == LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
            return;
        
        List<LevelEditorWorldSpaceUI> markersToRemove = new List<LevelEditorWorldSpaceUI>();
        
        // Create a copy to avoid enumeration issues
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.CurrentType == typeToRemove)
            {
                markersToRemove.Add(marker);
            }
        }
        
        // Process removals outside the iteration
        for (int i = markersToRemove.Count - 1; i >= 0; i--)
        {
            _activeWorldSpaceUIElements.Remove(markersToRemove[i]);
            _unusedWorldSpaceUIElements.Add(markersToRemove[i]);
            markersToRemove[i].ResetMarker();
        }
        
        if (remakeCB)
            CreateCameraBuffer();
    }


    public void RemoveAllObjectWorldSpaceUI()
    {
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.CurrentType != LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
            {
                marker.ResetMarker();
                _unusedWorldSpaceUIElements.Add(marker);
            }
        }
        
        _activeWorldSpaceUIElements.Clear();
        RemoveCameraBuffer();
    }

    public void RemoveTransmitterReceiverLink(LevelEditorWorldSpaceUI ui)
    {
        ui.Transmitter.UnlinkReceiver(ui.Receiver._placeableObject.AllActiveObjects);
        if (!string.IsNullOrEmpty(ui.SelectAudioEvent))
        {
            AudioManager.PlayOneShot(ui.SelectAudioEvent);
        }
    }

    #endregion

    public void UpdatePlaceableUIPositions(LevelEditorPlaceableObject placeable)
    {
        switch (placeable.ObjectGroupType)
        {
            case LevelEditorPlaceableObject.GroupType.None:
            {
                UpdateUIPositions(placeable);
                break;
            }
            case LevelEditorPlaceableObject.GroupType.Regular:
            {
                bool parentIsInvalidPosition = placeable.IsInValidPosition();
                
                foreach (LevelEditorPlaceableObject subPlaceable in placeable.ObjectGroup.Members)
                {
                    UpdateUIPositions(subPlaceable, parentIsInvalidPosition);
                }
                break;
            }
            case LevelEditorPlaceableObject.GroupType.FloorGroup:
            {
                bool parentIsInvalidPosition = placeable.IsInValidPosition();
                LevelEditorPlaceableObject mainObject = placeable.ObjectGroup.GetMainPlaceableObject();
                if (mainObject.IsNotNull())
                {
                    UpdateUIPositions(mainObject, parentIsInvalidPosition);
                }
                break;
            }
        }
    }
    
    private void UpdateUIPositions(LevelEditorPlaceableObject placeable, bool? parentInValidPosition = null)
    {
        bool validPosition = parentInValidPosition ?? placeable.gameObject.activeInHierarchy && placeable.IsInValidPosition();

        if (placeable.CanBroadcast())
        {
            LevelEditorTransmitter transmitter = placeable.GetComponentInChildren<LevelEditorTransmitter>();
            if (Helpers.IsNotNull(transmitter))
            {
                UpdateMarkerPositions(transmitter, validPosition);
            }
        }
        else if (placeable.CanReceiveBroadcast())
        {
            LevelEditorActiveObjectBase[] receiverObjects = placeable.GetComponentsInChildren<LevelEditorActiveObjectBase>();
            if (receiverObjects.Length > 0)
            {
                
                foreach (LevelEditorActiveObjectBase receiver in receiverObjects)
                {
                    UpdateMarkerPositions(receiver, validPosition);
                }
            }
        }

        //Update no matter what
        foreach (LevelEditorWorldSpaceUI marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && Helpers.IsNotNull(marker.GenericOwner))
            {
                marker.UpdatePosition(true);
            }
        }

        //For Moving Platforms, need to update the line renderer
        if (placeable.ObjectSemantic == LevelEditorPlaceableObject.Semantic.MovingPlatform_Object)
        {
            LevelEditorCommonMovingPlatform platform =
                placeable.GetComponentInChildren<LevelEditorCommonMovingPlatform>();
            platform.UpdateLineRenderer();

        }
    }

    void UpdateMarkerPositions(LevelEditorTransmitter transmitter, bool isValid)
    {
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.Transmitter == transmitter)
            {
                marker.UpdatePosition(isValid);
            }
        }
    }

    void UpdateMarkerPositions(LevelEditorActiveObjectBase receiver, bool isValid)
    {
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNotNull(marker) && marker.Receiver == receiver)
            {
                marker.UpdatePosition(isValid);
            }
        }
    }

    
    
    
    private LevelEditorWorldSpaceUI GetUIOfType(LevelEditorWorldSpaceUI.WorldSpaceUIType uiType)
    {
        LevelEditorWorldSpaceUI returnUI;
        if (_unusedWorldSpaceUIElements.Count > 0)
        {
            returnUI = _unusedWorldSpaceUIElements[0];
            _unusedWorldSpaceUIElements.RemoveAt(0);
        }
        else
        {
            GameObject newUIGameObject = Instantiate(_worldSpaceUIPrefab, Vector3.zero, Quaternion.identity, transform);
            returnUI = newUIGameObject.GetComponent<LevelEditorWorldSpaceUI>();
        }

        returnUI.InitialiseUIObject(GetUIItemData(uiType));
        returnUI.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid, false, false);
        
        _activeWorldSpaceUIElements.Add(returnUI);
        return returnUI;
    }

    public LevelEditorWorldSpaceUI GetWorldSpaceUIForActiveObject(LevelEditorActiveObjectBase receiver)
    {
        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNull(marker))
                continue;

            if (marker.Transmitter.IsNull() && marker.Receiver == receiver)
                return marker;
        }

        return null;
    }

    public LevelEditorWorldSpaceUI GetWorldSpaceUIForVolume(IVolumeObject volume)
    {
        var type = volume.GetWSUIType();
        var transmitter = volume.GetTransmitter();
        var activeObject = volume.GetActiveObjectBase();

        foreach (var marker in _activeWorldSpaceUIElements)
        {
            if (Helpers.IsNull(marker) || marker.CurrentType != type)
            {
                continue;
            }
            
            if ((marker.Transmitter.IsNotNull() && marker.Transmitter == transmitter) 
                || (marker.Receiver.IsNotNull() && marker.Receiver == activeObject))
            {
                return marker;
            }
        }

        return null;
    }

    public void CreateCameraBuffer()
    {
        if (_renderersDist.Count > 0)
        {
            RemoveCameraBuffer();
        }
        
        if (Helpers.IsNotNull(_worldSpaceUICommandBuffer))
        {
            _worldSpaceUICommandBuffer.Clear();

            _worldSpaceUICommandBuffer.SetRenderTarget(BuiltinRenderTextureType.CameraTarget);
            for (int i = 0; i < _activeWorldSpaceUIElements.Count; i++)
            {
                if (Helpers.IsNotNull(_activeWorldSpaceUIElements[i]) && _activeWorldSpaceUIElements[i].gameObject.activeSelf)
                {
                    _worldSpaceUICommandBuffer.DrawRenderer(_activeWorldSpaceUIElements[i].Renderer,
                        _activeWorldSpaceUIElements[i].Renderer.material
                    );
                    
                    _renderersDist.Add(new MeshRendererDist(_activeWorldSpaceUIElements[i].Renderer, 0f));
                }
            }
            AddCommandBuffer();
        }
    }
    
    public void Update()
    {
        if (LevelEditorManager.Instance.Camera.Controller == null || LevelEditorManager.Instance.Camera.Controller._camera == null)
            return;
        
        Vector3 newCamPos = LevelEditorManager.Instance.Camera.Controller._camera.transform.position;
        if (!_lastCamPos.Approximately(newCamPos) && Helpers.IsNotNull(_worldSpaceUICommandBuffer) && _renderersDist.Count > 0)
        {
            _lastCamPos = newCamPos;
            MeshRenderer[] prevRenderers = new MeshRenderer[_renderersDist.Count];
            for (var i = 0; i < _renderersDist.Count; i++)
            {
                var meshRendererDist = _renderersDist[i];
                prevRenderers[i] = meshRendererDist.meshRenderer;
                meshRendererDist.distance =
                    newCamPos.SqrDistanceTo(_renderersDist[i].meshRenderer.transform.position);
                _renderersDist[i] = meshRendererDist;
            }

            _renderersDist.Sort((a, b) =>
                b.distance.CompareTo(a.distance));
            bool orderChanged = false;
            for (int i = 0; i < _renderersDist.Count; i++)
            {
                if (prevRenderers[i] != _renderersDist[i].meshRenderer)
                {
                    orderChanged = true;
                    break;
                }
            }

            if (orderChanged)
            {
                UpdateCameraBuffer();
            }
            
        }
    }

    
    private void UpdateCameraBuffer()
    {
        RemoveCameraBuffer(false);
        if (Helpers.IsNotNull(_worldSpaceUICommandBuffer))
        {
            _worldSpaceUICommandBuffer.SetRenderTarget(BuiltinRenderTextureType.CameraTarget);
            for (int i = 0; i < _renderersDist.Count; i++)
            {
                if (Helpers.IsNotNull(_renderersDist[i]))
                {
                    _worldSpaceUICommandBuffer.DrawRenderer(_renderersDist[i].meshRenderer,
                        _renderersDist[i].meshRenderer.material);
                }
            }

            AddCommandBuffer();
        }
    }
    
    private void AddCommandBuffer()
    {
        if (!_commandBufferAdded &&
            Helpers.IsNotNull(_worldSpaceUICommandBuffer) &&
            Helpers.IsNotNull(LevelEditorManager.Instance) &&
            Helpers.IsNotNull(LevelEditorManager.Instance.Camera) &&
            Helpers.IsNotNull(LevelEditorManager.Instance.Camera.Controller) &&
            Helpers.IsNotNull(LevelEditorManager.Instance.Camera.Controller._camera))
        {
            LevelEditorManager.Instance.Camera.Controller._camera.AddCommandBuffer(_camEvent, _worldSpaceUICommandBuffer);
            _commandBufferAdded = true;
        }
    }
    
    private void RemoveCameraBuffer(bool clearList = true)
    {
        if (Helpers.IsNotNull(_worldSpaceUICommandBuffer))
        {
            if (_commandBufferAdded &&
                Helpers.IsNotNull(LevelEditorManager.Instance) &&
                Helpers.IsNotNull(LevelEditorManager.Instance.Camera) &&
                Helpers.IsNotNull(LevelEditorManager.Instance.Camera.Controller) &&
                Helpers.IsNotNull(LevelEditorManager.Instance.Camera.Controller._camera))
            {
                LevelEditorManager.Instance.Camera.Controller._camera.RemoveCommandBuffer(_camEvent,
                    _worldSpaceUICommandBuffer);
                _commandBufferAdded = false;
            }

            _worldSpaceUICommandBuffer.Clear();
        }

        if (clearList)
        {
            _renderersDist.Clear();
        }
    }
    

    public Color DetermineWSUIColour(LevelEditorWorldSpaceUI WSUI)
    {
        bool reticleAlsoReceiver = LevelEditorManager.Instance.WorldSpaceUIIn2DReticle == WSUI;
        bool isResizeMarker = WSUI.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize;

    Color matColour;
        if ((WSUI.Transmitter || isResizeMarker) && reticleAlsoReceiver)
            matColour = LevelEditorOutlineManager.Instance.ColorHover;
        else if ((WSUI.Receiver && (WSUI.Receiver.startsActive || WSUI.Receiver.LinkedTransmitters.Count > 0)) || isResizeMarker || (WSUI.Transmitter && WSUI.Transmitter.HasReceivers()))
            matColour = LevelEditorOutlineManager.Instance.ColorInHandAndValid;
        else
        {
            matColour = LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;
        }

        return matColour;
    }


    public void TransferWSUIToNewObject(LevelEditorPlaceableObject originalOwner, LevelEditorPlaceableObject newOwner)
    {
        for (int i = 0; i < originalOwner.AllActiveObjects.Length; i++)
        {
            var ao = originalOwner.AllActiveObjects[i];
            var marker = GetWorldSpaceUIForActiveObject(ao);
            if (marker.IsNotNull())
            {
                marker.SetTransmitterAndReceiver(null, newOwner.AllActiveObjects[i]);
            }
        }
    }
}
