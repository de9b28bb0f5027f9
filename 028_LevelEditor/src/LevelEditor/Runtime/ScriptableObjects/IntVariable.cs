/*
 * A ScriptableObject asset that holds an int value and can be created from the asset menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/IntVariable", fileName = "IntVariable")]
    public class IntVariable : ScriptableObjectVariable<int> { }
}
