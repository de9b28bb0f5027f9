/*
 * Generic base for a single-valued editor parameter of type T. SetValue stores the value and calls
 * the subclass's OnValueChanged, and every path that changes the value goes through it: Start with
 * the serialized value, Read when the schema has the key, and CopyFromComponent with the value of
 * the matching component on another placeable. Subclasses supply the typed schema read and write,
 * the component lookup and the reaction to a change.
 */
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class LevelEditorGenericParameter<T> : LevelEditorPlaceableParameterHandler
{
    [SerializeField]
    private string _editorName = "NO NAME SET";
    [SerializeField]
    protected string _jsonName = "PLEASE OVERRIDE THIS";

    [SerializeField]
    protected T _currentVal;
    [SerializeField]
    protected string _editorNameID;


    public T CurrentVal => _currentVal;

    protected virtual void Start()
    {
        AssignLocalisationKeys();
        // Reapplying the serialized value runs the subclass reaction once at startup, so the
        // object matches its inspector value.
        SetValue(_currentVal);
    }

    public virtual void SetValue(T val)
    {
        _currentVal = val;
        OnValueChanged(val);
    }

    protected abstract void OnValueChanged(T val);

    public override void Read(UGCObjectDataSchema schema)
    {
        // Presence is tested with an untyped read; a missing key returns early and keeps the
        // current value, and only then does the subclass do its typed read.
        object valueObj = schema.GetParameterByKey<object>(_jsonName);
        if (valueObj  == null)
        {
            return;
        }
        
           
        T readValue = GetValueFromNode(schema);
        SetValue(readValue);
    }
    
    protected abstract T GetValueFromNode(UGCObjectDataSchema schema);

    public override void Write(UGCObjectDataSchema schema)
    {
        WriteValueToNode(schema);
    }
    
    protected abstract void WriteValueToNode(UGCObjectDataSchema schema);

    public virtual void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorGenericParameter<T> param = GetComponent(originalObject);
        if (Albenia.Framework.Helpers.IsNull(param))
        {
            GDbg.DebugLogError("Failed to copy " + name);
        }

        // Keys are assigned here as well as in Start, so a copied component has its name key even
        // if its own Start has not run.
        AssignLocalisationKeys();
        SetValue(param.CurrentVal);
    }

    // unity inspector doesn't support generic components
    protected abstract LevelEditorGenericParameter<T> GetComponent(LevelEditorPlaceableObject placeable);
    
    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    protected void AssignLocalisationKeys()
    {
        // Maps a few English names to localisation keys; any other name leaves _editorNameID at
        // its serialized value.
        switch (_editorName)
        {
            case "Accuracy":
                _editorNameID = "wle_param_96";
                break;
            
            case "Trigger Mode":
                _editorNameID = "wle_param_76";
                break;
            
            case "Wind Distance":
                _editorNameID = "wle_param_77";
                break;
            
            case "Cooldown (s)":
                _editorNameID = "wle_param_31";
                break;
            
            case "Bumpers":
                _editorNameID = "wle_param_99";
                break;
            
            case "RandomDirection":
                _editorNameID = "wle_param_82";
                break;
            
            case "Walls":
                _editorNameID = "wle_walls";
                break;
        }
    }
}
