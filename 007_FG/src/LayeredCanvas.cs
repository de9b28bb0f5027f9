/*
 * Splits a Canvas into one full-size child RectTransform per value of an enum, created in enum
 * order. A screen's draw order therefore follows its layer, since Unity UI draws later siblings
 * over earlier ones. The constructor asserts that the enum values run 0, 1, 2 and so on, builds
 * the layers, moves any existing children into the first layer and attaches a
 * LayeredCanvasDebugUnityHooks component. That hook reports child changes; one frame later a
 * coroutine logs any direct canvas child that is neither a layer nor an override-sorting canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

public class LayeredCanvas<TLayerEnum> where TLayerEnum : Enum
{
    //------------------------------------------------------------------------
    //-------***** Private Properties
    //------------------------------------------------------------------------
    private readonly Canvas _canvas;
    private readonly Transform _canvasTransform;
    private readonly Dictionary<TLayerEnum, Transform> _layerDict;

    //------------------------------------------------------------------------
    //-------***** Init
    //------------------------------------------------------------------------
    public LayeredCanvas(Canvas canvas)
    {
        _canvas = canvas;
        _canvasTransform = _canvas.transform;

        // GetValues returns the values sorted by value, so the layer order follows the enum's
        // numbers, not its declaration order.
        var values = (TLayerEnum[])Enum.GetValues(typeof(TLayerEnum));
        _layerDict = new Dictionary<TLayerEnum, Transform>(values.Length);
        
        // An enum that gives two names the same value lists that value twice; the assertion flags
        // it, and Dictionary.Add in CreateLayerTransforms throws on the second copy.
        Debug_ValidateEnumValues(values);
        CreateLayerTransforms(values);
        Debug_CreateHookBehaviour();
    }

    //------------------------------------------------------------------------
    //-------***** API
    //------------------------------------------------------------------------
    public void AddScreen(TLayerEnum layer, Transform screenTransform, bool worldPositionStays = true)
    {
        if (_layerDict.TryGetValue(layer, out var layerTransform))
        {
            // With the default worldPositionStays of true the screen keeps its world placement;
            // passing false keeps its local values relative to the layer.
            screenTransform.SetParent(layerTransform, worldPositionStays);
        }
        else
        {
            Debug.LogError($"[{nameof(LayeredCanvas<TLayerEnum>)}] {_canvas.name}: Unable to find transform for enum value {layer}"); 
        }
    }

    /// <summary>
    /// Enables or disables the canvas component on the Canvas object.
    /// </summary>
    /// <remarks>
    /// The purpose of this method is to avoid the performance hitch when the Canvas is determined to be dirty and needs
    /// to be rebuilt. Canvas will only rebuild if it's enabled and visible on the screen. This method can be used to
    /// enable/disable that.
    /// </remarks>
    public void SetCanvasEnabled(bool enabled)
    {
        _canvas.enabled = enabled;
    }

    public void RemoveAllScreens()
    {
        // Every direct child is treated as a layer, including override-sorting canvases that the
        // validation allows. Object.Destroy is deferred to the end of the frame, so the counts
        // read at the start of each loop stay valid while destroying.
        for (int i = 0, childCount = _canvas.transform.childCount; i < childCount; i++)
        {
            Transform layerTransform = _canvasTransform.GetChild(i);

            for (int j = 0, layerChildCount = layerTransform.childCount; j < layerChildCount; j++)
            {
                Transform screenTransform = layerTransform.GetChild(j);

                if (!screenTransform.CompareTag("DontDestroyScreen")) {
                    UnityEngine.Object.Destroy(screenTransform.gameObject);
                }
            }
        }
    }

    private void CreateLayerTransforms(TLayerEnum[] values)
    {
        // Counted before any layer is added, and the new layers are appended after, so indices
        // below this count are the original children. Example: 2 existing children and a 3-value
        // enum leave the originals at 0 and 1 and the layers at 2 to 4.
        int preExistingChildCount = _canvasTransform.childCount;
        Transform firstLayerTransform = null;

        for (int i = 0, length = values.Length; i < length; i++)
        {
            TLayerEnum layerValue = values[i];
            Transform layerTransform = CreateLayerTransform(layerValue);
            _layerDict.Add(layerValue, layerTransform);

            if (firstLayerTransform == null)
            {
                firstLayerTransform = layerTransform;
            }
        }

        GDbg.assert(firstLayerTransform != null,
            "No layer transforms were created, was the enum empty?"
        );

        if (preExistingChildCount > 0)
        {
            Debug.Log($"[{nameof(LayeredCanvas<TLayerEnum>)}] {_canvas.name}: Moving {preExistingChildCount} pre-existing children to the {firstLayerTransform.name} layer transform");

            // Walks backwards, so moving a child out does not shift the index of the ones still to
            // move.
            for (int i = preExistingChildCount - 1; i >= 0; i--)
            {
                Transform child = _canvasTransform.GetChild(i);
                child.SetParent(firstLayerTransform, true); // LayeredCanvas.Debug_OnTransformChildrenChanged() is invoked, this is by design
            }
        }
    }

    private Transform CreateLayerTransform(TLayerEnum layerValue)
    {
        var layerObject = new GameObject(layerValue.ToString());
        layerObject.layer = _canvas.gameObject.layer;

        var layerRectTransform = layerObject.AddComponent<RectTransform>();
        // Passing false keeps the new object's local values; the anchors and offsets below then
        // stretch it over the whole canvas.
        layerRectTransform.SetParent(_canvasTransform, false);

        layerRectTransform.anchorMin        = Vector2.zero;
        layerRectTransform.anchorMax        = Vector2.one;
        layerRectTransform.offsetMin        = Vector2.zero;
        layerRectTransform.offsetMax        = Vector2.zero;

        return layerRectTransform;
    }

    //------------------------------------------------------------------------
    //-------***** Debug methods
    //------------------------------------------------------------------------

    private void Debug_ValidateEnumValues(TLayerEnum[] values)
    {
        int expectedValue = 0;
        for (int i = 0, length = values.Length; i < length; i++)
        {
            TLayerEnum value = values[i];

            // Unboxing to int succeeds only when the enum's underlying type is int; a byte or long
            // enum throws InvalidCastException here.
            GDbg.assert(((int) (object) value) == expectedValue,
                $"[{nameof(LayeredCanvas<TLayerEnum>)}] {_canvas.name}: Enum type provided ({typeof(TLayerEnum)}) doesn't have consecutive int values starting from 0, this is a requirement"
            );

            expectedValue++;
        }
    }

    private void Debug_CreateHookBehaviour()
    {
        // An existing hook is reused, so several LayeredCanvas instances on one Canvas share a
        // component and each adds its own handler.
        LayeredCanvasDebugUnityHooks unityHooks = _canvas.GetComponent<LayeredCanvasDebugUnityHooks>();
        if (unityHooks == null)
        {
            unityHooks = _canvas.gameObject.AddComponent<LayeredCanvasDebugUnityHooks>();
        }
        
        unityHooks.OnTransformChildrenChangedEvent += Debug_OnTransformChildrenChanged;
    }
    
    private void Debug_OnTransformChildrenChanged()
    {
        MainThreadDispatcher.StartCoroutine(Debug_ValidateTransformChildrenRoutine());
    }

    private IEnumerator Debug_ValidateTransformChildrenRoutine()
    {
        // Waiting one frame lets a child that is added to the canvas and moved into a layer within
        // the same frame pass without an error.
        yield return null;

        for (int i = 0, childCount = _canvasTransform.childCount; i < childCount; i++)
        {
            Transform child = _canvasTransform.GetChild(i);
            if (_layerDict.ContainsValue(child)) continue;

            Canvas childCanvas = child.gameObject.GetComponent<Canvas>();
            // A child canvas with override sorting sets its own sorting order, so its sibling
            // position does not decide when it draws.
            if (childCanvas != null && childCanvas.overrideSorting) continue;

            string message =    "A layered canvas contains a child which is not one of the layer transforms, this should not be added directly to the Canvas transform and instead should be passed to LayeredCanvas.AddScreen(). Adding it directly to the Canvas breaks the render order" +
                                $"\n\nDetails:\nCanvas - {_canvas.name}\nChild - {child.name}";
            Debug.LogError($"[{nameof(LayeredCanvas<TLayerEnum>)}] {_canvas.name}: {message}", child.gameObject);
        }
    }
}

public class LayeredCanvasDebugUnityHooks : MonoBehaviour
{
    #region EVENTS

    public event Action OnTransformChildrenChangedEvent;

    #endregion // EVENTS

    #region UNITY CALLBACKS

    private void OnTransformChildrenChanged()
    {
        OnTransformChildrenChangedEvent?.Invoke();
    }

    private void OnDestroy()
    {
        OnTransformChildrenChangedEvent = null;
    }

    #endregion // UNITY CALLBACKS
}
