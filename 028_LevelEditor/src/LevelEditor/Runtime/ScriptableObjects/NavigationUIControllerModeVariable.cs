/*
 * A ScriptableObject asset that holds a navigation UI controller mode and can be created from the
 * asset menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/NavigationUIControllerModeVariable", fileName = "NavigationUIControllerModeVariable")]
    public class NavigationUIControllerModeVariable : ScriptableObjectVariable<LevelEditorNavigationUIController.Mode> {}
}
