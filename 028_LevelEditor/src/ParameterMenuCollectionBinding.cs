/*
 * Rebuilds a list of parameter UI nodes whenever the bound collection changes. Each entry's node
 * type picks a parked instance of that type when pooling is on, or else a prefab from the
 * definitions asset. Each node receives its entry's data, and all node objects go to the carousel
 * input handler together with the stored selected index. ResetItems runs first each time, either
 * destroying the previous nodes or parking them by type under the unused parent.
 */
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class ParameterMenuCollectionBinding : PropertyBinding<IEnumerable>
{
    [SerializeField] private ParameterMenuNodeDefinitions _nodeDefinitions;
    [SerializeField] private SimpleCarrouselInputHandler _inputHandler;

    [SerializeField] private Transform _itemsParent;
    [SerializeField] private bool _enablePoolingItems;
    [SerializeField, ShowIf("_enablePoolingItems")] private Transform _unusedItemsParent;

    /// <summary>
    /// These three lists stay parallel: position i in each holds the view model, its node type and
    /// its GameObject.
    /// </summary>
    private List<ViewModel> _instances = new List<ViewModel>();
    private List<ParameterNodeType> _instanceTypes = new List<ParameterNodeType>();
    private List<GameObject> _instanceGOs = new List<GameObject>();

    /// <summary>
    /// Parked instances per node type, filled by ResetItems and drained by HandleChanged, used only
    /// when pooling is enabled.
    /// </summary>
    private Dictionary<ParameterNodeType, List<ViewModel>> _freeInstancePool = new Dictionary<ParameterNodeType, List<ViewModel>>();

    private int _selectedIndex = 0;

    public int SelectedIndex
    {
        get => _selectedIndex;
        set => _selectedIndex = value;
    }

    protected override void HandleChanged(IEnumerable enumerable)
    {
        // The bound collection must be a ParameterMenuNodeEntry array, since the cast runs before
        // the null checks.
        var array = (LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[])enumerable;
        if (Helpers.IsNull(enumerable) ||
            Helpers.IsNull(array))
        {
            return;
        }
        
        ResetItems();

        for (int i = 0; i < array.Length; i++)
        {
            var parameterNodeEntry = array[i];

            ViewModel updateableObject = null;
            
            if (_enablePoolingItems)
            {
                if (_freeInstancePool.ContainsKey(parameterNodeEntry.NodeType) && _freeInstancePool[parameterNodeEntry.NodeType].Count > 0)
                {
                    updateableObject = _freeInstancePool[parameterNodeEntry.NodeType].PopBackAndReturn();
                    updateableObject.transform.SetParent(_itemsParent);
                }
            }
            
            if (updateableObject == null)
            {
                var typePrefab = GetPrefabForType(parameterNodeEntry.NodeType);

                GDbg.assert(Helpers.IsNotNull(typePrefab), "Unable to find prefab for type " + parameterNodeEntry.NodeType + " for entry" + parameterNodeEntry);
                updateableObject = Instantiate(typePrefab, _itemsParent);
            }

            _instances.Add(updateableObject);
            _instanceTypes.Add(parameterNodeEntry.NodeType);
            _instanceGOs.Add(updateableObject.gameObject);
            updateableObject.SetData(parameterNodeEntry.NodeData);
        }

        // The handler gets the node objects in entry order along with SelectedIndex, which this
        // class only stores.
        _inputHandler.SetOptions(_instanceGOs.ToArray(), _selectedIndex);
    }

    private ViewModel GetPrefabForType(ParameterNodeType nodeType)
    {
        return _nodeDefinitions.GetValueForType(nodeType);
    }

    void ResetItems()
    {
        // Walking backwards puts two same-type nodes A, B into the pool as B, A, so
        // PopBackAndReturn hands out A first again.
        for (var i = _instances.Count - 1; i >= 0; i--)
        {
            var obj = _instances[i];
            
            if (_enablePoolingItems)
            {
                var nodeType = _instanceTypes[i];

                if (!_freeInstancePool.ContainsKey(nodeType))
                {
                    _freeInstancePool[nodeType] = new List<ViewModel>();
                }
                
                _freeInstancePool[nodeType].Add(obj);
                obj.transform.SetParent(_unusedItemsParent);
            }
            else
            {
                Destroy(obj.gameObject);
            }
        }

        _instances.Clear();
        _instanceTypes.Clear();
        _instanceGOs.Clear();
    }
}
