/*
 * Asset holding tags picked in the inspector; Contains does a linear, case-sensitive exact match
 * and returns false for an empty list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TagListSO" , menuName = "Scriptable Objects/Tag List")]
public class TagListScriptableObject : ScriptableObject
{
    [SerializeField, TagSelector] private string[] _tags; 

    public bool Contains(string tag)
    {
        for (var index = 0 ; index < _tags.Length ; index++)
        {
            if (_tags[index] == tag) 
            { 
                return true; 
            }
        }
        return false;
    }
}
