/*
 * Base behaviour for level-editor objects that linked transmitters can switch on or off. It keeps
 * the saved start state (startsActive) apart from the runtime state (_isActive), and it holds the
 * list of transmitters that trigger it and cached placed and preview transforms. Write and Read
 * move the start state and trigger GUIDs to and from a UGCObjectDataSchema, and Read relinks
 * transmitters by GUID and unlinks any that are no longer listed. Changes to the start state or to
 * links call RefreshWorldSpaceUI so the world-space marker tracks whether the object can be
 * triggered. Preview, PreviewValueChanged and EndPreview run the object temporarily and then
 * restore the transform cached when the preview began.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using static ParameterUtils;

public class LevelEditorActiveObjectBase : LevelEditorActiveObjectCommonBase, IReadWriteNodeInterface
{
    [Header("Active Object Base")]
    public LevelEditorPlaceableObject _placeableObject;

    /// <summary>
    /// Set in Start only inside the level editor, and again in Read. It stays null elsewhere, so
    /// OnEnable and OnDisable do no UI work outside the editor.
    /// </summary>
    private LevelEditorWorldSpaceUIManager _levelEditorWorldSpaceUIManager;
    /// <summary>
    /// Written by CacheObjectPlacedPosAndRot from OnPlaced and from StartActiveObject(true), so it
    /// holds the pose the object had when placed or last started for real.
    /// </summary>
    protected Vector3 _placedPosition;
    protected Quaternion _placedRotation;

    /// <summary>
    /// Captured by Preview when a preview begins and restored by ResetActiveObjectPreview when it
    /// ends.
    /// </summary>
    protected Vector3 _previewPosition;
    protected Quaternion _previewRotation;

    //Linked transmitters that this object can be triggered by
    private readonly List<LevelEditorTransmitter> _linkedTransmitters = new List<LevelEditorTransmitter>();

    [HideInInspector]
    public bool startsActive = true; //Whether the level starts with this object active.
    private bool _isActive = false; //Whether the object is currently active.
    /// <summary>
    /// Flipped rather than set to true, so every real change of startsActive gives a value
    /// different from the one before.
    /// </summary>
    private bool _parameterChanged = false; //Is used to trigger rebindings.
    protected bool _previewingParameter = false; //Is used to control previews, such as looping.

    /// <summary>
    /// When true, PreviewValueChanged stops and restarts a running preview so a new parameter value
    /// takes effect from the start.
    /// </summary>
    [SerializeField] protected bool _restartPreviewOnChanged = false;
    /// <summary>
    /// Filled in Awake from the placeable's children. The indexes passed to
    /// GetIndexedEventResponders refer to this array's order. It stays null when no placeable
    /// object is assigned.
    /// </summary>
    private AbstractLevelEditorEventResponder[] _eventResponders;

    private const string _active = "Active";
    public const string Triggers = "Triggers";
    public bool AlwaysShowWSUI => _placeableObject && _placeableObject.alwaysShowUIType.Count > 0;
    public IReadOnlyList<LevelEditorTransmitter> LinkedTransmitters => _linkedTransmitters;
    public bool PreviewingParameter => _previewingParameter;

    /// <summary>
    /// True when nothing linked could ever switch the object on: it starts inactive, has no
    /// transmitter, and its placeable can receive broadcasts.
    /// </summary>
    private bool ShouldEnableNoLinkedMarkerWorldSpaceUI => !startsActive && _linkedTransmitters.Count == 0 &&
         Helpers.IsNotNull(_placeableObject) && _placeableObject.CanReceiveBroadcast();

    protected override void Awake()
    {
        GDbg.assert(!IsIdValid, "This object had a uniqueSceneID, this should never happen for level editor objects!", gameObject);
        base.Awake();

        if (Helpers.IsNotNull(_placeableObject))
        {
            _eventResponders = _placeableObject.GetComponentsInChildren<AbstractLevelEditorEventResponder>();
        }
    }

    protected virtual void Start()
    {
        if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            _levelEditorWorldSpaceUIManager = LevelEditorWorldSpaceUIManager.Instance;
        }
    }

    protected override void RegisterRemoteMethods()
    {
    }

    protected virtual void OnDestroy()
    {
        // Asks each linked transmitter to drop this receiver, so no transmitter keeps a reference
        // to the destroyed object.
        UnlinkAllTriggersFrom(_linkedTransmitters);

        LevelEditorWorldSpaceUIManager levelEditorUIManager = LevelEditorWorldSpaceUIManager.Instance;
        if (Helpers.IsNotNull(levelEditorUIManager))
        {
            levelEditorUIManager.RemoveWorldSpaceUIForObject(null, this);
        }
    }

    private void OnEnable()
    {
        if (Helpers.IsNotNull(_levelEditorWorldSpaceUIManager))
        {
            GDbg.assert(_placeableObject != null, "[LevelEditorActiveObjectBase] PlaceableObject was not assigned--potential oversight in prefab setup.", gameObject);
            // Only the placeable's primary object drives the UI, so a placeable made of several
            // active objects shows one marker.
            if (Helpers.IsNotNull(_placeableObject) && _placeableObject.IsPrimaryObject(gameObject))
            {
                _levelEditorWorldSpaceUIManager.ToggleWorldSpaceUI(this, true);
            }
        }
    }

    private void OnDisable()
    {
        if (Helpers.IsNotNull(_levelEditorWorldSpaceUIManager) && Helpers.IsNotNull(_placeableObject) && _placeableObject.IsPrimaryObject(gameObject))
        {
            // After disabling, the marker stays visible only if the placeable has always-show UI
            // types.
            _levelEditorWorldSpaceUIManager.ToggleWorldSpaceUI(this, AlwaysShowWSUI);
        }
    }

    public virtual void ResetActiveObject()
    {

    }

    public virtual void ResetActiveObjectPreview()
    {
        transform.position = _previewPosition;
        transform.rotation = _previewRotation;
    }

    public virtual void OnPlaced(Vector3 position)
    {
        CacheObjectPlacedPosAndRot();
    }

    /// <summary>
    /// Runs only while enabled, and only if the object is already active, is being started, or is
    /// in the parameters menu. The runtime state resets to startsActive, so an object saved as
    /// inactive waits for a trigger. Passing true also caches the placed pose. Preview passes
    /// false, so previewing does not overwrite the placed pose.
    /// </summary>
    public override void StartActiveObject(bool newState)
    {
        if (isActiveAndEnabled && (_isActive || newState || IsInParametersMenu())) //a child can provide extra restrictions
        {
            _isActive = startsActive;

            if (newState)
            {
                CacheObjectPlacedPosAndRot();
            }
        }
    }

    public virtual void EndActiveObject()
    {
        _isActive = false;
    }

    public virtual void EnableActiveObject()
    {
        _isActive = true;
    }

    public virtual void DisableActiveObject()
    {
        _isActive = false;
    }

    public virtual void OnPreDestroy()
    {

    }

    /// <summary>
    /// With loadLevel, the value spreads to every active object of the same placeable. Those
    /// objects are called without loadLevel, so the call does not recurse back. Afterwards the UI
    /// is refreshed. With no always-show types it is refreshed with None, which removes the marker.
    /// Otherwise it is refreshed once for each always-show type.
    /// </summary>
    public virtual void SetStartActive(bool active, bool loadLevel = false)
    {
        if (loadLevel)
        {
            for (int i = 0; i < _placeableObject.AllActiveObjects.Length; i++)
            {
                LevelEditorActiveObjectBase currentObject = _placeableObject.AllActiveObjects[i];

                //Don't set state on this object, pretend all other objects set it (would cause a loop)
                if (currentObject != this)
                {
                    currentObject.SetStartActive(active);
                }
                else
                {
                    startsActive = active;
                }
            }
        }
        else
        {
            if(startsActive != active)
            {
                _parameterChanged = !_parameterChanged;
            }

            startsActive = active;
        }

        if (!AlwaysShowWSUI)
        {
            RefreshWorldSpaceUI(out _);
        }
        else
        {
            for (int i = 0, count = _placeableObject.alwaysShowUIType.Count; i < count; i++)
            {
                RefreshWorldSpaceUI(out _, _placeableObject.alwaysShowUIType[i]);
            }
        }
    }

    public bool IsObjectSetStartActive()
    {
        return startsActive;
    }

    public bool IsObjectCurrentlyActive()
    {
        return _isActive;
    }

    public void LinkTrigger(LevelEditorTransmitter transmitter)
    {
        // Duplicate links are ignored, so one transmitter is counted once.
        if(!_linkedTransmitters.Contains(transmitter))_linkedTransmitters.Add(transmitter);
    }

    /// <summary>
    /// After removing the link, the marker is updated. It is recoloured when always-show types
    /// exist. The no-link marker is shown when the object can now never activate. The UI is removed
    /// when the last link is gone.
    /// </summary>
    public void UnlinkTrigger(LevelEditorTransmitter transmitter)
    {
        _linkedTransmitters.Remove(transmitter);

        if (AlwaysShowWSUI)
        {
            LevelEditorWorldSpaceUI currentUI = _levelEditorWorldSpaceUIManager.GetWorldSpaceUIForActiveObject(this);
            if (Helpers.IsNotNull(currentUI))
            {
                Color newColor = _levelEditorWorldSpaceUIManager.DetermineWSUIColour(currentUI);
                currentUI.SetColourAndScale(newColor);
            }
        }
        else if (ShouldEnableNoLinkedMarkerWorldSpaceUI)
        {
            RefreshWorldSpaceUI(out _, LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker);
        }
        else if (!AlwaysShowWSUI && _linkedTransmitters.Count == 0)
        {
            LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(null, this, _placeableObject.alwaysShowUIType);
        }
    }

    private void UnlinkAllTriggersFrom(List<LevelEditorTransmitter> transmitters)
    {
        if (transmitters.IsNullOrEmpty())
            return;

        // UnlinkReceiver takes an array, so this object is wrapped as a single receiver.
        LevelEditorActiveObjectBase[] receivers = { this };
        // Walking from the end keeps the remaining indexes valid if unlinking removes entries from
        // the list being walked, as UnlinkTrigger does with _linkedTransmitters.
        for (int i = transmitters.Count - 1; i >= 0; i--)
        {
            if (Helpers.IsNotNull(transmitters[i]))
            {
                transmitters[i].UnlinkReceiver(receivers);
            }
        }
    }

    public virtual void CopyActiveObjectStartState(LevelEditorActiveObjectBase original)
    {
        SetStartActive(original.IsObjectSetStartActive());
    }

    public virtual void SetObjectConnectedAnchorPositionRotation(Vector3 position)
    {
        HingeJoint seesaw = GetComponentInChildren<HingeJoint>();
        if (Helpers.IsNotNull(seesaw))
        {
            // The anchor takes x and z from the given position but keeps its current y height.
            seesaw.connectedAnchor = new Vector3(position.x, seesaw.connectedAnchor.y, position.z);

            // A seesaw pivots around the local z axis and a turnstile around y. Other semantics
            // keep the joint's existing axis.
            switch (_placeableObject.ObjectSemantic)
            {
                case LevelEditorPlaceableObject.Semantic.Seesaw:
                    seesaw.axis = new Vector3(0, 0, 1);
                    break;
                case LevelEditorPlaceableObject.Semantic.Turnstile:
                    seesaw.axis = new Vector3(0, 1, 0);
                    break;
            }
        }
    }

    public Vector3 GetPlacedPosition()
    {
        return _placedPosition;
    }

    public Quaternion GetPlacedRotation()
    {
        return _placedRotation;
    }

    /// <summary>
    /// Only the GUIDs of the triggers are saved. Entries are deduplicated with
    /// LevelLoader.ContainsGUID, so two transmitters on one placeable produce a single entry. With
    /// no links an empty array is written, not null.
    /// </summary>
    public virtual void Write(UGCObjectDataSchema schema)
    {
        schema.Active = IsObjectSetStartActive();

        int objectsCount = _linkedTransmitters.Count;
        List<UGCObjectDataSchema> triggers = new List<UGCObjectDataSchema>(objectsCount);

        for (int i = 0; i < objectsCount; i++)
        {
            LevelEditorTransmitter currentTransmitter = _linkedTransmitters[i];
            if(!LevelLoader.ContainsGUID(currentTransmitter.placeableObject.GetGuid(), triggers))
            {
                UGCObjectDataSchema transmitterInfo = new UGCObjectDataSchema();
                transmitterInfo.GUID = currentTransmitter.placeableObject.GetGuid();
                
                triggers.Add(transmitterInfo);
            }
        }
        schema.Triggers = triggers.ToArray();
    }

    /// <summary>
    /// A null Active means nothing was saved, so the start state and links stay as they are. Each
    /// saved GUID is resolved to a placeable, and its transmitter is linked to all of this
    /// placeable's active objects. A placeable with 3 active objects and a transmitter with 2
    /// receiver slots left is skipped. The error is logged only when no LevelEditorManager exists.
    /// </summary>
    public virtual void Read(UGCObjectDataSchema schema)
    {
        GDbg.assert(schema != null, $"Failed to Read schema for {name} as schema is null");
        if (schema.Active == null)
        {
            //Nothing to see here, objects active state was never saved
        }
        else
        {
            _levelEditorWorldSpaceUIManager = LevelEditorWorldSpaceUIManager.Instance;

            SetStartActive(schema.Active.Value);

            if (schema.Triggers.IsNullOrEmpty())
            {
                UnlinkAllTriggersFrom(_linkedTransmitters);
            }
            else
            {
                UGCObjectDataSchema[] triggers = schema.Triggers;
                List<LevelEditorTransmitter> transmitterInfo = new List<LevelEditorTransmitter>();

                for (int i = 0; i < triggers.Length; i++)
                {
                    UGCObjectDataSchema trigger = triggers[i];

                    LevelEditorPlaceableObject linkedPlaceable = LevelLoader.GetPlaceableFromGUID(trigger.GUID);
                    if (Helpers.IsNotNull(linkedPlaceable))
                    {
                        // Skip linking with this active object...
                        if (linkedPlaceable.GetRemainingReceiverCapacity() < _placeableObject.AllActiveObjects.Length)
                        {
                            if (Helpers.IsNull(LevelEditorManager.Instance))
                            {
                                GDbg.CriticalError($"[LevelEditorActiveObjectBase][Read] {linkedPlaceable.gameObject.name}'s trigger has more receivers than the max limit ({_placeableObject.AllActiveObjects.Length}/{linkedPlaceable.GetRemainingReceiverCapacity()}). " +
                                    "This indicates the level may have been saved before the limit was reduced, or maybe something else went wrong.", linkedPlaceable.gameObject);
                            }

                            continue;
                        }

                        LevelEditorTransmitter transmitter = linkedPlaceable.GetComponentInChildren<LevelEditorTransmitter>();

                        // All active objects of the placeable are linked, not only this one, so
                        // every part of a multi-object placeable shares the same triggers.
                        transmitter.LinkReceiver(_placeableObject.AllActiveObjects);
                        transmitterInfo.Add(transmitter);
                    }
                }

                // Links held before loading but absent from the saved list are removed. For
                // example, if the object is linked to {A, B} and the save holds {A}, B is
                // unlinked.
                if (!AreCurrentLinkedTransmittersEqualTo(transmitterInfo, out List<LevelEditorTransmitter> differentTransmitters))
                {
                    UnlinkAllTriggersFrom(differentTransmitters);
                }

                if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
                {
                    LevelEditorWorldSpaceUIManager levelEditorUIManager = LevelEditorWorldSpaceUIManager.Instance;
                    LevelEditorWorldSpaceUI wsui = levelEditorUIManager.GetWorldSpaceUIForActiveObject(this);

                    if (Helpers.IsNotNull(wsui) && wsui.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker)
                    {
                        wsui.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid);
                    }
                }
            }
        }
    }

    private bool AreCurrentLinkedTransmittersEqualTo(List<LevelEditorTransmitter> transmitters,
        out List<LevelEditorTransmitter> differentTransmitters)
    {
        // Except is a set difference: it keeps current links that are missing from the given list.
        // Extra entries in the given list do not make the result unequal.
        differentTransmitters = _linkedTransmitters.Except(transmitters).ToList();
        return differentTransmitters.IsNullOrEmpty();
    }

    /// <summary>
    /// Returns false without UI changes when there is no UI manager or placeable, or when the
    /// placeable cannot receive broadcasts. alternativeUI receives the existing marker. None
    /// removes the UI. An existing marker of the desired type is kept, except a camera volume
    /// marker, which is recoloured. An existing Resize marker is kept. Any other existing type
    /// returns false. With no marker, desiredUI is created if the object has triggers or starts
    /// inactive.
    /// </summary>
    public bool RefreshWorldSpaceUI(out LevelEditorWorldSpaceUI alternativeUI, LevelEditorWorldSpaceUI.WorldSpaceUIType desiredUI = LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
    {
        alternativeUI = null;

        if (Helpers.IsNotNull(LevelEditorWorldSpaceUIManager.Instance) && Helpers.IsNotNull(_placeableObject) && _placeableObject.CanReceiveBroadcast())
        {
            var worldSpaceUI = LevelEditorWorldSpaceUIManager.Instance.GetWorldSpaceUIForActiveObject(this);
            alternativeUI = worldSpaceUI;

            // True when there are no links and startsActive is false.
            var noTriggersAndActive = _linkedTransmitters.Count == 0 && !startsActive;
            var hasTriggers = _linkedTransmitters.Count > 0;

            if (desiredUI == LevelEditorWorldSpaceUI.WorldSpaceUIType.None)
            {
                LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(null, this, _placeableObject.alwaysShowUIType);
                return true;
            }

            // A Resize marker does not satisfy the request when the object has no links and starts
            // inactive. The first two branches are skipped, and the last one creates desiredUI.
            var skipResizeWPUI = noTriggersAndActive &&
                               worldSpaceUI != null &&
                               worldSpaceUI.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize;

            if (worldSpaceUI != null &&
                worldSpaceUI.CurrentType == desiredUI &&
                worldSpaceUI.CurrentType != LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker &&
                !skipResizeWPUI)
            {
                return true;
            }
            else if (worldSpaceUI != null &&
                     !skipResizeWPUI)
            {
                switch (worldSpaceUI.CurrentType)
                {
                    case LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker:
                        {
                            Color newColor = _levelEditorWorldSpaceUIManager.DetermineWSUIColour(worldSpaceUI);
                            LevelEditorWorldSpaceUIManager.Instance.GetWorldSpaceUIForActiveObject(this).SetColourAndScale(newColor);

                            return true;
                        }
                    case LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize:
                        return true;
                }
            }
            else if (desiredUI != LevelEditorWorldSpaceUI.WorldSpaceUIType.None && (noTriggersAndActive || hasTriggers))
            {
                LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(desiredUI, null, this, Vector3.zero);
                return true;
            }
        }

        return false;
    }

    internal bool IsObjectCurrentlyActiveAndGamePlaying()
    {
        return IsObjectCurrentlyActive() && GameState.IsGamePlaying;
    }

    public void CacheObjectPreviewPosAndRot()
    {
        _previewPosition = transform.position;
        _previewRotation = transform.rotation;
    }

    private void CacheObjectPlacedPosAndRot()
    {
        _placedPosition = transform.position;
        _placedRotation = transform.rotation;
    }

    /// <summary>
    /// The pose is cached only on the first call, so repeated calls keep the pose from before the
    /// preview. StartActiveObject(false) leaves the placed pose untouched.
    /// </summary>
    public virtual void Preview()
    {
        if (!_previewingParameter)
        {
            CacheObjectPreviewPosAndRot();
        }

        _previewingParameter = true;
        StartActiveObject(false);
    }

    public virtual void PreviewValueChanged()
    {
        if (_previewingParameter && _restartPreviewOnChanged)
        {
            EndPreview();
            _previewingParameter = false;

            Preview();
        }
    }

    /// <summary>
    /// Does nothing unless a preview is running. Otherwise it stops the object and puts the
    /// transform back where the preview began.
    /// </summary>
    public virtual void EndPreview()
    {
        if(_previewingParameter)
        {
            EndActiveObject();
            ResetActiveObjectPreview();

            _previewingParameter = false;
        }
    }

    /// <summary>
    /// This is an iterator, so indexes are read only while it is enumerated. An index outside
    /// _eventResponders throws at that point.
    /// </summary>
    public IEnumerable<AbstractLevelEditorEventResponder> GetIndexedEventResponders(List<int> indexes)
    {
        for (int i = 0, count = indexes.Count; i < count; i++)
        {
            yield return _eventResponders[indexes[i]];
        }
    }

    /// <summary>
    /// ValidTransmitterTypes is a flag mask. A non-zero AND means the responder accepts at least
    /// one of the given flags, and CanConnect then has the final say. Returns true at the first
    /// responder that passes.
    /// </summary>
    public bool HasValidTransmitterResponders(LevelEditorTransmitter.TransmitterType transmitterType)
    {
        var responders = _eventResponders;
        var length = responders.Length;

        for (int i = 0; i < length; i++)
        {
            var responder = responders[i];
            if ((responder.ValidTransmitterTypes & transmitterType) != 0)
            {
                if (responder.CanConnect(transmitterType))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
