/*
 * Shows and hides the one parameters-menu screen through UIManager, keeping the shown instance in
 * the static _instance and pushing entries and selection to it through properties that raise
 * change notifications.
 */
using BrisaRa.UI.Core;
using Albenia.Framework;

/// <summary>
/// The screen piece of the parameters menu: the rows are bound through ParameterEntries (a
/// ParameterMenuCollectionBinding builds one row per entry) and SelectedIndex.
/// </summary>
public partial class LevelEditorParameterMenuViewModel : ScreenViewModel
{
    private ParameterMenuNodeEntry[] _parameterEntries;
    private int _selectedIndex;

    public ParameterMenuNodeEntry[] ParameterEntries
    {
        get { return _parameterEntries; }
        set
        {
            _parameterEntries = value;
            RaisePropertyChanged(nameof(ParameterEntries), value);
        }
    }

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            _selectedIndex = value;
            RaisePropertyChanged(nameof(SelectedIndex), value);
        }
    }

    static partial void ShowScreen(ParameterMenuNodeEntry[] entries, int selectedIndex)
    {
        // An open screen is reused, so repeated calls only refresh its rows and selection.
        if (_instance.IsNull())
        {
            _instance = UIManager.Instance.ShowScreen<LevelEditorParameterMenuViewModel>();
        }

        // Entries are assigned before SelectedIndex, so the rows change first and the selection
        // follows.
        _instance.ParameterEntries = entries;
        _instance.SelectedIndex = selectedIndex;
    }

    static partial void HideScreen()
    {
        UIManager.Instance.HideScreen(_instance);
        // Dropping the reference makes the next ShowScreen open a new screen.
        _instance = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // _instance is cleared only when it points at this object, so destroying any other copy
        // leaves the live reference in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
