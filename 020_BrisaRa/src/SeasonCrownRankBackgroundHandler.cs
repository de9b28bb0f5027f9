/*
 * Switches between a season background and a crown rank background in response to broadcast
 * events, and hides both while the green screen capture tool is on. Event handlers set two flags
 * that choose a background, and SetBackgroundValues applies them, with the capture-tool flag
 * taking precedence. The capture-tool subscription runs from Awake to OnDestroy, so it is tracked
 * even while disabled. The season and crown-rank subscriptions exist only while enabled, and every
 * enable resets to the season background.
 */
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

public class SeasonCrownRankBackgroundHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject _seasonBackground;
    [SerializeField]
    private GameObject _crownRankBackground;

    private bool _isCrownRankBackgroundEnabled;
    private bool _isSeasonBackgroundEnabled;
    private bool _isGreenScreenCaptureToolEnabled;

    private void Awake()
    {
        Events.Broadcaster.Instance.Register<UpdateGreenScreenCaptureToolStateEvent>(OnUpdateGreenScreenCaptureToolStateEvent);
        // If the capture tool's menu-background toggle is already on at creation, it is applied at
        // once instead of waiting for the next event. When it is off, the default false already
        // matches.
        if (Singleton<CaptureToolsManager>.Instance.IsCaptureToolsToggleMenuBackgroundEnabled)
        {
            OnUpdateGreenScreenCaptureToolStateEvent(new UpdateGreenScreenCaptureToolStateEvent(Singleton<CaptureToolsManager>.Instance.IsCaptureToolsToggleMenuBackgroundEnabled));
        }
    }

    private void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister<UpdateGreenScreenCaptureToolStateEvent>(OnUpdateGreenScreenCaptureToolStateEvent);
    }

    private void OnEnable()
    {
        Events.Broadcaster.Instance.Register<ShowingSeasonEvent>(OnShowingSeason);
        Events.Broadcaster.Instance.Register<ShowingCrownRankEvent>(OnShowingCrownRank);

        ShowSeasonBackground();
    }

    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister<ShowingSeasonEvent>(OnShowingSeason);
        Events.Broadcaster.Instance.Deregister<ShowingCrownRankEvent>(OnShowingCrownRank);
    }

    private void OnShowingSeason(ShowingSeasonEvent e)
    {
        ShowSeasonBackground();
    }

    private void OnShowingCrownRank(ShowingCrownRankEvent e)
    {
        _isCrownRankBackgroundEnabled = true;
        _isSeasonBackgroundEnabled = false;

        SetBackgroundValues();
    }

    private void ShowSeasonBackground()
    {
        _isCrownRankBackgroundEnabled = false;
        _isSeasonBackgroundEnabled = true;

        SetBackgroundValues();
    }

    private void SetBackgroundValues()
    {
        // The capture tool overrides both flags. Turning it off restores whichever background the
        // flags last chose.
        if (_isGreenScreenCaptureToolEnabled)
        {
            _seasonBackground.SetActive(false);
            _crownRankBackground.SetActive(false);
        }
        else
        {
            _seasonBackground.SetActive(_isSeasonBackgroundEnabled);
            _crownRankBackground.SetActive(_isCrownRankBackgroundEnabled);
        }
    }

    private void OnUpdateGreenScreenCaptureToolStateEvent(UpdateGreenScreenCaptureToolStateEvent evt)
    {
        _isGreenScreenCaptureToolEnabled = evt.Enabled;
        SetBackgroundValues();
    }
}
