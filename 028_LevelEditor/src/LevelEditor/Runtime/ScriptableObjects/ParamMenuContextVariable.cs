/*
 * A ScriptableObject asset that holds a level editor parameter menu context and can be created
 * from the asset menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/ParamMenuContextVariable", fileName = "ParamMenuContextVariable")]
    public class ParamMenuContextVariable : ScriptableObjectVariable<FG.Common.LevelEditorManager.ParamMenuContext> { }
}
