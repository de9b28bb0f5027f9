using System.Linq;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using static LevelEditorParametersManager;



/// <summary>
/// Base for a component that edits, saves, loads and copies one kind of setting on a placeable
/// object.
/// </summary>
public abstract class LevelEditorPlaceableParameterHandler : MonoBehaviour
{
    /// <summary>
    /// Read data from a JSON Data Schema
    /// </summary>
    public abstract void Read(UGCObjectDataSchema schema);

    /// <summary>
    /// Write our object's data into a JSON Data schema.
    /// </summary>
    public abstract void Write(UGCObjectDataSchema schema);

    /// <summary>
    /// Copy the original selected object's editor parameters into the new object in a pseudo deep copy.
    /// </summary>
    /// <param name="originalObject"> the previously selected level editor placeable that contains the setting we want to copy. </param>
    public abstract void CopyActiveParameters(LevelEditorPlaceableObject originalObject);

    /// <summary>
    /// Creates settings entries for manipulating the currently selected level editor placed object.
    ///
    /// Should return NULL if the editor setting type is not supported by this parameter or is not available for the selected object.
    /// </summary>
    public abstract LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj);

    /// <summary>
    /// When true, subclasses pass PreviewParameters as the selection callback for their entries.
    /// </summary>
    public bool _shouldPreview = true;
    /// <summary>
    /// Preview the parameters on the placeable object
    /// </summary>
    public void PreviewParameters()
    {
        // Responders on this object and its active children are included.
        IParameterPreviewResponder[] previewResponders = GetComponentsInChildren<IParameterPreviewResponder>();
        foreach (IParameterPreviewResponder response in previewResponders)
        {
            response.Preview();
        }
    }

    public void PreviewValueChanged()
    {
        IParameterPreviewResponder[] previewResponders = GetComponentsInChildren<IParameterPreviewResponder>();
        foreach (IParameterPreviewResponder response in previewResponders)
        {
            response.PreviewValueChanged();
        }
    }
}
