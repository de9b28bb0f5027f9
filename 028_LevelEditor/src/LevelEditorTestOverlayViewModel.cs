using System.Collections;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Overlay of a test run (a LevelEditorTestData): shows the goal and counts down; when the count
/// reaches zero ActivateObjects turns on, which starts the placed objects. Also shows the skip-test
/// prompt while the editor manager asks for it.
/// </summary>
public class LevelEditorTestOverlayViewModel : ScreenViewModel
{
    [SerializeField]
    private int _countdownSeconds = 3;

    private bool _showSkipTestPrompt;

    public string GoalDescription { get; private set; }
    public int SecondsLeft { get; private set; }
    public bool IsGameCountingDown { get; private set; }
    public bool ActivateObjects { get; private set; }

    public bool ShowSkipTestPrompt
    {
        get => _showSkipTestPrompt;
        set
        {
            _showSkipTestPrompt = value;
            RaisePropertyChanged(nameof(ShowSkipTestPrompt), value);
        }
    }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorTestData testData))
        {
            GDbg.DebugLogError("LevelEditorTestOverlayViewModel data was not LevelEditorTestData");
            return;
        }

        GoalDescription = testData.GoalDescription;
        ActivateObjects = false;
        IsGameCountingDown = true;
        SecondsLeft = _countdownSeconds;
        RaiseAllPropertiesChanged();
        StartCoroutine(CountDown());
    }

    private IEnumerator CountDown()
    {
        while (SecondsLeft > 0)
        {
            yield return new WaitForSeconds(1f);
            SecondsLeft--;
            RaisePropertyChanged(nameof(SecondsLeft), SecondsLeft);
        }

        IsGameCountingDown = false;
        ActivateObjects = true;
        RaisePropertyChanged(nameof(IsGameCountingDown), IsGameCountingDown);
        RaisePropertyChanged(nameof(ActivateObjects), ActivateObjects);
    }
}
