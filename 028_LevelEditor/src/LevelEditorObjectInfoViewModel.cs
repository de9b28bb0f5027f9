/*
 * Drives an info panel that shows the name, description and cost of the placeable object being
 * hovered, selected, highlighted or picked in the carousel, or a cost summary for a
 * multi-selection. Awake subscribes one handler per broadcaster event, and each handler reads live
 * values from the ObjectInfoData passed to SetData, so SetData must run before any of those events
 * arrive. Handlers either route through SetObjectDescription, which stores the object in _lepo and
 * picks Full or Min, or call TrySetPanelType directly. TrySetPanelType records the requested type,
 * can refuse while drawables hide info on the floor submode, and writes typeToShow only on a real
 * change. Bound properties are computed at read time from _infoData and _lepo, so the view sees
 * changes only through explicit RaisePropertyChanged calls.
 */
using UnityEngine;

using System.Linq;
using System.Collections.Generic;

using Albenia.Framework;

using FG.Common;
using FG.Common.Fraggle;

using Events;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using BrisaRa;
using ScriptableObjects;
using LevelEditor.Runtime.ScriptableObjects;

public class LevelEditorObjectInfoViewModel : ViewModel
{
    #region Serialized Data
    
    /// <summary>
    /// Resolves the localisation keys for the object name, the description and the multi-selection
    /// label.
    /// </summary>
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] private LocalisedStrings _localisedStrings;
    
    #endregion
    
    #region Fields

    /// <summary>
    /// Shared model assigned in SetData; it holds the panel type and the runtime variables that
    /// every event handler reads.
    /// </summary>
    private ObjectInfoData _infoData;
    /// <summary>
    /// Object whose text and cost are displayed; for a grouped object it ends up as the group's
    /// main placeable.
    /// </summary>
    private LevelEditorPlaceableObject _lepo = null;
    /// <summary>
    /// Cost read after the last description or multi-select update, compared in
    /// SetObjectDescription to decide whether to signal a cost change.
    /// </summary>
    private int _prevCost = 0;
    
    /// <summary>
    /// Last type passed to TrySetPanelType without skipAttemptAssign; restored when drawable mode
    /// allows object info again.
    /// </summary>
    private PanelType _lastAttemptedType = PanelType.NONE;
    /// <summary>
    /// Starts true, is cleared when the parameter menu is shown, and is set again when it closes.
    /// </summary>
    private bool _showParamMenuHint = true;
    #endregion

    #region Data Properties

    /// <summary>
    /// Exposed as an int for binding and read straight from the model on every access.
    /// </summary>
    public int CurrentPanelType => (int)_infoData.typeToShow;

    public int ObjectCost
    {
        // Recomputed on every read. Full and Min ask the cost handler for the secondary
        // placeable's cost when the owner has a secondary-prefab variant. Collapsed sums GetCost
        // over the non-null selected objects, so objects costing 2, 3 and 5 give 10. NONE gives 0.
        get
        {
            int cost = 0;
            
            if (_infoData.typeToShow == PanelType.Full || _infoData.typeToShow == PanelType.Min)
            {
                if (Helpers.IsNotNull(_lepo))
                {
                    PlaceableVariant_SecondaryPrefab spSO = _lepo.ObjectData.Owner.GetVariant<ScriptableObjects.PlaceableVariant_SecondaryPrefab>();
                    if (spSO != null)
                    {
                        cost = spSO.Owner.GetCostHandler().GetCalculatedCost(_lepo.SecondaryPlaceableObject);
                    }

                    // Both a missing secondary variant and a secondary cost of 0 fall back to the
                    // placeable's own cost.
                    if (cost == 0)
                    {
                        cost = _lepo.GetCost();
                    }
                }
            }
            else if (_infoData.typeToShow == PanelType.Collapsed)
            {
                foreach (var obj in _infoData.SelectedObjects.RuntimeValue)
                {
                    if (Helpers.IsNotNull(obj))
                    {
                        cost += obj.GetCost();
                    }
                }
            }

            return cost;
        }
    }

    /// <summary>
    /// Hides the cost when nothing is priced, which includes the NONE panel and an empty selection.
    /// </summary>
    public bool ObjectCostVisible => ObjectCost > 0;

    public string ObjectName
    {
        get
        {
            // Empty when no object is stored; otherwise the object's name key is looked up.
            return (Helpers.IsNull(_lepo)) ? "" : _localisedStrings.GetString(_lepo.ObjectData.GetName());
        }
    }
    
    /// <summary>
    /// Replaces the &lt;number&gt; token with the selection count over a fixed 20, so 7 selected
    /// objects read 7/20.
    /// </summary>
    public string ObjectsSelectedText => _localisedStrings.GetString("wle_objectsselected").Replace("<number>", 
        _infoData.SelectedObjects.RuntimeValue.Length + "/" + 20);

    public string ObjectDescription
    {
        get
        {
            return (Helpers.IsNull(_lepo)) ? "" : _localisedStrings.GetString(_lepo.ObjectData.GetDescription());
        }
    }

    public bool ShowParametersHint => _showParamMenuHint;

    /// <summary>
    /// The value is constant; only the change notification raised for it in OnMenuCostChanged
    /// carries meaning.
    /// </summary>
    public bool UpdateTransformPunch => true;

    #endregion
    #region Events

    /// <summary>
    /// Handles returned by the broadcaster, kept so OnDestroy can deregister every subscription
    /// made in Awake.
    /// </summary>
    private List<Events.EventSystem.Handle> _handles = new List<Events.EventSystem.Handle>();

    /// <summary>
    /// Every lambda discards its event payload; the handlers read current state from _infoData
    /// instead.
    /// </summary>
    private void Awake()
    {
        _handles.Add(Broadcaster.Instance.Register<OnReticleModeChanged>(evt => OnReticleModeChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnSelectedObjectUpdated>(evt => OnSelectedObjectUpdated()));
        _handles.Add(Broadcaster.Instance.Register<OnCarouselObjectChanged>(evt => OnCarouselObjectChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnHighlightObjectChanged>(evt => OnHighlightedObjectChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnParameterMenuContextChanged>(evt => OnParamMenuContextChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnReticleSubModeChanged>(evt => OnReticleSubModeChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnMultiSelectionChanged>(evt => OnMultiSelectionChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnWorldSpaceUIInReticleChanged>(evt => OnWSUIInReticleChanged()));
        _handles.Add(Broadcaster.Instance.Register<OnDrawableShowObjectInfoChanged>(evt => OnDrawableShowObjectInfoChanged()));
        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Removes all broadcaster subscriptions added in Awake.
        EventSystemUtils.DeregisterAllHandles(_handles);
    }
    #endregion
    
    #region Setup

    public override void SetData(object data)
    {
        base.SetData(data);
        // Asserts first and then still guards, so data of another type is ignored and the previous
        // model stays bound.
        GDbg.assert(data is ObjectInfoData, "ObjectInfoViewModel Data does not parse properly", this);

        if (!(data is ObjectInfoData)) return;
        
        _infoData = (ObjectInfoData) data;
        // Requests a hidden panel and records NONE as the last attempted type; nothing changes if
        // the new model is already NONE.
        TrySetPanelType(PanelType.NONE);
        // Pushes the current hint flag to the view for the newly bound data.
        RaisePropertyChanged(nameof(ShowParametersHint));
    }
    
    #endregion
    
    #region Internal Methods
    
    private void OnMultiSelectionChanged()
    {   
        // A non-empty multi-selection switches to the collapsed summary, and an empty one hides
        // the panel; a null selection variable changes nothing.
        if (Helpers.IsNotNull(_infoData.SelectedObjects))
        {
            if(_infoData.SelectedObjects.RuntimeValue.Length != 0) SetMultiSelectDescription();
            else TrySetPanelType(PanelType.NONE);
        }
    }

    private void OnDrawableShowObjectInfoChanged()
    {
        // here we check if the drawable mode is forcing the panel type to not show, either we hide at the drawable's bidding or we show the last attempted value that was not overriden by the drawable mode
        if (!_infoData.DrawableModeShowObjectInfoVariable.RuntimeValue)
        {
            TrySetPanelType(PanelType.NONE, true);
        }
        else
        {
            TrySetPanelType(_lastAttemptedType);
        }
        
    }
    
    /// <summary>
    /// Three outcomes: with no UI element in the reticle it falls back to the highlighted object; a
    /// UI element that displays a description and has a placeable shows that placeable; any other
    /// UI element hides the panel.
    /// </summary>
    private void OnWSUIInReticleChanged()
    {
        if (Helpers.IsNotNull(_infoData.WorldSpaceUIIn2DReticle))
        {
            LevelEditorWorldSpaceUI wsui = _infoData.WorldSpaceUIIn2DReticle.RuntimeValue;
            LevelEditorPlaceableObject lepo = null;
            // lepo is assigned inside the condition only after the earlier checks pass, so it is
            // non-null whenever isValid is true.
            bool isValid = Helpers.IsNotNull(wsui) && wsui.DisplayDescription() && Helpers.IsNotNull(lepo = wsui.GetPlaceable());
           
            if(!isValid && Helpers.IsNull(wsui))
            {
                OnHighlightedObjectChanged();
            }
            else if(isValid)
            {
                SetObjectDescription(lepo, true);
            }
            else
            {
                TrySetPanelType(PanelType.NONE);
            }

        }
        else
        {
            TrySetPanelType(PanelType.NONE);
        }
        
    }
    
    /// <summary>
    /// Only the Floor and Rotation submodes act on the panel, hiding it; other submodes leave it as
    /// it is.
    /// </summary>
    private void OnReticleSubModeChanged()
    {
        if (Helpers.IsNotNull(_infoData.ReticleSelectionSubMode))
        {
            LevelEditorStateReticleInputHandler.ReticleSelectionSubMode subMode = _infoData.ReticleSelectionSubMode.RuntimeValue;

            switch (subMode)
            {
                // Instead of basing the Panel Type on the World.Reticle's visibility,
                // we base it on the submode - If the floor is selected, the world reticle won't exist
                case LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Floor:
                case LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Rotation:
                    
                    TrySetPanelType(PanelType.NONE);
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the navigation mode to a panel type. Modes without object focus hide it, Parameter and
    /// Test keep the current panel, and dragging, hovering or selection show Full when the object
    /// accepts the Parameters action, otherwise Min.
    /// </summary>
    private void OnReticleModeChanged()
    {
        LevelEditorNavigationUIController.Mode mode = _infoData.NavigationUIControllerMode.RuntimeValue;

        switch (mode)
        {
            case LevelEditorNavigationUIController.Mode.None:
            case LevelEditorNavigationUIController.Mode.AdvancedRotate:
            case LevelEditorNavigationUIController.Mode.Explore:
            case LevelEditorNavigationUIController.Mode.OptionsMenu:
            case LevelEditorNavigationUIController.Mode.Undo:

                TrySetPanelType(PanelType.NONE);
                break;

            case LevelEditorNavigationUIController.Mode.Parameter:
            case LevelEditorNavigationUIController.Mode.Test:
                break;

            case LevelEditorNavigationUIController.Mode.FloorPaintDragging:
                
                // Reads the controller's live mode; during consecutive floor placement the panel
                // uses Min even when parameters are valid.
                bool isConsecutiveMode = LevelEditorManager.Instance.NavigationUIController.GetMode() ==
                                         LevelEditorNavigationUIController.Mode.FloorPaintConsecutivePlacement;
                bool isParametersValid = _lepo.IsActionValid(LevelEditorPlaceableObject.Action.Parameters) && !isConsecutiveMode;

                TrySetPanelType(isParametersValid ? PanelType.Full : PanelType.Min);
                break;
                
            case LevelEditorNavigationUIController.Mode.Hovering:
            case LevelEditorNavigationUIController.Mode.ObjectSelected:
                
                if (Helpers.IsNotNull(_lepo))
                {
                    TrySetPanelType(_lepo.IsActionValid(LevelEditorPlaceableObject.Action.Parameters)
                        ? PanelType.Full
                        : PanelType.Min);
                }
                else
                {
                    // Loads the highlighted object first, then forces Full whatever type that load
                    // chose.
                    SetObjectDescription(_infoData.HighlightedObject.RuntimeValue, true);
                    TrySetPanelType(PanelType.Full);
                }
                break;
        }
    }

    private void OnSelectedObjectUpdated()
    {
        // Only refreshes while a single-object panel is visible; hidden or collapsed panels ignore
        // selection updates.
        if (_infoData.typeToShow != PanelType.NONE && _infoData.typeToShow != PanelType.Collapsed)
        {
            SetObjectDescription(_infoData.SelectedObject.RuntimeValue, true);
        }
    }
    
    /// <summary>
    /// Shows the carousel's selected variant with parameters turned off, so the panel becomes Min;
    /// a missing variable, element or selection hides it instead.
    /// </summary>
    private void OnCarouselObjectChanged()
    {
        PlaceableObjectDataVariable variable = _infoData.CarouselPlaceableObjectData;
        
        if (Helpers.IsNotNull(variable))
        {
            TreeView.VariantTreeElement obj = variable.RuntimeValue;

            if (Helpers.IsNotNull(obj))
            {
                TreeView.VariantTreeElement selected = obj.Selected;
                
                if (Helpers.IsNotNull(selected))
                {
                    SetObjectDescription(selected.Variant, false);
                    return;
                }
            }
        }
        
        TrySetPanelType(PanelType.NONE);
    }

    private void OnHighlightedObjectChanged()
    {
        // A collapsed multi-selection takes precedence, so highlight changes are ignored while it
        // is shown.
        if (_infoData.typeToShow == PanelType.Collapsed) return;
        
        if (Helpers.IsNotNull(_infoData.HighlightedObject))
        {
            if (Helpers.IsNotNull(_infoData.HighlightedObject.RuntimeValue))
            {
                SetObjectDescription(_infoData.HighlightedObject.RuntimeValue, true);
            }
            else
            {
                TrySetPanelType(PanelType.NONE);
            }
        }
    }
    
    private void OnParamMenuContextChanged()
    {
        // Cancel and Accept leave the hint unchanged; only Show and Close toggle it.
        if (Helpers.IsNotNull(_infoData.ParamMenuContext))
        {
            switch (_infoData.ParamMenuContext.RuntimeValue)
            {
                case LevelEditorManager.ParamMenuContext.Show:
                    _showParamMenuHint = false;
                    RaisePropertyChanged("ShowParametersHint");
                    break;
                case LevelEditorManager.ParamMenuContext.Cancel:
                    break;
                case LevelEditorManager.ParamMenuContext.Accept:
                    break;
                case LevelEditorManager.ParamMenuContext.Close:
                    _showParamMenuHint = true;
                    RaisePropertyChanged("ShowParametersHint");
                    break;
            }
        }
    }

    // tries to set the type to be shown in the info panel. 
    // When it returns false there are special cases where we need to set the desired mode to show while we continue showing some other mode, hence why we save the last Attempted type elsewhere
    // additionally, this system also determines if it's even possible to show the panel
    private bool TrySetPanelType(PanelType type, bool skipAttemptAssign = false)
    {
        if (!skipAttemptAssign)  // when the drawables hide the panel we skip saving the last desired type so it can be shown again once they allow it
        {
            _lastAttemptedType = type;    
        }
        
        // Only non-NONE requests in the Floor submode are checked here, so a NONE request is never
        // refused at this step.
        if (type != PanelType.NONE && _infoData.ReticleSelectionSubMode.RuntimeValue == LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Floor)
        {
            if (!_infoData.DrawableModeShowObjectInfoVariable.RuntimeValue)
            {
                
                GDbg.DebugLog($"[Object info VM] not able to change paneltype to {type.ToString()} as the drawables currently do not allow it", this);
                return false;
            }
        }
        
        if (_infoData.typeToShow == type) return false; // panel type already set, don't do jack
        
        SetPanelType(type);
        return true;
    }

    /// <summary>
    /// Writes the model without checks; its only caller is TrySetPanelType, which records the
    /// attempt and filters repeats first.
    /// </summary>
    private void SetPanelType(PanelType type)
    {
        // here we make internal changes to the model that actually make the panel disappear/reappear

        _infoData.typeToShow = type;
        RaisePropertyChanged("CurrentPanelType");
    }
    
    /// <summary>
    /// Turns a variant into the placeable component on its owner's default object; a null variant
    /// leaves all state unchanged.
    /// </summary>
    private void SetObjectDescription(PlaceableVariant_Base selectedObject, bool showParameters)
    {
        if (Helpers.IsNotNull(selectedObject))
        {
            LevelEditorPlaceableObject lepo = selectedObject.Owner.GetDefaultObject().GetComponent<LevelEditorPlaceableObject>();
            SetObjectDescription(lepo, showParameters);
        }
    }

    /// <summary>
    /// Stores the object, redirects grouped objects to their group's main placeable, chooses Full
    /// or Min, refreshes the bound text and cost, and records the cost for the next comparison.
    /// </summary>
    private void SetObjectDescription(LevelEditorPlaceableObject lepo, bool showParams)
    {
        // True when both objects are null or both share a data owner; moving to an object with a
        // different owner gives false, so a cost difference then does not signal a change.
        bool isSameObject = Helpers.IsNotNull(lepo) == Helpers.IsNotNull(_lepo) &&
                            (Helpers.IsNull(lepo) || lepo.ObjectDataOwner == _lepo.ObjectDataOwner);
        
        _lepo = lepo;
       
        if (Helpers.IsNotNull(lepo))
        {
            // A grouped object recurses with the group's main placeable, which replaces _lepo and
            // performs the rest of the update.
            if (lepo.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                SetObjectDescription(lepo.ObjectGroup.GetMainPlaceableObject(), showParams);
                return;
            }

            if (Helpers.IsNotNull(_lepo))
            {
                bool isConsecutiveMode = LevelEditorManager.Instance.NavigationUIController.GetMode() ==
                                         LevelEditorNavigationUIController.Mode.FloorPaintConsecutivePlacement;
                // Parameters need the caller's permission, the object accepting the Parameters
                // action and no consecutive placement; any one of these failing gives Min.
                bool isParametersValid = showParams && _lepo.IsActionValid(LevelEditorPlaceableObject.Action.Parameters) && !isConsecutiveMode;
                TrySetPanelType(isParametersValid ? PanelType.Full : PanelType.Min);
                
                RaisePropertyChanged(nameof(ObjectCost));
                RaisePropertyChanged(nameof(ObjectCostVisible));
                RaisePropertyChanged(nameof(ObjectName));
                RaisePropertyChanged(nameof(ObjectDescription));

                // Signals a change only when the same object shows parameters and its cost differs
                // from the recorded one, for example the same object going from cost 4 to 6.
                if (ObjectCost != _prevCost && isParametersValid && isSameObject)
                {
                    OnMenuCostChanged();
                }
            }
        }
        else
        {
            // With no object, Full and Min read a cost of 0, so the cost display hides.
            RaisePropertyChanged(nameof(ObjectCost));
            RaisePropertyChanged(nameof(ObjectCostVisible));
        }

        _prevCost = ObjectCost;
    }

    private void OnMenuCostChanged()
    {
        RaisePropertyChanged(nameof(UpdateTransformPunch));
    }

    /// <summary>
    /// Collapses the panel and refreshes the summed cost and the count label; _prevCost then holds
    /// the total.
    /// </summary>
    private void SetMultiSelectDescription()
    {
        TrySetPanelType(PanelType.Collapsed);
        
        RaisePropertyChanged(nameof(ObjectCost));
        RaisePropertyChanged(nameof(ObjectCostVisible));
        RaisePropertyChanged(nameof(ObjectsSelectedText));

        _prevCost = ObjectCost;
    }

    #endregion
}
