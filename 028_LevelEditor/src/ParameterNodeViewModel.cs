/*
 * Drives one entry of the level editor's parameter menu: it holds a ParameterNodeData, exposes its
 * selected option, name and current value for data binding, and steps the selected index when it
 * receives Increment or Decrement events aimed at its GameObject. SetData has to run first,
 * because nearly every member reads _paramData. Each index change goes through OnParamValueChange,
 * which refreshes bindings, turns the chosen item into Value and broadcasts ChangeValue. Every
 * enabled node whose data has an UpdateFunc then recomputes from that event, so one node's change
 * can update others. Subclasses fix T and override Select and OnUpdateParam.
 */
using Events;
using MIVAREX.Utility;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Rennelor.Tools.MVVM;
using Albenia.Framework;

public class ParameterNodeViewModel<T> : ViewModel, ISelectHandler, IParameterAccelerationNode
{

    /// <summary>
    /// Looks up display text for localisation IDs found in parameter names and string selection
    /// items.
    /// </summary>
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings;

    /// <summary>
    /// Optional callback run on selection, before the data's own OnSelected; HasOnSelectedCallback
    /// lets callers check whether one is set.
    /// </summary>
    protected OnSelectedCallback _onSelected;
    public bool HasOnSelectedCallback => _onSelected != null;

    protected ParameterChangedIndex _onChangedIndex;
    protected ParameterNodeData _paramData;
    /// <summary>
    /// Count of SelectionItems taken in SetData, or 0 when the list is null; Increment and
    /// Decrement wrap or clamp the index against it.
    /// </summary>
    protected int _numOptions = 0;
    public ParameterNodeData ParamData
    {
        get { return _paramData; }
        // Raising every dependent property name lets bound views refresh even when the same object
        // is assigned again, which OnParamValueChange relies on after changing the data in place.
        set
        {
            _paramData = value;
            RaisePropertyChanged("SelectedOption");
            RaisePropertyChanged("HasDifferingCost");
            RaisePropertyChanged("ParamName");
            RaisePropertyChanged("ParamData", value);
        }
    }

    public Type GetSimpleType()
    {
        return typeof(T);
    }
    public int SelectedOption
    {
        // The setter stores the index as given, with no wrap or clamp and no ChangeValue
        // broadcast.
        get { return _paramData.SelectedIndex; }
        set
        {
            _paramData.SelectedIndex = value;
            RaisePropertyChanged("SelectedOption");
        }
    }

    public bool HasDifferingCost
    {
        get { return _paramData.HasDifferingCost; }
        set
        {
            _paramData.HasDifferingCost = value;
            RaisePropertyChanged("HasDifferingCost");
        }
    }

    public string ParamName
    {
        get => _paramData.ParamName;
        set
        {
            // Only names containing the wle_ marker are translated; any other value leaves
            // _paramData.ParamName as it was, though the change notification still fires.
            if (value.Contains("wle_"))
            {
                string resultString = _localisedStrings.GetString(value);
                // wle_toolstatus_on is shown as the localised on and off strings joined by " / ",
                // so the label names both states.
                if (value == "wle_toolstatus_on")
                {
                    resultString = _localisedStrings.GetString("wle_toolstatus_on") + " / " + _localisedStrings.GetString("wle_toolstatus_off");
                }
                _paramData.ParamName = resultString;
            }
            RaisePropertyChanged("ParamName");
        }
    }

    protected T _value;
    public T Value
    {
        get { return _value; }
        set
        {
            _value = value;
            RaisePropertyChanged("Value");
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (Helpers.IsNull(data) || !(data is ParameterNodeData))
        {
            GDbg.DebugLogWarning("Data was not ParameterNodeData");
        }

        _paramData = (ParameterNodeData)data;
        ParamName = _paramData.ParamName;
        _numOptions = Helpers.IsNull(_paramData.SelectionItems) ? 0 : _paramData.SelectionItems.Count;

        // Pushes the initial selection into Value and announces it, so bound views and dependent
        // nodes start in step with the data.
        OnParamValueChange();
    }

    private bool _nodeSelected = false;
    /// <summary>
    /// Listens only while enabled, so disabled nodes ignore menu events.
    /// </summary>
    private void OnEnable()
    {
        Broadcaster.Instance.Register<ParameterMenuUIEvent>(OnParameterMenuUIEvent);
    }
    private void OnDisable()
    {
        Broadcaster.Instance.Deregister<ParameterMenuUIEvent>(OnParameterMenuUIEvent);
    }

    /// <summary>
    /// Called by the EventSystem when this object becomes selected: it runs the local callback,
    /// then the data's OnSelected, then broadcasts an event carrying this node so other listeners
    /// can react.
    /// </summary>
    public void OnSelect(BaseEventData data)
    {
        _onSelected?.Invoke();
        if (Helpers.IsNotNull(_paramData.OnSelected))
        {
            _paramData.OnSelected.Invoke();
        }
        Broadcaster.Instance.Broadcast(new ParameterMenuUIEvent(this.gameObject));
    }
    private void OnParameterMenuUIEvent(ParameterMenuUIEvent e)
    {
        switch (e.EventType)
        {
            // Runs for ChangeValue from any node, this one included, so a node whose data has an
            // UpdateFunc recomputes from the changed node and passes the result to OnUpdateParam.
            case ParameterMenuUIEvent.UIEventType.ChangeValue:
                {
                    if (_paramData.UpdateFunc != null) { OnUpdateParam(_paramData.UpdateFunc(e.ParameterNode)); }
                    break;
                }
            default:
                break;
        }
        if (e.ParameterNode == this.gameObject)
        {
            switch (e.EventType)
            {
                case ParameterMenuUIEvent.UIEventType.UpdateIndex:
                case ParameterMenuUIEvent.UIEventType.ChangeValue:
                    // Own index and value events need no further handling here.
                    return;
                case ParameterMenuUIEvent.UIEventType.NodeSelected:
                    _nodeSelected = true;
                    break;
                case ParameterMenuUIEvent.UIEventType.Increment:
                    Increment();
                    break;
                case ParameterMenuUIEvent.UIEventType.Decrement:
                    Decrement();
                    break;
                case ParameterMenuUIEvent.UIEventType.ButtonSelect:
                    Select();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Another node took selection: if this one was marked selected, its
            // TweenOnToggleSubMenu is told to deselect and the flag is cleared.
            if (e.EventType == ParameterMenuUIEvent.UIEventType.NodeSelected)
            {
                if (_nodeSelected)
                {
                    if (TryGetComponent(out TweenOnToggleSubMenu onToggle))
                    {
                        onToggle.OnDeselect(null);
                    }
                    _nodeSelected = false;
                }
            }
        }
    }

    /// <summary>
    /// Makes the current EventSystem select this object if it does not already, so stepping through
    /// a click or an event also moves UI focus here; does nothing when no EventSystem exists.
    /// </summary>
    private void ForceReselect()
    {
        UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;

        if (eventSystem != null)
        {
            if (eventSystem.currentSelectedGameObject != gameObject)
            {
                eventSystem.SetSelectedGameObject(gameObject);
            }
        }
    }

    /// <summary>
    /// These methods broadcast press and release of this node's step buttons;
    /// ParametersMenuInputHandler turns them into a held click state that keeps stepping until
    /// ReleaseClick.
    /// </summary>
    public virtual void ReleaseClick()
    {
        Broadcaster.Instance.Broadcast(new ParameterMenuUIEvent(ParameterMenuUIEvent.UIEventType.ReleaseClick, this.gameObject));
    }

    public virtual void IncrementClick()
    {
        Broadcaster.Instance.Broadcast(new ParameterMenuUIEvent(ParameterMenuUIEvent.UIEventType.IncrementClick, this.gameObject));
    }

    public virtual void DecrementClick()
    {
        Broadcaster.Instance.Broadcast(new ParameterMenuUIEvent(ParameterMenuUIEvent.UIEventType.DecrementClick, this.gameObject));
    }

    /// <summary>
    /// With three options and index 2, the index becomes 3 and is then reset to 0 under Wrap, or
    /// held at 2 otherwise; OnChangedIndex receives only the final index.
    /// </summary>
    public virtual void Increment()
    {
        ForceReselect();
        _paramData.SelectedIndex += 1;
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);

        if (_paramData.WrapMode == ParameterWrapMode.Wrap)
        {
            if (_paramData.SelectedIndex >= _numOptions)
            {
                _paramData.SelectedIndex = 0;
            }
        }
        else
        {
            if (_paramData.SelectedIndex >= _numOptions)
            {
                _paramData.SelectedIndex = _numOptions - 1;
            }
        }
        if (_paramData.OnChangedIndex != null) _paramData.OnChangedIndex(_paramData.SelectedIndex);
        OnParamValueChange();
    }

    /// <summary>
    /// From index 0 the index becomes -1, which Wrap turns into the last option and any other mode
    /// holds at 0.
    /// </summary>
    public virtual void Decrement()
    {
        ForceReselect();
        _paramData.SelectedIndex -= 1;
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);

        if (_paramData.WrapMode == ParameterWrapMode.Wrap)
        {
            if (_paramData.SelectedIndex < 0)
            {
                _paramData.SelectedIndex = _numOptions - 1;
            }
        }
        else
        {
            if (_paramData.SelectedIndex < 0)
            {
                _paramData.SelectedIndex = 0;
            }
        }
        if (_paramData.OnChangedIndex != null) _paramData.OnChangedIndex(_paramData.SelectedIndex);
        OnParamValueChange();
    }

    /// <summary>
    /// Reassigning ParamData refreshes bindings. The index is clamped only for this lookup and not
    /// written back, so with five items an index of 7 reads item 4.
    /// </summary>
    private void OnParamValueChange()
    {
        ParamData = _paramData;
        int index = Mathf.Clamp(_paramData.SelectedIndex, 0, _paramData.SelectionItems.Count - 1);
        OnValueChange(_paramData.SelectionItems[index]);

        Broadcaster.Instance.RaiseEvent(new ParameterMenuUIEvent(ParameterMenuUIEvent.UIEventType.ChangeValue, this.gameObject));
    }

    protected virtual void OnValueChange(object item)
    {
        // Check if the item is not the expected type
        if (item.GetType() != typeof(T))
        {
            GDbg.DebugLogWarning($"Data of expected type in {_paramData.ParamName} {name}");
        }
        else
        {
            // Only string items are checked for localisation IDs; items of other types pass
            // straight to Value.
            string rawString = item as string;
            if (rawString != null)
            { // casting to a string was fine so now we can check to see if this thing is a string that needs replacing
                string[] idWithFallback =null;

                if (LevelEditorStringIDUtils.IsLocID(rawString)) // do this check locally instead of passing it to loc because it's possible we've changed the loc ID pattern since levels were built
                {
                    if (rawString.Contains(" "))
                    { // possibly this is a 'fail safe' loc pair eg Taunting_0029 1.2
                        // Only the first two space-separated parts are used: the first is looked
                        // up and the second is appended, so any later parts are dropped.
                        idWithFallback = rawString.Split(' ');
                        rawString = idWithFallback[0];
                    }
                    item = _localisedStrings.GetString(rawString);
                    if (idWithFallback != null)
                    { // then we need to add that fallback string to the end again
                        item += " " + idWithFallback[1];
                    }
                }
            }
        }

        Value = (T)item;
    }

    /// <summary>
    /// Read by ParametersMenuInputHandler through IParameterAccelerationNode to decide whether
    /// holding a direction speeds up stepping, and by how much.
    /// </summary>
    public bool CanAccelerate()
    {
        return _paramData.CanAccelerate;
    }

    public float GetCooldownModifier()
    {
        return _paramData.AccelerateMultiplier;
    }

    /// <summary>
    /// Hooks for subclasses: Select handles ButtonSelect events and OnUpdateParam receives the
    /// UpdateFunc result; both do nothing by default.
    /// </summary>
    protected virtual void Select()
    { }

    protected virtual void OnUpdateParam(object result)
    {
    }


    public delegate void OnSelectedCallback();
}
