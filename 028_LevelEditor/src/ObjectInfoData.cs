/*
 * Bundles the shared variable assets the object info panel reads into one object filled by its
 * constructor, with a single mutable field that picks the panel type.
 */
using LevelEditor.Runtime.ScriptableObjects;

/// <summary>
/// What the object info panel reads: the shared variables for the selected, highlighted and carousel objects, the
/// reticle, navigation and parameter-menu modes, and the panel size it shows.
/// </summary>
public class ObjectInfoData
{
    /// <summary>
    /// These references are fixed at construction, while the variables they point to are shared and
    /// can change elsewhere.
    /// </summary>
    public readonly PlaceableObjectVariable SelectedObject;
    public readonly PlaceableObjectVariable HighlightedObject;
    public readonly PlaceableObjectDataVariable CarouselPlaceableObjectData;
    /// <summary>
    /// The array of selected objects is kept next to the single SelectedObject, so readers can
    /// handle one or several selections.
    /// </summary>
    public readonly PlaceableObjectArrayVariable SelectedObjects;
    public readonly WorldSpaceUIVariable WorldSpaceUIIn2DReticle;
    public readonly NavigationUIControllerModeVariable NavigationUIControllerMode;
    public readonly ReticleModeVariable ReticleMode;
    public readonly ReticleSelectionSubModeVariable ReticleSelectionSubMode;
    public readonly ParamMenuContextVariable ParamMenuContext;
    /// <summary>
    /// Unlike its neighbours, this name ends in Variable, and it holds the drawable-mode flag as a
    /// shared BoolVariable.
    /// </summary>
    public readonly BoolVariable DrawableModeShowObjectInfoVariable;

    /// <summary>
    /// typeToShow is the only writable field; it starts at PanelType.NONE and stays there until a
    /// caller sets it.
    /// </summary>
    public PanelType typeToShow = PanelType.NONE;

    /// <summary>
    /// Arguments come in field order and are stored unchecked, so a null argument leaves that field
    /// null.
    /// </summary>
    public ObjectInfoData(PlaceableObjectVariable selectedObject,
                          PlaceableObjectVariable highlightedObject,
                          PlaceableObjectDataVariable carouselPlaceableObjectData,
                          PlaceableObjectArrayVariable selectedObjects,
                          WorldSpaceUIVariable worldSpaceUIIn2DReticle,
                          NavigationUIControllerModeVariable navigationUIControllerMode,
                          ReticleModeVariable reticleMode,
                          ReticleSelectionSubModeVariable reticleSelectionSubMode,
                          ParamMenuContextVariable paramMenuContext,
                          BoolVariable drawableModeShowObjectInfoVariable)
    {
        SelectedObject = selectedObject;
        HighlightedObject = highlightedObject;
        CarouselPlaceableObjectData = carouselPlaceableObjectData;
        SelectedObjects = selectedObjects;
        WorldSpaceUIIn2DReticle = worldSpaceUIIn2DReticle;
        NavigationUIControllerMode = navigationUIControllerMode;
        ReticleMode = reticleMode;
        ReticleSelectionSubMode = reticleSelectionSubMode;
        ParamMenuContext = paramMenuContext;
        DrawableModeShowObjectInfoVariable = drawableModeShowObjectInfoVariable;
    }
}
