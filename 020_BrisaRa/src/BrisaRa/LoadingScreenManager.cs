/*
 * Turns the three loading-screen broadcaster events into calls on a single LoadingScreenViewModel
 * and holds at most one such screen at a time. Init must run once before any event is handled. It
 * stores the handles that OnDestroy uses to deregister. IsShowingLoadingScreen is set when a
 * screen is shown and cleared when it is hidden.
 */
using Events;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

#pragma warning disable 0649

namespace BrisaRa
{
    public class LoadingScreenManager : MonoBehaviour
    {
        public bool IsShowingLoadingScreen { get; private set; }

        private bool _eventsRegistered = false;
        private EventSystem.Handle _showEventHandle;
        private EventSystem.Handle _modifyEventHandle;
        private EventSystem.Handle _hideEventHandle;
        
        private LoadingScreenViewModel _loadingScreen = null;

        public void Init()
        {
            // Asserts against a second Init, which would register duplicate handlers.
            GDbg.assert(!_eventsRegistered);
            _eventsRegistered = true;
            _showEventHandle = Events.Broadcaster.Instance.Register<ShowLoadingScreenEvent>(ShowScreen);
            _modifyEventHandle = Events.Broadcaster.Instance.Register<ModifyLoadingScreenEvent>(ModifyScreen);
            _hideEventHandle = Events.Broadcaster.Instance.Register<HideLoadingScreenEvent>(HideScreen);
        }

        private void OnDestroy()
        {
            if (_eventsRegistered && Events.Broadcaster.Instance != null)
            {
                Events.Broadcaster.Instance.Deregister(_showEventHandle);
                Events.Broadcaster.Instance.Deregister(_modifyEventHandle);
                Events.Broadcaster.Instance.Deregister(_hideEventHandle);
                _eventsRegistered = false;
            }
        }

        /// <summary>
        /// A show request while a screen is up only runs its OnComplete, so a caller waiting on it
        /// still gets called back. That event's message and visibility flags are discarded.
        /// </summary>
        private void ShowScreen(ShowLoadingScreenEvent evt)
        {
            if (_loadingScreen != null)
            {
                GDbg.DebugLogWarning("[LoadingScreen] Loading screen already showing");
                evt.OnComplete?.Invoke();
                return;
            }
            
            IsShowingLoadingScreen = true;

            var metaData = new ScreenMetaData {ScreenStack = ScreenStackType.LoadingScreen, KeepInStackDuringRemoveAll = true};
            _loadingScreen = Singleton<UIManager>.Instance.ShowScreen<LoadingScreenViewModel>(metaData);
            
            _loadingScreen.Show(evt);
        }

        private void ModifyScreen(ModifyLoadingScreenEvent evt)
        {
            if (_loadingScreen == null)
            {
                Debug.LogWarning("[LoadingScreen] Loading screen isn't shown currently");
                return;
            }

            _loadingScreen.Modify(evt);
        }

        /// <summary>
        /// With no screen, OnComplete runs immediately. Otherwise the reference and flag are
        /// cleared right after the event is passed to Hide, so the next show request creates a new
        /// screen.
        /// </summary>
        private void HideScreen(HideLoadingScreenEvent evt)
        {
            if (_loadingScreen == null)
            {
                evt.OnComplete?.Invoke();
                return;
            }

            _loadingScreen.Hide(evt);
            _loadingScreen = null;
            IsShowingLoadingScreen = false;
        }
        
    }
}
