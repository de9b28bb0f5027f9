using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// The rulebook screen: the level's rule options as the content definition lays them out, for the
/// current skybox (a RulebookScreenData). One instance is open at a time.
/// </summary>
public class LevelEditorRulebookViewModel : ScreenViewModel
{
    private static LevelEditorRulebookViewModel _instance;

    public RulebookScreenData Data { get; private set; }

    public static bool IsScreenOpen() => _instance != null && !_instance.IsBeingRemoved;

    public static void ShowScreen(RulebookScreenData data)
    {
        if (IsScreenOpen())
        {
            _instance.SetData(data);
            return;
        }

        _instance = Singleton<UIManager>.Instance.ShowScreen<LevelEditorRulebookViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Default,
            Data = data,
        });
    }

    public static void CloseScreen()
    {
        if (_instance != null)
        {
            Singleton<UIManager>.Instance.HideScreen(_instance);
            _instance = null;
        }
    }

    public override void SetData(object data)
    {
        if (!(data is RulebookScreenData rulebookData))
        {
            GDbg.DebugLogError("LevelEditorRulebookViewModel data was not RulebookScreenData");
            return;
        }

        Data = rulebookData;
        RaiseAllPropertiesChanged();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
