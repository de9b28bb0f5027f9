/*
 * Base component that lives beside a CompoundSimpleGroup and caches it in Awake. It turns compound
 * settings into level editor parameter entries, which subclasses build. Subclasses also write
 * their settings into the compound, read them from a schema and restore them from stored
 * parameters. The active-object and preview hooks do nothing unless overridden.
 */
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

[RequireComponent(typeof(CompoundSimpleGroup))]
public abstract class CompoundAggregateBehaviour : MonoBehaviour, IParameterPreviewResponder
{
    [SerializeField]
    private bool _showParametersInMenu = true;

    protected CompoundSimpleGroup _compound;

    protected abstract LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] GetSpecializedParameterEntries();

    protected virtual void Awake()
    {
        _compound = GetComponent<CompoundSimpleGroup>();
    }

    /// <summary>
    /// When the serialized flag hides parameters from the menu, this returns null and the subclass
    /// builder is never called.
    /// </summary>
    public LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries()
    {
        if (!_showParametersInMenu)
        {
            return null;
        }

        return GetSpecializedParameterEntries();
    }

    public virtual void StartActiveObject(bool newState)
    {
    }

    public virtual void EndActiveObject()
    {
    }

    public virtual void ResetActiveObject()
    {
    }

    public void PreviewParameters()
    {
        // GetComponentsInChildren also searches this GameObject, so this component's own Preview
        // override runs along with those of child responders.
        var parameterPreviewResponders = GetComponentsInChildren<IParameterPreviewResponder>();
        foreach (var previewResponder in parameterPreviewResponders)
        {
            previewResponder.Preview();
        }
    }

    public virtual void Preview()
    {
    }

    public virtual void PreviewValueChanged()
    {
    }

    public virtual void EndPreview()
    {
    }

    public abstract void RefreshSettings();

    public abstract void Read(UGCObjectDataSchema schema);

    public abstract void RestoreFromParameters();
}
