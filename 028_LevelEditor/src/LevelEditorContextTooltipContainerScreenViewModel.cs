using System.Collections.Generic;
using BrisaRa.UI.Core;
using UnityEngine;

/// <summary>
/// Screen holding the build-mode context prompts; shown and hidden by LevelEditorNavigationUIController.
/// Its data (a LevelEditorPromptData) fills the tooltip slots in order; slots without a prompt are
/// hidden, and the shown ones are the active prompts whose hold timers the controller advances.
/// </summary>
public class LevelEditorContextTooltipContainerScreenViewModel : ScreenViewModel
{
    [SerializeField]
    private LevelEditorContextTooltipViewModel[] _tooltips = new LevelEditorContextTooltipViewModel[0];

    private bool _shouldOffset = true;

    public bool ShouldOffset
    {
        get => _shouldOffset;
        set
        {
            _shouldOffset = value;
            RaisePropertyChanged(nameof(ShouldOffset), value);
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        List<LevelEditorPrompt> prompts = data is LevelEditorPromptData promptData ? promptData.data : null;
        for (int i = 0; i < _tooltips.Length; i++)
        {
            if (_tooltips[i] == null)
            {
                continue;
            }

            LevelEditorPrompt prompt = prompts != null && i < prompts.Count ? prompts[i] : null;
            _tooltips[i].SetPrompt(prompt);
            _tooltips[i].gameObject.SetActive(prompt != null);
        }
    }

    public List<LevelEditorContextTooltipViewModel> GetActivePrompts()
    {
        var active = new List<LevelEditorContextTooltipViewModel>();
        foreach (LevelEditorContextTooltipViewModel tooltip in _tooltips)
        {
            if (tooltip != null && tooltip.gameObject.activeSelf && tooltip.Prompt != null)
            {
                active.Add(tooltip);
            }
        }

        return active;
    }
}
