using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using Albenia.Framework;

/// <summary>
/// Component controlling functionality of the Transmitters used to communicate with LevelEditorActiveObject's in the LevelEditor.
/// Used on play side to transmit events to Receivers calls methods on connected Receiver responder classes.
/// </summary>
public class LevelEditorTransmitter : RMIBehaviour, IReadWriteNodeInterface
{
    [Serializable]
    [Flags]
    public enum TransmitterType
    {
        /// <summary>
        /// Bit flags, so a responder's valid types can hold both Simple and Hold.
        /// </summary>
        Simple = 1 << 0
        ,Hold = 1 << 1
    }

    /// <summary>
    /// If this is a transmitter, caps the maximum number of receivers it can be connected to (performance safety buffer)
    /// </summary>
    [SerializeField]
    [Tooltip("If this is a transmitter, caps the maximum number of receivers it can be connected to (performance safety buffer)")]
    private int _maxNumReceivers = 10;

    /// <summary>
    /// If this is a transmitter, which type of transmitter is this?
    /// </summary>
    [SerializeField]
    private TransmitterType _transmitterType;

    /// <summary>
    /// List of objects which are registered against this Transmitter.
    /// </summary>
    private List<LevelEditorActiveObjectBase> _receivers = new List<LevelEditorActiveObjectBase>();

    /// <summary>
    /// Maps each receiver to the indices of its event responders that this transmitter drives.
    /// </summary>
    protected Dictionary<LevelEditorActiveObjectBase, List<int>> _receiversReponderIndices = new Dictionary<LevelEditorActiveObjectBase, List<int>>();

    /// <summary>
    /// Placeable objects gathered while linking receivers.
    /// </summary>
    private List<LevelEditorPlaceableObject> _linkingLEPOS = new List<LevelEditorPlaceableObject>();

    public const string ReceiversString = "Receivers";

    /// <summary>
    /// A reference to this objects top level placeable object script.
    /// </summary>
    public LevelEditorPlaceableObject placeableObject;

    /// <summary>
    /// Component for this objects trigger functionality.
    /// </summary>
    public Behaviour triggerComponent;

    private LevelEditorWorldSpaceUI _uiWidget;

    private int _receiveSimpleEventIndex;

    /// <summary>
    /// Event fired when Event is received from transmitter
    /// </summary>
    public Action<float> OnEventFired;

    public List<LevelEditorActiveObjectBase> Receivers => _receivers;

    /// <summary>
    /// RMIs are registered by hand through RegisterRemoteMethods.
    /// </summary>
    protected override bool AutoInitSerialisableRMIs => false;

    // Make sure LE environment looks correct
    void Start()
    {
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            // The Start refresh passes true so the widget is set up on its first appearance.
            RefreshWorldSpaceUI(false, true);
            
            if (Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                LevelEditorManager.Instance.onEnableObjects += EnableComponents;
                LevelEditorManager.Instance.onDisableObjects += DisableComponents;
            }
        }
    }
    
    void OnDisable()
    {
        // Called when LevelEditorTransmitter is deleted
        ToggleUIWidget(false);
    }

    void OnEnable()
    {
        // Only a widget already spawned is shown again; the first one comes from Start.
        ToggleUIWidget(true);
    }

    void OnDestroy()
    {
        if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
        {
            if (Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                LevelEditorManager.Instance.onEnableObjects -= EnableComponents;
                LevelEditorManager.Instance.onDisableObjects -= DisableComponents;
            }

            // Remove links
            UnlinkReceiver(_receivers, true);

            // Destroy UI
            LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(this, null);
        }
    }

    protected override void RegisterRemoteMethods()
    {
        // The index is kept because InvokeMethodEverywhere addresses the method by index, not by
        // name.
        _receiveSimpleEventIndex = RegisterRemoteMethod(nameof(ReceiveNetworkedEvent), typeof(Action<float, byte[]>));
    }

    // Used to register Receivers against this transmitter
    public void LinkReceiver(ICollection<LevelEditorActiveObjectBase> receiverObjects)
    {
        if (receiverObjects.IsNullOrEmpty())
        {
            return;
        }

        // Holds the distinct placeable objects seen in this call, so each one gets one link
        // marker.
        _linkingLEPOS.Clear();

        foreach (var receiverObject in receiverObjects)
        {
            if (!Helpers.IsNotNull(receiverObject))
            {
                continue;
            }

            // Already linked receivers are skipped, so relinking does not connect their responders
            // twice or raise the counters again.
            if (!_receivers.Contains(receiverObject))
            {
                _receivers.Add(receiverObject);

                // Only responder index 0 is linked per receiver.
                var respIdxList = new List<int>() { 0 }; // default to only connecting one responder index for compat.
                _receiversReponderIndices[receiverObject] = respIdxList;

                ConnectResponders(receiverObject, respIdxList);

                receiverObject.LinkTrigger(this);

                // Only an assert: this method does not enforce the cap; CanConnect does.
                GDbg.assert(_receivers.Count <= _maxNumReceivers,
                    $"[{nameof(LevelEditorTransmitter)}] Linked more receivers than we're allowed. The editor should not let this happen.",
                    gameObject);
            }


            if (Helpers.IsNotNull(receiverObject._placeableObject) && !_linkingLEPOS.Contains(receiverObject._placeableObject))
            {
                _linkingLEPOS.Add(receiverObject._placeableObject);
            }
        }

        foreach (var lepo in _linkingLEPOS)
        {
            // Falls back to caching active objects from components when the prefab lists none, and
            // logs it.
            if (lepo.AllActiveObjects.Length == 0)
            {
                lepo.CacheActiveObjects();
                GDbg.DebugLogError($"{lepo.name} has no active object declared in prefab - found {lepo.AllActiveObjects.Length} in components and using that.");
            }
       
            if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker, this, lepo.GetFirstActiveAOB(), default, true);
            }
        }

        RefreshWorldSpaceUI();
    }

    public void UnlinkReceiver(ICollection<LevelEditorActiveObjectBase> receivers, bool unlinkAll = false)
    {
        foreach (var receiver in receivers)
        {
            if (!Helpers.IsNotNull(receiver))
            {
                continue;
            }

            // For a placeable with several active objects, each one is unlinked and loses its
            // marker, and each one's responders are removed or disconnected.
            if (receiver._placeableObject.AllActiveObjects.Length > 1)
            {
                foreach (var receiverActiveObject in receiver._placeableObject.AllActiveObjects)
                {
                    // When unlinking everything, the list is left alone during the loop and
                    // cleared afterwards, because the caller may be looping over _receivers
                    // itself.
                    if (!unlinkAll)
                    {
                        RemoveReceiver(receiverActiveObject);
                    }
                    else
                    {
                        DisconnectResponders(receiverActiveObject);
                    }

                    receiverActiveObject.UnlinkTrigger(this);
                    LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(this, receiverActiveObject);
                }
            }
            else
            {
                if (!unlinkAll)
                {
                    RemoveReceiver(receiver);
                }
                else
                {
                    DisconnectResponders(receiver);
                }

                receiver.UnlinkTrigger(this);
                LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(this, receiver);
            }
        }

        if (unlinkAll)
        {
            _receivers.Clear();
        }

        RefreshWorldSpaceUI();
    }

    public void RefreshWorldSpaceUI(bool isPreviewingSuccessfulConnection = false, bool isCalledFromStart = false)
    {
        if (!Singleton<FraggleCommonManager>.HasInstance || !FraggleCommonManager.Instance.IsInLevelEditor)
        {
            return;
        }

        var outlineManager = LevelEditorOutlineManager.Instance;
        // Example: cap 10 and 10 linked gives remaining 0, so the no-link marker is shown.
        var desiredUIType = GetRemainingReceiverCapacity() > 0
            ? LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker
            : LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker;

        TryReplaceCurrentWorldSpaceUI(desiredUIType);

        var outlineColor = outlineManager.ColorInHandAndInvalid;

        // Valid colours show when links exist or a hover is previewing one; otherwise the invalid
        // colour is used whether outlined or not.
        if (_receivers.Count > 0 || isPreviewingSuccessfulConnection)
        {
            outlineColor = _uiWidget.IsOutlined ? outlineManager.ColorHover : outlineManager.ColorInHandAndValid;
        }
        else
        {
            outlineColor = _uiWidget.IsOutlined ? outlineManager.ColorInHandAndInvalid : outlineManager.ColorInHandAndInvalid;
        }

        _uiWidget.SetColourAndScale(outlineColor, false, false, false, false, isCalledFromStart);
    }

    private void TryReplaceCurrentWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType desiredUIType)
    {
        // The widget is rebuilt only when it is missing or its type must change.
        if (_uiWidget == null || _uiWidget.CurrentType != desiredUIType)
        {
            var levelEditorWorldSpaceUIManager = LevelEditorWorldSpaceUIManager.Instance;
            levelEditorWorldSpaceUIManager.RemoveWorldSpaceUIForObject(this, null);
            _uiWidget = levelEditorWorldSpaceUIManager.CreateObjectWorldSpaceUI(desiredUIType, this, null, placeableObject.GetTransmitterOffset(), true);
        }
    }

    public void SetReceivers(List<LevelEditorActiveObjectBase> newActiveObjects)
    {
        // The list is replaced without connecting or disconnecting any responders.
        _receivers = newActiveObjects;
    }

    public void UnlinkAllReceivers()
    {
        // Iterates backwards because RemoveReceiver takes items out of _receivers.
        for (var i = _receivers.Count - 1; i >= 0; --i)
        {
            var receiver = _receivers[i];
            RemoveReceiver(receiver);
            receiver.UnlinkTrigger(this);
            LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(this, receiver);
        }

        RefreshWorldSpaceUI();
    }

    /// <summary>
    /// Return all the event responders on a particular receiver which we've been linked to
    /// </summary>
    public IEnumerable<AbstractLevelEditorEventResponder> GetLinkedRespondersOnReceiver(LevelEditorActiveObjectBase receiver)
    {
        // Throws if the receiver was never linked, since the indexer fails on a missing key.
        var eventRespIndicesOnRecvr = _receiversReponderIndices[receiver];
        return receiver.GetIndexedEventResponders(eventRespIndicesOnRecvr);
    }

    /// <summary>
    /// Remove a given receiver from our list of Receivers, this is for UnLinking individual responders
    /// </summary>
    private void RemoveReceiver(LevelEditorActiveObjectBase levelEditorActiveObjectBase)
    {
        _receivers.Remove(levelEditorActiveObjectBase);
        DisconnectResponders(levelEditorActiveObjectBase);
    }

    /// <summary>
    /// Disconnects the linked responders on a receiver and forgets its responder indices.
    /// </summary>
    private void DisconnectResponders(LevelEditorActiveObjectBase levelEditorActiveObjectBase)
    {
        // Receivers without recorded indices are ignored, so a repeat call does not disconnect
        // twice.
        if (!_receiversReponderIndices.TryGetValue(levelEditorActiveObjectBase, out var responderIndices))
        {
            return;
        }

        DisconnectResponders(levelEditorActiveObjectBase, responderIndices);
        _receiversReponderIndices.Remove(levelEditorActiveObjectBase);
    }

    public bool HasReceivers()
    {
        return _receivers.Count > 0;
    }

    public int GetRemainingReceiverCapacity()
    {
        // Goes negative if SetReceivers installs more than the cap.
        return _maxNumReceivers - _receivers.Count;
    }

    private void EnableComponents()
    {
        if (Helpers.IsNotNull(triggerComponent))
        {
            triggerComponent.enabled = true;
        }
    }

    private void DisableComponents()
    {
        if (Helpers.IsNotNull(triggerComponent))
        {
            triggerComponent.enabled = false;
        }
    }

    // Level state saving
    public void Read(UGCObjectDataSchema schema)
    {
        GDbg.assert(schema != null, "Failed to Read schema for " + this.name + " as schema is null");

        if (schema.Receivers.IsNullOrEmpty())
        {
            return;
        }

        foreach (UGCObjectDataSchema receiverInfo in schema.Receivers)
        {
            LevelEditorPlaceableObject placeableObject = LevelLoader.GetPlaceableFromGUID(receiverInfo.GUID);
            if (Helpers.IsNotNull(placeableObject))
            {
                // Links every active object under the saved placeable, looked up by GUID.
                LinkReceiver(placeableObject.GetComponentsInChildren<LevelEditorActiveObjectBase>());
            }
        }
    }

    // Level state saving
    public void Write(UGCObjectDataSchema schema)
    {
        // Setup cache of Placeable Object guids for schema purposes
        var receiversToLink = new List<UGCObjectDataSchema>();
        foreach (LevelEditorActiveObjectBase receiverActiveObject in _receivers)
        {
            // Deduplicates by GUID, since several active objects can share one placeable.
            if (!LevelLoader.ContainsGUID(receiverActiveObject._placeableObject.GetGuid(), receiversToLink))
            {
                UGCObjectDataSchema receiverInfo = new UGCObjectDataSchema();
                receiverInfo.GUID = receiverActiveObject._placeableObject.GetGuid();
                receiversToLink.Add(receiverInfo);
            }
        }
    }

    /// <summary>
    /// Triggers and transmits an event to all receivers that this transmitter is connected to.
    /// Does nothing beyond triggering the networked event.
    /// </summary>
    public void TriggerNetworkedEvent()
    {
        var writer = new NetworkWriter();

        // Every responder writes into one shared writer in dictionary order; readers must consume
        // in that same order.
        TakeActionOnResponders(responder => responder.WriteEventData(writer));

        // In the level editor, receive events straight away rather than invoking them over the network
        if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
        {
            // Called directly in the editor, with no network round trip.
            ReceiveNetworkedEvent(GameState.SimulationFixedTime, writer.ToArray());
        }
        else
        {
            // Sends the server's fixed time so every peer applies the event at the same simulation
            // time.
            InvokeMethodEverywhere(_receiveSimpleEventIndex, GameState.SimulationFixedTime, writer.ToArray());
        }
    }

    /// <summary>
    /// RMI to send across single networked event. Can be whatever data we need to be sent when a SimpleReponder/activeStateChanged is triggered, can be an empty class coming in if we just need to trigger the method.
    /// </summary>
    /// <param name="serverSimulationFixedTime">Used to ensure the event gets processed at the correct time on play side (since we don't want to spawn more GumballSpawner(ProjectileSpawner) updates depending on if there are multiple gumball chutes. This ensures only one spawner update is fired)</param>
    private void ReceiveNetworkedEvent(float serverSimulationFixedTime, byte[] bytes)
    {
        // One reader is shared by all responders, in the order they wrote.
        var reader = new NetworkReader(bytes);
        TakeActionOnResponders(responder => responder.OnFireEvent(reader, serverSimulationFixedTime));
        // Throws if nothing has subscribed to OnEventFired, since it is invoked without a null
        // check.
        OnEventFired(serverSimulationFixedTime);
    }

    private void TakeActionOnResponders(Action<AbstractLevelEditorEventResponder> action)
    {
        // Get the stuff from the receivers which activate the stuff we've been linked to
        foreach (var connection in _receiversReponderIndices)
        {
            var receiverActiveObject = connection.Key;
            var receiverResponders = receiverActiveObject.GetIndexedEventResponders(_receiversReponderIndices[receiverActiveObject]);
            foreach (var receiver in receiverResponders)
            {
                action?.Invoke(receiver);
            }
        }
    }

    public void ConnectResponders(LevelEditorActiveObjectBase obj, List<int> responderIndexes)
    {
        foreach (var responder in obj.GetIndexedEventResponders(responderIndexes))
        {
            responder.Connect(_transmitterType);
        }
    }

    public void DisconnectResponders(LevelEditorActiveObjectBase obj, List<int> responderIndexes)
    {
        foreach (var responder in obj.GetIndexedEventResponders(responderIndexes))
        {
            responder.Disconnect(_transmitterType);
        }
    }

    public bool CanConnect(LevelEditorActiveObjectBase obj)
    {
        // The cap is checked first, so a full transmitter refuses even a valid object.
        if (_receivers.Count >= _maxNumReceivers)
        {
            return false;
        }

        return obj != null && obj.HasValidTransmitterResponders(_transmitterType);
    }

    private void ToggleUIWidget(bool isActive)
    {
        if (_uiWidget != null)
        {
            _uiWidget.gameObject.SetActive(isActive);

            if (Helpers.IsNotNull(LevelEditorWorldSpaceUIManager.Instance))
            {
                // Rebuilt after changing the widget's visibility so the camera buffer matches what
                // is shown.
                LevelEditorWorldSpaceUIManager.Instance.CreateCameraBuffer();
            }
        }
    }
}
