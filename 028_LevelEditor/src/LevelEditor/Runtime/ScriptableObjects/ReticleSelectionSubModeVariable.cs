namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding the reticle's selection sub-mode, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/ReticleSelectionSubModeVariable", fileName = "ReticleSelectionSubModeVariable")]
    public class ReticleSelectionSubModeVariable : ScriptableObjectVariable<global::BrisaRa.LevelEditorStateReticleInputHandler.ReticleSelectionSubMode> { }
}
