using System.Collections;
using System.Diagnostics;
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Episodes;
using FG.Common.CMS;
using FG.Common.Prefab_UI_RewardBase;
using BrisaRa.LiveEvents;
using FMOD.Studio;
using FMODUnity;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// This class controls the CrownShards step of the ResultScreen.
    ///
    ///  - In this step, we might earn 0 or more crown shards.
    ///  - We fill the CrownShardsProgressViewModel bar according to shards earned in a Cinematic way.
    ///  - (Every x shards (x = 4 by default), we update crowns earned UI, and play a quick animation with juice)
    /// </summary>
    public class RewardScreenCrownShardsSequence : RewardScreenSequence
    {
        /// <summary>
        /// Serialized references are assigned in the inspector; PerformRoutine dereferences the
        /// view model, crown icon and splash animator without null checks, so they must be set
        /// whenever shards can be earned.
        /// </summary>
        [Header("References")]
        [SerializeField] RewardScreenCurrencySequence _currencySequence = null;
        [SerializeField] private CrownShardsProgressViewModel _crownShardsProgressViewModel = null;

        [Header("Level up references")]
        [SerializeField] private Transform _crownIconTransform = null;
        [SerializeField] private UnityEngine.Animator _splashVFXAnimator = null;

        const string kShardsToCrownConversionKey = "shards_to_crown";

        /// <summary>
        /// Overwritten from the economy settings in PrepareSequenceImplementation; 4 is used only
        /// when that key is missing. The fill duration divides by this value, so it must stay above
        /// zero.
        /// </summary>
        int ShardsToCrownsConversionRate = 4; //DEFAULT Value

        int _estimatedCrownShardsEarned = 0;

        EventInstance _crownShardsBarInstance;

        /// <summary>
        /// The handler is attached on enable and detached on disable so a disabled sequence never
        /// plays shard number sounds and the subscription never outlives the component.
        /// </summary>
        void OnEnable()
        {
            if (_crownShardsProgressViewModel != null)
            {
                _crownShardsProgressViewModel.tween_onCurrentIntValueChanged += CrownShardsBar_IntValueChanged;
            }
        }

        void OnDisable()
        {
            if (_crownShardsProgressViewModel != null)
            {
                _crownShardsProgressViewModel.tween_onCurrentIntValueChanged -= CrownShardsBar_IntValueChanged;
            }
        }


        void CrownShardsBar_IntValueChanged(int value)
        {
            UnityEngine.Debug.Log($"Current value: {value}");
            PlayCrownShardBarNumber(value);
        }

        /// <summary>
        /// With FMOD_ENABLED undefined, calls to this method are removed entirely, so the
        /// per-number sound is skipped without touching the bar.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        void PlayCrownShardBarNumber(int value)
        {
            var eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.CrownShardNumber);
            if (eventInstance != null)
            {
                var eventInstanceValue = eventInstance.Value;
                eventInstanceValue.setParameterByName(AudioManager.EventMasterData.CrownShardNumberParam, value);
                eventInstanceValue.start();
                // Releasing right after start lets FMOD free the instance once the sound finishes,
                // so no handle is kept for each number.
                eventInstanceValue.release();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The bar loop may still be playing if the object is destroyed mid-fill.
            AudioManager.StopAudioEvent(ref _crownShardsBarInstance);
        }

        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            UpdateShardsToCrownConversionRate();

            _estimatedCrownShardsEarned = completedEpisodeDto.GetCrownsShardsEarnedQuantity();

            var isRewardCrownShards = _estimatedCrownShardsEarned > 0;
            if (isRewardCrownShards)
            {
                // Debug runs take the starting shard count from the episode; otherwise it comes
                // from the wallet snapshot taken before the episode, so the bar starts where the
                // player was.
                var currentCrownShards = IsDebug ? completedEpisodeDto.CurrentCrownShards : _previousSnapshot.Wallet.CrownShards;
                _crownShardsProgressViewModel.SetCrownShards(currentCrownShards);

                DebugLog($"Reward is crown shards! => CrownShardsEarned: {_estimatedCrownShardsEarned} | Crowns earned: {completedEpisodeDto.GetCrownsEarnedFromEpisodeQuantity()}");
            }
        }

        public override IEnumerator PerformRoutine()
        {
            // Only an exact zero skips the step; a negative count would pass here but then convert
            // nothing inside the loop.
            if (_estimatedCrownShardsEarned == 0)
            {
                yield break;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CrownShardAppear, _splashVFXAnimator.transform.position);
            _rewardScreen.SetBottomContainerStyle(RewardScreenViewModel.BottomContainerStyle.CrownShards);
            yield return CoroutineUtils.WaitForSeconds.Get(1f);

            // Each pass fills the bar at most to the conversion rate. With rate 4, bar at 3 and 6
            // shards earned: pass one adds 1 and fills, pass two adds 4 and fills, pass three adds
            // 1 and leaves the bar at 1.
            var shardsToCrowns = _estimatedCrownShardsEarned;
            while (shardsToCrowns > 0)
            {
                StopFastForward();

                var currentCrownShardsCount = _crownShardsProgressViewModel.CurrentProgressInt;
                var remainingShardsToFillBar = ShardsToCrownsConversionRate - currentCrownShardsCount;
                var shardsEarnedConverted = Mathf.Min(remainingShardsToFillBar, shardsToCrowns);
                shardsToCrowns -= shardsEarnedConverted;

                // True only when this pass reaches the rate exactly; that decides the win sound,
                // the crown increment and the reset to zero.
                var willFillBarWithCurrentShards = shardsEarnedConverted == remainingShardsToFillBar;

                // Duration scales with the shards added, so a full bar always takes
                // timeToFillCrownShards. For example 2 seconds, rate 4 and 1 shard gives 0.5
                // seconds.
                var shardsProgressViewDuration = _rewardScreenSettings.timeToFillCrownShards / ShardsToCrownsConversionRate * shardsEarnedConverted;

                var crownShardsFillSequence = _crownShardsProgressViewModel
                        .SetCurrentProgressAnimated(currentCrownShardsCount + shardsEarnedConverted, shardsProgressViewDuration, _rewardScreenSettings.crownShardsTween)
                            .SetEase(_rewardScreenSettings.progressFillEase);

                // The shake fades out only when the bar stops short of full; a filling pass keeps
                // shaking until the end.
                var crownShakeSequence = _crownShardsProgressViewModel.transform.DOShakePosition(shardsProgressViewDuration, 3f, 45, 90f, false, !willFillBarWithCurrentShards)
                    .SetEase(Ease.Linear);

                var tweenSequence = DOTween.Sequence()
                        .Append(crownShardsFillSequence)
                        .Join(crownShakeSequence);

                var eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.CrownShardLoad, _crownShardsProgressViewModel.transform.position);
                if (eventInstance != null)
                {
                    // Stored in a field so OnDestroy can stop it if the routine never reaches the
                    // stop below.
                    _crownShardsBarInstance = eventInstance.Value;
                    _crownShardsBarInstance.start();
                }
                yield return CoroutineUtils.WaitWhileSkippable(tweenSequence, FastForwardEnabled);

                StopFastForward();
                AudioManager.StopAudioEvent(ref _crownShardsBarInstance);
                AudioManager.PlayOneShot(willFillBarWithCurrentShards ? AudioManager.EventMasterData.CrownShardWin : AudioManager.EventMasterData.CrownShardIncomplete, _splashVFXAnimator.transform.position);
                if (willFillBarWithCurrentShards)
                {
                    // Updates the crown counter shown by the currency sequence; this assumes that
                    // sequence's own crown step did not run for this episode.
                    _currencySequence.CrownsEarned++;

                    _crownIconTransform.DOPunchScale(Vector3.one * 0.5f, 0.5f, 10, 1);
                    _splashVFXAnimator.SetTrigger("Play");

                    yield return CoroutineUtils.WaitForSeconds.Get(1f);
                    // Resets the bar after the celebration so the next pass starts from zero; the
                    // loop reads CurrentProgressInt as its starting point.
                    _crownShardsProgressViewModel.SetCurrentProgress(0f);
                }
            }

            yield return CoroutineUtils.WaitForSecondsSkippable(1f, FastForwardEnabled);
            StopFastForward();
        }

        void UpdateShardsToCrownConversionRate()
        {
            var settingsEconomyData = CMSLoader.Instance.CMSData.SettingsEconomy;
            if (settingsEconomyData.TryGetValue(kShardsToCrownConversionKey, out var settingsEconomy))
            {
                // The setting value is truncated toward zero by the int cast.
                ShardsToCrownsConversionRate = (int)settingsEconomy.Value;
            }
        }

        [Conditional("DEBUG")]
        void DebugLog(object message)
        {
            var logMessage = string.Format("[{0}] {1}", nameof(RewardScreenCurrencySequence), message);
            UnityEngine.Debug.Log(logMessage);
        }
    } // class
} // namespace
