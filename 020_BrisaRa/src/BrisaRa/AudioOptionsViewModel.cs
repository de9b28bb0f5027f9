/*
 * Runs the audio settings screen. Gaining focus publishes navigation prompts and shows the voice
 * chat options only when party voice chat is enabled in CMS and the game is outside the level
 * editor. Saving first runs the base save. If a surround-mode option has changed, it saves that
 * option and runs a coroutine that reloads the audio system and menu music, then saves the profile
 * audio settings and closes. Otherwise it saves the profile audio settings and closes at once.
 * `_executingCoroutine` makes further save requests return while that reload is still running.
 */
using Events;
using System.Collections;
using FG.Common;
using FG.Common.Fraggle;
using UnityEngine;

namespace BrisaRa
{
    public class AudioOptionsViewModel : OptionsViewModel
    {
        [DefaultToFirstInstance(typeof(PlayerProfile))] [SerializeField]
        private PlayerProfile _playerProfile;

        [SerializeField] private SettingsInputHandler _screenInputHandler;
        [SerializeField] private VoiceChatOptionViewModel[] _voiceChatSettings;

        public SettingsInputHandler ScreenInputHandler { get { return _screenInputHandler; } }

        private void OnEnable()
        {
            // If the serialized array was left unassigned, every `VoiceChatOptionViewModel` in the
            // children is used instead, so `SetVoiceChatOptionsActive` has options to toggle.
            if (_voiceChatSettings.IsNullOrEmpty())
            {
                _voiceChatSettings =  GetComponentsInChildren<VoiceChatOptionViewModel>();
            }
            CatapultAnalytics.NavigationEvent.TrackEvent("settings/audio");
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Select gets no action, while Reset and both back prompts go to the screen's input
            // handler.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new()
            {
                { NavPrompt.Select, null },
                { NavPrompt.Reset, _screenInputHandler.OnReset },
                { NavPrompt.Back, _screenInputHandler.OnCancel },
                { NavPrompt.TouchBack, _screenInputHandler.OnCancel },
            }));
            
            // Stays false when the party or voice party manager is missing, so the voice chat
            // options are hidden in that case.
            bool voiceChatInPartyEnabled = false;
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.VoicePartyManager != null)
            {
                voiceChatInPartyEnabled = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabledInCMS();
            }
            
            // Both checks must pass: voice chat enabled in CMS but opened in the level editor
            // still hides the options.
            var showVoiceChatOptions = voiceChatInPartyEnabled && !MIVAREX.Utility.Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;
            SetVoiceChatOptionsActive(showVoiceChatOptions);
        }
        
        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // An empty `NavPromptChanged` clears the prompts that `OnGainFocus` published.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        public override void ResetToDefaults()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
            foreach (OptionViewModel option in _options)
            {
                option.ResetToDefaults();
            }
        }

        /// <summary>
        /// Set only while `ReloadAudioSystemCoroutine` runs, and cleared on each of its exits.
        /// </summary>
        private bool _executingCoroutine = false;

        public override void SaveSettings()
        {
            // Returning here stops a second save during the reload from saving surround mode again
            // or starting a second coroutine.
            if (_executingCoroutine)
                return;
            
            base.SaveSettings();
            
            AudioSurroundModeOptionViewModel surroundMode = null;
            // The break keeps the first match; without it the next iteration's `as` cast would
            // overwrite the match with null.
            foreach (OptionViewModel currOption in _options)
            {
                surroundMode = currOption as AudioSurroundModeOptionViewModel;
                if (surroundMode != null)
                {
                    break;
                }
            }

            // A changed surround mode is the only case that reloads the audio system; every other
            // change saves and closes straight away.
            if (surroundMode != null && surroundMode.HasOptionsChanged())
            {
                surroundMode.Save();
                StartCoroutine(ReloadAudioSystemCoroutine());
            }
            else
            {
                ReloadMenusAndFinishClosing();
            }
        }

        private void ReloadMenusAndFinishClosing()
        {
            _playerProfile.AudioSettings.SaveSettings();
            AudioManager.PlayOneShot(AudioManager.EventMasterData.SettingsAccept, Vector3.zero);
            Close();
        }

        IEnumerator ReloadAudioSystemCoroutine()
        {
            _executingCoroutine = true;
                
            // With no main menu manager there is no menu music to restore. The flag is cleared
            // before leaving so later saves are not blocked.
            MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            if (mainMenuManager == null)
            {
                _executingCoroutine = false;
                yield break;
            }
                
            // The playback position is read before the reload so the music can resume from the
            // same point afterwards.
            int currentMenuMusicPlaybackPos = mainMenuManager.GetMusicPlaybackPos();

            _playerProfile.AudioSettings.ReloadAudioSystem();
            mainMenuManager.LoadMenuMusicSoundBank();
            
            // The coroutine waits one frame per pass until FMOD reports that no bank is loading.
            // Playing earlier could start before the music bank is ready.
            while (FMODUnity.RuntimeManager.AnyBankLoading())
            {
                yield return null;
            }
                
            mainMenuManager.PlayMenuMusic(currentMenuMusicPlaybackPos);
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 1f);
            ReloadMenusAndFinishClosing();
            // The flag is cleared only after the profile save and `Close`, so a save request made
            // during those steps is still ignored.
            _executingCoroutine = false;
        }

        private void SetVoiceChatOptionsActive(bool isActive)
        {
            if (_voiceChatSettings.IsNullOrEmpty())
                return;
            
            for (int i = 0; i < _voiceChatSettings.Length; i++)
            {
                _voiceChatSettings[i].gameObject.SetActive(isActive);
            }
        }
    }
}
