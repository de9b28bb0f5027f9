namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding the reticle mode, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/ReticleModeVariable", fileName = "ReticleModeVariable")]
    public class ReticleModeVariable : ScriptableObjectVariable<global::BrisaRa.LevelEditorStateReticleBase.ReticleMode> { }
}
