/*
 * On Start, gives this object a Canvas, adding one if missing, and makes it override sorting with
 * the serialized layer name and order.
 */
using UnityEngine;

public class UIDropdownLayerSetting : MonoBehaviour
{
    [SerializeField]
    private string _sortingLayerOverride;
    [SerializeField]
    private int _sortingOrderOverride;

    private void Start()
    {
        FixLayers();
    }

    private void FixLayers()
    {
        Canvas c = GetComponent<Canvas>();
        if (!c)
        {
            c = gameObject.AddComponent<Canvas>();
        }
        c.overrideSorting = true;
        c.sortingOrder = _sortingOrderOverride;
        c.sortingLayerName = _sortingLayerOverride;
    }
}
