using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click and submit both run the same callback. Nothing happens until SetCallback is called.
/// </summary>
public class EnvSelectButton : MonoBehaviour, ISubmitHandler, IPointerClickHandler
{
    /// <summary>
    /// TMP has an expensive method whereby it descends through the parent tree to check for a canvas. 
    /// As TMP.SetText modifies this, the object can't be placed inside a layout hierarchy. 
    /// By having TextMeshProUGUI outside the GridOption hierarchy, we gain a performance improvement.
    /// </summary>
    [SerializeField] 
    TextMeshProUGUI[] _textMeshes;
    
    Action _callback;

    public void SetText(string text)
    {
        // Every listed text mesh gets the same string.
        foreach(var textMesh in _textMeshes)
        {
            textMesh.text = text;
        }
    }

    public void SetCallback(Action callback)
    {
        _callback = callback;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        _callback?.Invoke();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        _callback?.Invoke();
    }
}
