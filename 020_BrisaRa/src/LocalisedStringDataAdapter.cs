/*
 * Adapter asset that turns a localisation key into text. A null or empty key gives an empty
 * string, and while the table is not ready the key is shown as "<[key]>".
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using Rennelor.Strings;


[CreateAssetMenu(menuName = "Rennelor/MVVM/Localised String Data Adapter")]
public class LocalisedStringDataAdapter : DataAdapter<string, string>
{
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    public LocalisedStrings _localisedStrings;

    public override string AdaptValueGeneric(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return "";
        }

        if (!_localisedStrings.IsReady)
        {
            return $"<[{value}]>";
        }

        return _localisedStrings.GetString(value);
    }
}
