using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple adapter to inject a list of units into a ScrollView
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ListViewAdapter : MonoBehaviour
{
    [SerializeField]
    private RectTransform _listItemViewPrefab = null;

    [SerializeField]
    [Header("Scrollbar tweaks")]
    private bool _forceScrollbarPagination = false;

    [SerializeField]
    private int _itemsPerPage = 10;
    
    private ScrollRect _owner = null;
    private Scrollbar _scrollbar = null;

    //------------------------------------------------------------------------
    //-------***** Init
    //------------------------------------------------------------------------
    private void Awake()
    {
        _owner = GetComponent<ScrollRect>();
        if(_forceScrollbarPagination) _scrollbar = GetComponentInChildren<Scrollbar>();
    }

    //------------------------------------------------------------------------
    //-------***** API
    //------------------------------------------------------------------------
    public void Initialise<T>(Action<GameObject, T> initialiseItem, IEnumerable<T> modelData)
    {
        // Old items are destroyed first; Destroy is deferred, so the old children remain under
        // content until frame end alongside the new ones.
        DestroyListItems();
        CreateListItems(initialiseItem, modelData);
    }

    /// <summary>
    /// Instantiate the prefab for each unit, and Initialise them
    /// </summary>
    private void CreateListItems<T>(Action<GameObject, T> initialiseItem, IEnumerable<T> modelData)
    {
        var modelDataCount = 0;
        foreach (var itemView in modelData)
        {
            // Each model item gets its own prefab instance under the ScrollRect content,
            // initialised by the caller's callback.
            var listItem = Instantiate(_listItemViewPrefab, _owner.content.transform);
            initialiseItem(listItem.gameObject, itemView);
            modelDataCount++;
        }
        
        if (!_forceScrollbarPagination || _scrollbar == null) return;

        // Rounds items per page up to steps, e.g. 25 items at 10 per page gives 3 steps (2.5 rounds
        // up to 3 in Mathf.CeilToInt); a value of 0 or 1 leaves the scrollbar
        // unstepped.
        _scrollbar.numberOfSteps = Mathf.CeilToInt((float)modelDataCount / (float)_itemsPerPage);
    }

    /// <summary>
    /// Destroy any pre-existing items in the scrollview
    /// </summary>
    private void DestroyListItems()
    {
        foreach (Transform child in _owner.content.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
