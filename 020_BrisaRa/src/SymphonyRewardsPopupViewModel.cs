/*
 * Drives a reward popup that either converts Crowns into Kudos or shows an item reward, possibly
 * with a season pass image. RewardInitialisation raises change notifications for the derived
 * properties once the popup data is set, and it resets the conversion state. For a conversion, the
 * first close click starts the conversion animation and sound. An animation event carrying
 * SymphonyConversionAnimationEndedKey marks the animation finished and switches the button back to
 * claim text, after which a further click closes. ClosePopup plays a collect sound whose parameter
 * cycles through five values, sets ShouldPlayPopOut and turns on the particle objects.
 */
#define GDBG_LOGS_ENABLED

using Events;
using BrisaRa;
using MIVAREX.Utility;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using FMOD.Studio;

public class OnSymphonyRewardsInitializedEvent : IEvent
{
}

public class SymphonyRewardsPopupViewModel : FramedRewardPopupViewModel
{
    private const bool IsLocalDebugEnabled = false;

    public class SymphonyRewardsPopupData : FramedRewardPopupData
    {
        public int Crowns = 0;
        public int SymphonyConversionRatio = 0;
        public string SeasonPassId            = string.Empty;
    }

    public const string LocalisedClaimKey            = "claim";
    public const string LocalisedConvertKey          = "convert";
    public const string SymphonyConversionAnimationEndedKey = "SymphonyConversionAnimationEnded";

    private bool _isAnimationPlaying     = false;
    private bool _shouldShowConvertText  = false;
    private bool _shouldStartAnimation   = false;
    /// <summary>
    /// Notifies AcceptButtonText, the value that reads this flag, and only when the flag actually
    /// changes.
    /// </summary>
    private bool ShouldShowConvertText
    {
        get { return _shouldShowConvertText; }
        set
        {
            if (value != _shouldShowConvertText)
            {
                _shouldShowConvertText = value;
                base.RaisePropertyChanged("AcceptButtonText");
            }
        }
    }

    public bool ShouldStartAnimation
    {
        get { return _shouldStartAnimation; }
        private set
        {
            if (value != _shouldStartAnimation)
            {
                _shouldStartAnimation = value;
                base.RaisePropertyChanged("ShouldStartAnimation");
            }
        }
    }

    private const int kSymphonyRewardsParamValues   = 5;
    /// <summary>
    /// Static, so the cycle carries on across popup instances. ClosePopup takes it modulo
    /// kSymphonyRewardsParamValues, giving 0, 1, 2, 3, 4, 0 and so on for successive closes.
    /// </summary>
    private static int _currentSymphonyRewardsParamValue = 0;

    public override void OnCloseClicked()
    {
        if (IsSymphonyConversion)
        {
            OnSymphonyConversionClicked();
        }
        else
        {
            OnSymphonyItemsClicked();
        }
    }

    public string AcceptButtonText
    {
        get 
        {
            string acceptButtonText = LocalisedClaimText;

            // If we are converting symphony we want to show convert text instead of claim text
            if (IsSymphonyConversion && _shouldShowConvertText)
            {
                acceptButtonText = LocalisedConvertText;
            }

            return acceptButtonText; 
        }
    }

    [SerializeField] 
    private GameObject[] _symphonyRewardParticles;

    /// <summary>
    /// This is null when the base data is absent or of another type, which is why the getters below
    /// check for null and fall back to 0, false or empty.
    /// </summary>
    protected SymphonyRewardsPopupData SymphonyRewardPopupData
    {
        get { return _framedRewardPopupData as SymphonyRewardsPopupData;}
    }

    public string SeasonPassImageId { get; private set; }
    private string LocalisedClaimText  { get => _localisedStrings != null ? _localisedStrings.GetString(LocalisedClaimKey)  : string.Empty; }
    private string LocalisedConvertText  { get => _localisedStrings != null ? _localisedStrings.GetString(LocalisedConvertKey)  : string.Empty; }
    public int    Crowns               { get => SymphonyRewardPopupData != null ? SymphonyRewardPopupData.Crowns : 0; }
    /// <summary>
    /// Example: a ratio of 10 and 3 Crowns give 30 Kudos, which FullConversionText shows as "+ 30".
    /// </summary>
    public int    Kudos                { get => SymphonyConversionRatio * Crowns; }
    public int    SymphonyConversionRatio { get => SymphonyRewardPopupData != null ? SymphonyRewardPopupData.SymphonyConversionRatio : 0; }
    public string FullConversionText   { get => string.Format("+ {0}", Kudos);   }
    public bool   ShouldShowNewLabel   { get => IsItemReward; }
    /// <summary>
    /// A conversion needs both a ratio of at least 1 and a positive Crown count. With no data, both
    /// read 0, so this is false.
    /// </summary>
    public bool   IsSymphonyConversion { get => SymphonyConversionRatio >= 1 && Crowns > 0; }
    public bool   IsItemReward         { get => SymphonyRewardPopupData != null && SymphonyRewardPopupData.RewardItem != null; }
    public bool   IsSeasonPass         { get => SymphonyRewardPopupData != null && SymphonyRewardPopupData.SeasonPassId != string.Empty;}
    protected override bool AbleToEquipItem { get => false; }

    /// <summary>
    /// Notifies every derived property, since they all read from the popup data and have no setters
    /// of their own to raise changes.
    /// </summary>
    protected override void RewardInitialisation()
    {
        base.RaisePropertyChanged("IsSymphonyConversion");
        base.RaisePropertyChanged("IsItemReward");
        base.RaisePropertyChanged("IsSeasonPass");
        base.RaisePropertyChanged("Crowns");
        base.RaisePropertyChanged("Kudos");
        base.RaisePropertyChanged("FullConversionText");
        base.RaisePropertyChanged("SymphonyConversionRatio");

        // Resets the conversion state so the next close click starts the animation instead of
        // closing.
        if (IsSymphonyConversion)
        {
            ShouldStartAnimation = false;
            _isAnimationPlaying = false;
            ShouldShowConvertText = true;
        }

        if (IsItemReward)
        {
            SetItemDefinitionData();
        }

        if (IsSeasonPass)
        {
            // In this null-conditional chain, any missing link in the season pass data gives null
            // and takes the warning branch.
            FG.Common.CMS.SeasonPassUpgradeButtonSchema seasonPassUpgradeButtonData = Singleton<SeasonPass>.Instance?.CurrentSeason?.SeasonPass?.SeasonPassUpgradeButton;

            if (seasonPassUpgradeButtonData != null)
            {
                SeasonPassImageId = seasonPassUpgradeButtonData.Image.Id;
                base.RaisePropertyChanged("SeasonPassImageId");
            }
            else
            {
                Debug.LogWarning("Season Upgrade button data couldn't be retrieved! Please check CMS!");
            }
        }

        LocalDebugLog("SymphonyRewardsPopupViewModel", "RaiseProperties", "ShouldPlayPopIn " + ShouldPlayPopIn);
    }

    /// <summary>
    /// A click while the animation is still playing does nothing, because neither branch runs.
    /// </summary>
    private void OnSymphonyConversionClicked()
    {
        if (!ShouldStartAnimation)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.SymphonyRewardsConvertion);

            ShouldStartAnimation = true;
            _isAnimationPlaying = true;
        }
        else if (!_isAnimationPlaying)
        {
            ClosePopup();
        }
    }

    private void OnSymphonyItemsClicked()
    {
        ClosePopup();
    }

    private void ClosePopup()
    {
        // Once ShouldPlayPopOut is set, repeated clicks play no sound and do not advance the
        // counter.
        if (!ShouldPlayPopOut)
        {
            int randomAudioSymphonyRewardsParam = _currentSymphonyRewardsParamValue % kSymphonyRewardsParamValues;
            EventInstance? eventInstance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.SymphonyRewardsCollectButton);
            if (eventInstance != null)
            {
                eventInstance.Value.setParameterByName(AudioManager.EventMasterData.SymphonyRewardsCollectParam, randomAudioSymphonyRewardsParam);
                eventInstance.Value.start();
                // Releasing right after start lets FMOD free the instance once playback ends,
                // since no reference to it is kept.
                eventInstance.Value.release();
            }
            _currentSymphonyRewardsParamValue++;

            ShouldPlayPopOut = true;

            LocalDebugLog("SymphonyRewardsPopupViewModel", "ClosePopup", "ShouldPlayPopOut " + ShouldPlayPopOut);

            for (int i = 0; i < _symphonyRewardParticles.Length; i++)
            {
                _symphonyRewardParticles[i].SetActive(true);
            }
        }
    }

    protected override void OnAnimationEventRaisedHandler(OnAnimationEventRaised evt)
    {
        base.OnAnimationEventRaisedHandler(evt);

        LocalDebugLog("SymphonyRewardsPopupViewModel", "OnAnimationEventRaisedHandler", "evt.context " + evt.Context);

        if (evt.Context == SymphonyConversionAnimationEndedKey)
        {
            _isAnimationPlaying = false;
            ShouldShowConvertText = false;
        }
    }

    /// <summary>
    /// Calls to this method are dropped at compile time unless GDBG_LOGS_ENABLED is defined, and
    /// the define at the top of this file turns them on.
    /// </summary>
    [System.Diagnostics.Conditional("GDBG_LOGS_ENABLED")]
    private void LocalDebugLog(string category, string subcategory, string context)
    {
        GDbg.DebugLog("[" + category + "][" + subcategory + "] " + context);
    }
}
