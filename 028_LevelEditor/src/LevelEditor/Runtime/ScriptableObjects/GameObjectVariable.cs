/*
 * A ScriptableObject asset that holds a GameObject reference and can be created from the asset
 * menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/GameObjectVariable", fileName = "GameObjectVariable")]
    public class GameObjectVariable : ScriptableObjectVariable<GameObject> { }
}
