/*
 * Base screen for a reward modal. Callers call Setup with the reward contents, the modal type and
 * callbacks, then run PerformRewardRoutine as a coroutine. Setup stores the data, lets the
 * subclass fill its views and shows the style object that matches the type. It raises change
 * notification for all properties last, so bindings see the final state. Subclasses supply the
 * setup, the routine and the two button handlers. Gaining focus broadcasts a nav prompt change,
 * and closing plays the generic accept sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennelor.Tools.Utils;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using BrisaRa.CatapultServices.Utils;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.CMS.Config;
using static GameStateEvents;
using Camera = UnityEngine.Camera;
using Events;


namespace FG.Common
{
    public abstract class Prefab_UI_RewardBase : ScreenViewModel
    {
        public enum ModalRewardType
        {
            Season,
            PlayerLevel,
            Challenge
        }

        /// <summary>
        /// True only while the subclass routine runs inside PerformRewardRoutine, so callers can
        /// poll it to know the modal is still busy.
        /// </summary>
        public bool IsInRoutine { get; protected set; }
        protected CMS.RewardContents RewardContents { get; private set; }
        protected System.Action OnCompleteAction { get; private set; }
        protected System.Action<IItemDefinition> OnEquip { get; private set; }


        /// <summary>
        /// The base properties are assigned before Setup_Internal runs, so subclasses may read
        /// RewardContents or RewardType there. onEquip may be null.
        /// </summary>
        public void Setup(CMS.RewardContents rewardContents, ModalRewardType rewardType, System.Action onComplete, System.Action<IItemDefinition> onEquip = null)
        {
            RewardContents = rewardContents;
            RewardType = rewardType;
            OnCompleteAction = onComplete;
            OnEquip = onEquip;
            
            Setup_Internal(rewardContents);
            SetModalStyle(rewardType);

            RaiseAllPropertiesChanged();
        }

        protected abstract void Setup_Internal(CMS.RewardContents rewardContents);
        
        public IEnumerator PerformRewardRoutine()
        {
            IsInRoutine = true;
            yield return PerformRewardRoutine_Internal();
            IsInRoutine = false;
        }
        protected abstract IEnumerator PerformRewardRoutine_Internal();

        [Header("Modal style")]
        [SerializeField] GameObject _seasonModalStyle;
        [SerializeField] GameObject _playerLevelStyle;

        public ModalRewardType RewardType { get; set; }

        /// <summary>
        /// Each style object is toggled only if assigned. A Challenge reward switches both off.
        /// </summary>
        private void SetModalStyle(ModalRewardType rewardType)
        {
            if (_seasonModalStyle != null)
            {
                _seasonModalStyle.SetActive(rewardType == ModalRewardType.Season);
            }

            if (_playerLevelStyle != null)
            {
                _playerLevelStyle.gameObject.SetActive(rewardType == ModalRewardType.PlayerLevel);
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
        }

        public abstract void EquipAndContinue();
        public abstract void Continue();
    }
}
