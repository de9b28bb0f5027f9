/*
 * Listens to a SwitchableView and, on each switch, sets the main-menu music parameter and plays a
 * top-bar move sound, unless a loading screen is showing. View index 0 gives parameter 0 and the
 * main sound; any other index gives 1 and the subtab sound.
 */
using FG.Common.UI;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Assertions;

namespace BrisaRa
{
    // Plays a sound when switching between MainMenuScreens
    [RequireComponent(typeof(SwitchableView))]
    public class MainMenuSwitchableViewAudio : MonoBehaviour
    {
        [SerializeField]
        SwitchableView _switchableView;

        private void Awake()
        {
            Assert.IsNotNull(_switchableView);
        }

        private void OnEnable()
        {
            _switchableView.onSwitchedView += OnSwitchedView;
        }

        private void OnDisable()
        {
            _switchableView.onSwitchedView -= OnSwitchedView;
        }

        private void OnSwitchedView(int viewIndex)
        {
            if (!Singleton<GlobalGameStateClient>.Instance.IsShowingLoadingScreen)
            {
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, viewIndex == 0 ? 0f : 1f);
                AudioManager.PlayOneShot(viewIndex == 0 ? AudioManager.EventMasterData.TopBarMoveMain : AudioManager.EventMasterData.TopBarMoveSubtab);
            } 
        }

        /// <summary>
        /// Unity calls Reset in the editor, which fills the reference from the required sibling
        /// component.
        /// </summary>
        private void Reset()
        {
            _switchableView = GetComponent<SwitchableView>();
        }
    }
}
