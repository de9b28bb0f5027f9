/*
 * Round reveal carousel that cycles a large level tile image. Awake broadcasts a reveal event, and
 * Start plays the reveal sound and starts a per-frame coroutine. Every half second, the coroutine
 * requests the sprite for a random round in the current pool, with a rotating default sprite as
 * fallback. Each loaded sprite replaces and releases the previous one, and OnDestroy releases the
 * last. PlayFinishAnimation stops the loop, and the quit button is shown only while the loop runs.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rennelor.Tools.ParsingUtils;
using FG.Common.Loadables;
using Events;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class RoundRevealCarouselViewModel : ScreenViewModel
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private Image _levelTileLarge;

        [SerializeField]
        private List<Sprite> _defaultScreens;

        [DefaultToFirstInstance(typeof(LoadingScreenAssetsSO))]
        [SerializeField]
        private LoadingScreenAssetsSO _loadingScreenAssets;

        private bool _looping;

        private float _changeNextImageTime;

        private const float ChangeImageWaitingTime = 0.5f;

        private Sprite _loadedSprite;

        private List<int> _indicesList = new List<int>();
        private List<string> _possibleRoundsNamesList = null;

        private int _defaultScreenIndex = 0;

        protected override void Awake()
        {
            base.Awake();
            Broadcaster.Instance.Broadcast(new OnRoundRevealInstantiation());
        }

        private void Start()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.RoundReveal);

            StartCoroutine(ChangeLevelTileLarge());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            TryReleaseLoadedSprite();
            _levelTileLarge.sprite = null;
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            if (_looping)
            {
                QuitAnywhere.ShowQuitButton();
            }
            else
            {
                QuitAnywhere.HideQuitButton();
            }
        }

        private IEnumerator ChangeLevelTileLarge()
        {
            _looping = true;

            if (IsViewOnTop)
            {
                QuitAnywhere.ShowQuitButton();
            }

            _changeNextImageTime = Time.time + ChangeImageWaitingTime;

            // This flag is captured by the load callback. While it is true no new request starts,
            // so at most one load is outstanding at a time.
            bool waitingToLoadImage = false;

            while (_looping)
            {
                if (!waitingToLoadImage && Time.time > _changeNextImageTime)
                {
                    waitingToLoadImage = true;

                    _loadingScreenAssets
                        .GetLoadingScreenSpriteSafe(
                            GetPossibleLevelTileName(),
                            this,
                            sprite =>
                            {
                                TryReleaseLoadedSprite();
                                _loadedSprite = sprite;
                                _levelTileLarge.sprite = _loadedSprite;
                                waitingToLoadImage = false;
                            },
                            GetDefaultScreenSprite());

                    // The timer restarts when the request is made, not when it completes, so after
                    // a slow load the next request can start on the very next frame.
                    _changeNextImageTime = Time.time + ChangeImageWaitingTime;
                }

                yield return null;
            }
        }

        private Sprite GetDefaultScreenSprite()
        {
            // The index advances and then wraps, so the first fallback is element 1: with three
            // sprites the sequence is 1, 2, 0, 1. At least one sprite is needed, because a count
            // of zero makes the modulo throw.
            _defaultScreenIndex = (_defaultScreenIndex + 1) % _defaultScreens.Count;
            return _defaultScreens[_defaultScreenIndex];
        }

        private string GetPossibleLevelTileName()
        {
            // The list is built once, then each pick shrinks it.
            if (_possibleRoundsNamesList == null)
            {
                _possibleRoundsNamesList = new List<string>(GetRoundNamesInCurrentRoundpool());
            }

            var index = Random.Range(0, _possibleRoundsNamesList.Count);
            var randomRound = _possibleRoundsNamesList[index];

            // Swap-remove: the picked slot is overwritten by the last name and the last slot is
            // dropped. Names therefore do not repeat until one is left, and that name is returned
            // on every later call. Example: picking index 0 from [A, B, C] returns A and leaves
            // [C, B].
            if (_possibleRoundsNamesList.Count > 1)
            {
                var lastIndex = _possibleRoundsNamesList.Count - 1;
                _possibleRoundsNamesList[index] = _possibleRoundsNamesList[lastIndex];
                _possibleRoundsNamesList.RemoveAt(lastIndex);
            }

            return randomRound;
        }

        private List<string> GetRoundNamesInCurrentRoundpool()
        {
            var loadingScreenNames = new List<string>();
            Show currentShow = Singleton<GlobalGameStateClient>.Instance.SelectedShow;
            RoundPool currentRoundPool = currentShow.DefaultEpisode.DefaultRoundPool;

            // A non-empty bucket id swaps in the first override pool whose bucket id matches; with
            // no match the default pool stays.
            if (!string.IsNullOrEmpty(NetworkGameData.currentGameOptions_._matchmakingBucketId))
            {
                foreach (BucketRoundpool bucketRoundPool in currentShow.DefaultEpisode.BucketOverrideRoundPools)
                {
                    if (bucketRoundPool.MatchmakingBucket.Id == NetworkGameData.currentGameOptions_._matchmakingBucketId)
                    {
                        currentRoundPool = bucketRoundPool.RoundPool;
                        break;
                    }
                }
            }

            foreach (var stage in currentRoundPool.Stages)
            {
                var roundLoadingScreenName = stage.Round.LoadingScreenName;
                // Stages without a loading screen name are skipped. Duplicate names are kept, so a
                // name used by several stages is more likely to be picked.
                if (!string.IsNullOrEmpty(roundLoadingScreenName))
                {
                    loadingScreenNames.Add(roundLoadingScreenName);
                }
            }

            return loadingScreenNames;
        }

        public float PlayFinishAnimation()
        {
            if (IsViewOnTop)
            {
                QuitAnywhere.HideQuitButton();
            }

            _looping = false;

            if (_animator)
            {
                _animator.SetTrigger("PlayEnd");

                // This reads layer 0's state at call time. The trigger is applied on the
                // animator's next update, so the length may be that of the state before PlayEnd.
                return _animator.GetCurrentAnimatorStateInfo(0).length;
            }

            return 0f;
        }

        private void TryReleaseLoadedSprite()
        {
            if (_loadedSprite != null)
            {
                // The sprite is released by asset name through the addressable manager, and the
                // field is then cleared so a second call does nothing.
                Singleton<AddressableAssetManager>.Instance.Release(_loadedSprite.name);
                _loadedSprite = null;
            }
        }
    }
}
