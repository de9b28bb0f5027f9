/*
 * A ScriptableObject asset that holds a bool value and can be created from the asset menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/BoolVariable", fileName = "BoolVariable")]
    public class BoolVariable : ScriptableObjectVariable<bool> { }
}
