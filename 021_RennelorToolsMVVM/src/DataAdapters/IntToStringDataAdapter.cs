/*
 * Asset-menu adapter mapping int values to strings, with a fallback.
 */
namespace Rennelor.Tools.MVVM
{
    [UnityEngine.CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/IntToString")]
    public class IntToStringDataAdapter : DictionaryFromToBaseDataAdapter<int, string, DictionaryIntToStringEntry>
    {
    }
}
