/*
 * Backs the crown rank reward scroll list in the MVVM UI. The first enable, or any enable after a
 * login reset, binds the manager's reward list and lets the MVVM layer create child view models,
 * which are collected on the next frame. Later enables push fresh data into those children
 * instead. Each enable then highlights the first reward not yet unlocked, after waiting one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;
using ICollection = System.Collections.ICollection;

namespace BrisaRa
{
    public class CrownRankScreenScrollViewModel : ViewModel
    {
        public List<CrownRankRewardData> CrownRankRewards { get; private set; } = new List<CrownRankRewardData>();
        
        [SerializeField]
        private FocusableCenteredLoopableList _rewardGrid = null;

        private CrownRankViewModel[] _crownRankViewModelList;

        private EventSystem.Handle? _loginSuccessfulEventHandle;

        public void Awake()
        {
            _loginSuccessfulEventHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(LoginSuccessfulEvent);
        }

        public void OnEnable()
        {
            // After login the list is null, and IsNullOrEmpty treats that like a first enable, so
            // the bindings are rebuilt.
            if(CrownRankRewards.IsNullOrEmpty())
            {
                SetCrownRankRewards();
            }
            else
            {
                UpdateCrownRankRewards();
            }

            // The index is computed now, but the selection is applied only after a one-frame wait.
            StartCoroutine(WaitToSelect(GetCurrentRewardIndex()));
        }

        private void SetCrownRankRewards(List<CrownRankRewardData> crownRankRewardDataList = null)
        {
            if(crownRankRewardDataList.IsNullOrEmpty())
            {
                // Shares the manager's list instance instead of copying it, so the manager's later
                // clear and refill show up here too.
                CrownRankRewards = CrownRankManager.Instance.CrownRankRewards;
            }
            else
            {
                CrownRankRewards = crownRankRewardDataList;
            }

            // Bindings need this notification to regenerate the child view models before they can
            // be collected.
            RaiseAllPropertiesChanged();

            // let's wait for the MVVM to create the ViewModels
            StartCoroutine(CoroutineUtils.ExecuteOnTheNextFrame(() =>
            {
                _crownRankViewModelList = gameObject.GetComponentsInChildren<CrownRankViewModel>();
            }));
        }

        /// <summary>
        /// Does nothing until the child view models have been collected. If the count of children
        /// differs from the reward count, the bindings are rebuilt instead of updated.
        /// </summary>
        private void UpdateCrownRankRewards()
        {
            if(!_crownRankViewModelList.IsNullOrEmpty())
            {
                List<CrownRankRewardData> crownRankRewardDataList = CrownRankManager.Instance.CrownRankRewards;

                if(_crownRankViewModelList.Length == crownRankRewardDataList.Count)
                {
                    for(int i = 0; i < _crownRankViewModelList.Length; ++i)
                    {
                        _crownRankViewModelList[i].SetData(crownRankRewardDataList[i]);
                    }
                }
                else
                {
                    SetCrownRankRewards(crownRankRewardDataList);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first reward whose UnlocksAt exceeds the earned crowns. With
        /// UnlocksAt [5, 15, 30] and 20 crowns the result is 2. With 40 crowns every reward is
        /// unlocked, so it returns Count (3), one past the last entry.
        /// </summary>
        private int GetCurrentRewardIndex()
        {
            int lastRewardIndex = 0;

            foreach(CrownRankRewardData crownRankRewardData in CrownRankRewards)
            {
                if(crownRankRewardData.LevelCollection.UnlocksAt > CrownRankManager.Instance.GetEarnedCrowns())
                {
                    return lastRewardIndex;
                }

                lastRewardIndex++;
            }

            return CrownRankRewards.Count;
        }

        private IEnumerator WaitToSelect(int selectedIndex)
        {
            yield return null;

            _rewardGrid.SetHighlightedByGlobalIndex(selectedIndex);
            _rewardGrid.OnSelectGridOption?.Invoke(_rewardGrid.GetHighlightedOption());
        }

        /// <summary>
        /// Dropping both references makes the next OnEnable rebind from scratch.
        /// </summary>
        private void LoginSuccessfulEvent(LoginSuccessfulEvent obj)
        {
            CrownRankRewards = null;
            _crownRankViewModelList = null;
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            Broadcaster.Instance.Deregister(_loginSuccessfulEventHandle);
        }
    }
}
