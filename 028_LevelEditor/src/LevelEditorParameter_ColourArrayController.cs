/*
 * Shows the selected option of a colour list by tinting an Image. SetOptions supplies the colours
 * and the option count. Every base index change is followed by UpdateUIValue, which ignores
 * indices outside the array.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVAREX.Utility;

public class LevelEditorParameter_ColourArrayController : LevelEditorParameter_Base
{
    public Image Value;

    private Color[] _options;

    public void UpdateUIValue()
    {
        if (_selectedOption >= 0 && _options != null && _selectedOption < _options.Length)
            Value.color = _options[_selectedOption];
    }

    public override void SetIndex(int index)
    {
        base.SetIndex(index);
        UpdateUIValue();
    }

    /// <summary>
    /// A null array is logged as an error and leaves the previous options and count in place.
    /// </summary>
    public void SetOptions(Color[] options)
    {
        if(options != null)
        {
            _numOptions = options.Length;
            _options = options;
        }
        else
        {
            GDbg.DebugLogError("Null reference was passed to options on object " + gameObject.name, gameObject);
        }
    }

    public override void Increment()
    {
        base.Increment();
        UpdateUIValue();
    }

    public override void Decrement()
    {
        base.Decrement();
        UpdateUIValue();
    }
}
