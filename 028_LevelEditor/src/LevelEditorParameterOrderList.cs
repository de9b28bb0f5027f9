/*
 * Asset holding an ordered array of parameter order items. The array is empty by default and is
 * read through ParameterOrderedItems.
 */
using System.Collections.Generic;
using ScriptableObjects;
using UnityEngine;

[CreateAssetMenu(fileName = "ParameterOrderList", menuName = "Albenia/Scriptable Objects/Parameter Order Item - List")]
public class LevelEditorParameterOrderList : ScriptableObject
{
    [SerializeField]
    private LevelEditorParameterOrderItem[] _parameterOrderedItems = new LevelEditorParameterOrderItem[] { };
    public LevelEditorParameterOrderItem[] ParameterOrderedItems { get { return _parameterOrderedItems; } }
}
