/*
 * View model for a crown-rank popup, shown either as a first-time tutorial or as a plain info
 * screen. SetData picks the localised title and the mode, and the bound Title and FtueMode
 * properties notify the view. While enabled, the popup holds the UIPopup input map and hides
 * itself on a game reload. ClosePopup switches back to the main-menu map.
 */
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using UnityEngine;

public class CrownRankInfoPopupViewModel : ScreenViewModel
{
    const string FtueTitleKey = "crown_rank_ftue_title";
    const string InfoTitleKey = "crown_rank_info_title";


    [SerializeField] [DefaultToFirstInstance(typeof(LocalisedStrings))]
    LocalisedStrings _localisedStrings;
    Events.EventSystem.Handle _reloadGameHandle;

    string _title;
    public string Title
    {
        get => _title;
        set
        {
            _title = value;
            RaisePropertyChanged(nameof(Title));
        }
    }

    bool _ftueMode;
    public bool FtueMode
    {
        get => _ftueMode;
        set
        {
            _ftueMode = value;
            RaisePropertyChanged(nameof(FtueMode));
        }
    }

    void OnEnable()
    {
        RewiredManager.Instance.SetActiveMap((int)RewiredInputManager.Action.UIPopup);

        _reloadGameHandle = Events.Broadcaster.Instance.Register<ReloadGameEvent>(e => HideScreen());
    }

    void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister(_reloadGameHandle);
    }

    public override void SetData(object data)
    {
        // Data that is not a Mode is ignored, which leaves the previous title and mode in place.
        if (data is Mode mode)
        {
            if (mode == Mode.Ftue)
            {
                Title = _localisedStrings.GetString(FtueTitleKey);
                FtueMode = true;
            }
            else
            {
                Title = _localisedStrings.GetString(InfoTitleKey);
                FtueMode = false;
            }
        }
    }

    public void ClosePopup()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
        if(FtueMode)
        {
            // Closing in tutorial mode clears the crown-rank manager's show-tutorial flag; info
            // mode leaves that flag untouched.
            CrownRankManager.Instance.SetShouldShowFtue(false);
        }
        RewiredManager.Instance.SetActiveMap((int)RewiredInputManager.Action.MainMenu);
        HideScreen();
    }

    public enum Mode
    {
        Ftue,
        Info
    }
}
