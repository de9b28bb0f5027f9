using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When applied to a container of buttons, links the active buttons with explicit left/right navigation that wraps around from the last to the first.
/// This is done by <see cref="PopulateSelectables"/> and <see cref="ConfigureNavigation"/> when the container is enabled.
/// </summary>
public class DynamicCarousel : MonoBehaviour
{
    List<Selectable> _selectables = new List<Selectable>();

    [SerializeField]
    Transform _container;

    private void OnEnable()
    {
        int childrenCount = _container.childCount;
        if (childrenCount == 0)
        {
            return;
        }
        
        // Allocates a larger list only when the children exceed the capacity, otherwise reuses it.
        if(childrenCount > _selectables.Capacity)
        {
            _selectables = new List<Selectable>(childrenCount);
        }
        else
        {
            _selectables.Clear();
        }
        
        PopulateSelectables();

        ConfigureNavigation();       
    }

    private void PopulateSelectables()
    {
        // Inactive children and children without a Selectable are skipped, so the ring links only
        // the buttons that can be used.
        foreach(Transform child in _container)
        {
            if (!child.gameObject.activeSelf) 
            {
                continue;
            }
            
            Selectable selectable = child.GetComponent<Selectable>();

            if (selectable != null)
            {
                _selectables.Add(selectable);
            }
        }
    }

    /// <summary>
    /// Links each selectable to its neighbours in child order, wrapping at the ends. With buttons
    /// A, B, C: A goes left to C and C goes right to A. A single button points to itself both ways.
    /// </summary>
    private void ConfigureNavigation()
    {
        if (_selectables.Count == 0)
        {
            return;
        }

        Selectable first = _selectables[0];
        Selectable last = _selectables[_selectables.Count - 1];

        for (int i = 0; i < _selectables.Count; i++)
        {
            Selectable current = _selectables[i];
            Selectable previous = (i == 0) ? last : _selectables[i - 1];
            Selectable next = (i == _selectables.Count - 1) ? first : _selectables[i + 1];

            current.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnLeft = previous,
                selectOnRight = next
            };
        }
    }
}
