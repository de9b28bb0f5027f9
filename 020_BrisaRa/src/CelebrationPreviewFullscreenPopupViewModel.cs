/*
 * Drives a full-screen preview of a victory celebration through broadcast events. SetData pauses
 * the menu music, then either requests a preview of the given VictoryOption or restarts the
 * current preview. It then raises a change for RarityLevel so bound views re-read it from
 * CelebrationPreview's active option. CloseScreen undoes the opening: it plays a cancel sound,
 * hides the screen, resumes the music and mutes the preview.
 */
using FG.Common.CMS;
using BrisaRa;
using BrisaRa.UI.Core;
using Rennelor.Tools.Utils;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

public class CelebrationPreviewFullscreenPopupData
{
    public VictoryOption VictoryOption { get; set; } = null;
    public bool MuteAnimation { get; set; } = false;
}

public class CelebrationPreviewFullscreenPopupViewModel : ScreenViewModel
{
    [SerializeField] private RenderTexture _previewTexture = null;
    [SerializeField] private RenderTexture _previewTextureSwitch = null;
    [SerializeField] private RenderTexture _previewTextureMobile = null;

    /// <summary>
    /// Rarity of the option currently active in CelebrationPreview, or -1 when there is none or any
    /// link in the CMS data chain is null.
    /// </summary>
    public int RarityLevel
    {
        get
        {
            if (CelebrationPreview.ActiveVictoryOption == null)
            {
                return -1;
            }
            return CelebrationPreview.ActiveVictoryOption?.CMSData?.ItemRarity?.RarityLevel ?? -1;
        }
    }

    public RenderTexture PreviewTexture => _previewTexture;

    public override void SetData(object data)
    {
        base.SetData(data);

        Events.Broadcaster.Instance.Broadcast(new SetMenuMusicState { Set = SetMenuMusicState.SetState.Pause });

        if (data is CelebrationPreviewFullscreenPopupData animationData)
        {
            // A null option falls back to restarting the preview, and it still carries the mute
            // flag.
            if (animationData.VictoryOption != null)
            {
                Events.Broadcaster.Instance.Broadcast(new RequestCelebrationPreview
                {
                    VictoryOption = animationData.VictoryOption,
                    MuteAnimation = animationData.MuteAnimation
                });
            }
            else
            {
                Events.Broadcaster.Instance.Broadcast(new RestartCelebrationPreview
                {
                    MuteAnimation = animationData.MuteAnimation
                });
            }
        }
        else
        {
            // Without popup data the restart is sent with MuteAnimation at its default.
            Events.Broadcaster.Instance.Broadcast(new RestartCelebrationPreview());
        }

        // Raised last, after the preview request, so bindings re-read RarityLevel from
        // CelebrationPreview.
        this.RaisePropertyChanged("RarityLevel");
    }

    public void CloseScreen()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
        this.HideScreen();
        Events.Broadcaster.Instance.Broadcast(new SetMenuMusicState { Set = SetMenuMusicState.SetState.Resume });

        Events.Broadcaster.Instance.Broadcast(new MuteCelebrationPreview());
    }
}
