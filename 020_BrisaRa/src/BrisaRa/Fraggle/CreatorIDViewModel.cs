/*
 * When enabled, asks FraggleCommonManager for round data for the creator ID display and hides its
 * own GameObject when none is found. With data, it publishes the share code and the featured-show
 * flag as bindable properties. For a non-empty code, it then requests the level's data
 * asynchronously and fills the creator name and nametag when that request completes. SROptions
 * debug toggles can blank the share code, creator name, nameplate or nickname.
 */
using FG.Common;
using FG.Common.CMS;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;
using System;

namespace BrisaRa.Fraggle
{
    public class CreatorIDViewModel : ViewModel
    {
        [SerializeField] private NameTagViewModel _nametagViewModel = null;
        /// <summary>
        /// Passed to the round lookup to choose which round's data is shown.
        /// </summary>
        [SerializeField] private bool showLastRoundData;
        
        private string _shareCode;
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is the
        /// same.
        /// </summary>
        public string ShareCode
        {
            get { return _shareCode; }
            set
            {
                _shareCode = value;
                RaisePropertyChanged(nameof(ShareCode));
            }
        }
        
        private string _creatorName;
        public string CreatorName
        {
            get { return _creatorName; }
            set
            {
                _creatorName = value;
                RaisePropertyChanged(nameof(CreatorName));
            }
        }

        private bool _isFeaturedShow;
        public bool IsFeaturedShow
        {
            get { return _isFeaturedShow; }
			set
			{
				_isFeaturedShow = value;
				RaisePropertyChanged(nameof(IsFeaturedShow));
			}
		}
        
        private void OnEnable()
        {
            Round round;

            bool foundData = Singleton<FraggleCommonManager>.Instance.TryGetCreatorIdData(out round,
                PlayerTargetSettings.FraggleCreatorIdEnabled, showLastRoundData);

            if (foundData)
            {
                FillFromRound(round);
                return;
            }

            // Deactivating from inside OnEnable means the view stays hidden until something
            // re-enables it, which runs the lookup again.
            gameObject.SetActive(false);
        }
        
        private void FillFromRound(Round data)
        {
            var dlcLevelData = data.SceneData.DlcLevel;
            int version = dlcLevelData.Version;

            string shareCode = dlcLevelData.ShareCode;
            if (SROptions.Current.ShowEmptyShareCode)
                shareCode = null;
            // The bound property gets String.Empty in place of null. The branch below tests the
            // local variable, so a blanked code skips the level request.
            ShareCode = shareCode.IsNullOrEmpty() ? String.Empty : shareCode;

            // A round counts as a featured show when it is not a templated round.
            IsFeaturedShow = !data.IsTemplatedRound;

            if (!shareCode.IsNullOrEmpty())
            {
                // The lookup key pairs the share code with the level version, so different
                // versions of one code are requested separately.
                var levelKey = new LevelLookupKey(ShareCode, version);
                Singleton<FraggleCommonManager>.Instance.FraggleLevelRepository.RequestFraggleLevelData(levelKey, RequestComplete);
            }
            else
            {
                GDbg.DebugLogWarning("[Creator ID] ShareCode is null. Creator ID will be displayed with null values");
                _nametagViewModel.gameObject.SetActive(false);
            }
        }

        private void RequestComplete(FraggleLevelData fraggleData)
        {
            SetNametag(fraggleData.LevelInfoDto);
        }

        private void SetNametag(LevelInfoDto levelInfoDto)
        {
            //setup 
            _nametagViewModel.gameObject.SetActive(true);

            // Only the creator's nickname and nameplate IDs come from the level info; every other
            // selection field is blank, and the last argument is -1.
            var customisationSelections = new CustomisationSelections(string.Empty, string.Empty, "", "", "", "", "", levelInfoDto.Creator.NicknameId, levelInfoDto.Creator.NameplateId, "", "", "", "", -1);
            var platform = levelInfoDto.Platform;
            var name = levelInfoDto.GetCreatorPlatformName(platform);

            if (SROptions.Current.ShowEmptyCreatorUsername)
                name = null;
            if (SROptions.Current.ShowEmptyNameplate)
                customisationSelections.NameplateOption = null;
            if (SROptions.Current.ShowEmptyNickname)
                customisationSelections.NicknameOption = null;

            // A null name from the debug toggle or the platform lookup becomes an empty string
            // before display.
            if (name.IsNullOrEmpty())
                name = string.Empty;

            CreatorName = name;
            _nametagViewModel.UpdateDisplay(name, customisationSelections.NicknameOption, customisationSelections.NameplateOption, platform);
        }
    }
}
