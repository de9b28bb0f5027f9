using System;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One context prompt on screen: its text and action, and for a hold prompt the timer image that
/// fills while the button is held.
/// </summary>
public class LevelEditorContextTooltipViewModel : ViewModel
{
    /// <summary>
    /// The fill image of a hold prompt and how many seconds of holding fill it.
    /// </summary>
    [Serializable]
    public class HoldTimer
    {
        public Image inputTimerImage;
        public float timerLength = 1f;
    }

    [SerializeField]
    private HoldTimer _inputTimer = new HoldTimer();

    public LevelEditorPrompt Prompt { get; private set; }
    public bool IsHold => Prompt != null && Prompt.IsHold;
    public string PromptKey => Prompt != null ? Prompt.PromptKey : string.Empty;
    public HoldTimer InputTimer => _inputTimer;

    public int GetAction() => Prompt != null ? Prompt.RewiredAction : -1;

    public void SetPrompt(LevelEditorPrompt prompt)
    {
        Prompt = prompt;
        if (_inputTimer?.inputTimerImage != null)
        {
            _inputTimer.inputTimerImage.fillAmount = 0f;
        }

        RaiseAllPropertiesChanged();
    }
}
