/*
 * Asset that maps each parameter node type to the view-model prefab used to build its UI node, and
 * the menu binding looks prefabs up by type through GetValueForType. The pairs are edited as a
 * serialized array of key and value entries.
 */
using System;
using Rennelor.Tools.MVVM;
using UnityEngine;

[CreateAssetMenu(fileName="ParameterMenuNodeDefinitions",
    menuName="Albenia/Scriptable Objects/ParameterMenuNode Definition")]
public class ParameterMenuNodeDefinitions : ArrayToDictionaryDefinitionScriptable<ParameterNodeType, ViewModel, ParameterMenuNodeDefinitions.ParameterDefinitionArrayEntry>
{
    [Serializable]
    public class ParameterDefinitionArrayEntry : ArrayToDictionaryDefinitionScriptable<ParameterNodeType, ViewModel, ParameterMenuNodeDefinitions.ParameterDefinitionArrayEntry>.ArrayEntry
    {
        [SerializeField] private ParameterNodeType _key;
        [SerializeField] private ViewModel _value;
        public ParameterNodeType GetKey() { return _key; }
        public ViewModel GetValue() { return _value; }
    }
}
