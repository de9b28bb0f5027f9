/*
 * String parameter node that matches an UpdateFunc result against its selection items and shows
 * the matching option.
 */
using UnityEngine;

public class ParameterNodeViewModelString : ParameterNodeViewModel<string>
{
    /// <summary>
    /// Null results, and results that are neither float nor string, leave the node unchanged.
    /// </summary>
    protected override void OnUpdateParam(object result)
    {
        if (result == null)
        {
            return;
        }

        string newStr = string.Empty;
        switch (result.GetType())
        {
            // Picks the first item not less than the number, so items 1, 2, 5 and a result of 3.2
            // select 5. An unparsable item before a match, or no item large enough, leaves the
            // node unchanged.
            case var type when type == typeof(float):
                float newValue = (float)result;
                if (float.IsNaN(newValue)) { return; }
                for (int i = 0; i < ParamData.SelectionItems.Count; i++)
                {
                    string currentVal = _paramData.SelectionItems[i] as string;
                    if(!float.TryParse(currentVal,out float current))
                    {
                        return;
                    }
                    if (newValue <= current)
                    {
                        _paramData.SelectedIndex = i;
                        newStr = _paramData.SelectionItems[i] as string;
                        break;
                    }
                }
                break;
            // A string result selects the equal item if there is one, but becomes Value even
            // without a match.
            case var type when type == typeof(string):
                newStr = (string)result;
                for (int i = 0; i < ParamData.SelectionItems.Count; i++)
                {
                    string curr = _paramData.SelectionItems[i] as string;
                    if (newStr == curr)
                    {
                        _paramData.SelectedIndex = i;
                        break;
                    }
                }
                break;
        }
        if (string.IsNullOrEmpty(newStr))
        {
            return;
        }

        Value = newStr;
    }
}
