/*
 * Shows the selected option of a string list as text, and switches a set of extra objects that
 * mark a differing cost. SetOptions gives the strings and the option count. Each base index change
 * is followed by UpdateUIValue, which sets the text and reapplies the differing-cost flag only
 * when the index lies inside the array.
 */
using UnityEngine;
using TMPro;
using Albenia.Framework;

public class LevelEditorParameter_StringArrayController : LevelEditorParameter_Base
{
    public TextMeshProUGUI Value;

    private string[] _options;

    private bool _hasDifferingCost;

    public GameObject[] DifferingCostUI;

    public void UpdateUIValue()
    {
        if (_selectedOption >= 0 && _options != null && _selectedOption < _options.Length)
        {
            Value.text = _options[_selectedOption];
            
            foreach (var differingCostUI in DifferingCostUI)
            {
                if (Helpers.IsNotNull(differingCostUI))
                {
                    differingCostUI.SetActive(_hasDifferingCost);
                }
            }
        }
    }

    public override void SetIndex(int index)
    {
        base.SetIndex(index);
        UpdateUIValue();
    }

    /// <summary>
    /// The array must not be null, since its Length is read directly.
    /// </summary>
    public void SetOptions(string[] options)
    {
        _numOptions = options.Length;
        _options = options;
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

    /// <summary>
    /// Applies the flag to the objects at once, so it takes effect even before any index is set.
    /// </summary>
    public virtual void SetHasDifferingCost(bool hasDifferingCost)
    {
        _hasDifferingCost = hasDifferingCost;
        
        foreach (var differingCostUI in DifferingCostUI)
        {
            if (Helpers.IsNotNull(differingCostUI))
            {
                differingCostUI.SetActive(hasDifferingCost);
            }
        }
    }
}
