using System;
using System.Collections;
using Events;
using UniRx;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Serves the celebration previews asked for through the preview events: a request makes its
    /// celebration the active one and loads it, publishing the loading state while it loads; a stop
    /// clears the active celebration.
    /// </summary>
    public class CelebrationPreview : MonoBehaviour
    {
        private static readonly ReactiveProperty<bool> _loading = new ReactiveProperty<bool>(false);

        public static VictoryOption ActiveVictoryOption { get; private set; }

        public static IObservable<bool> LoadingObservable => _loading;

        private EventSystem.Handle _requestHandle;
        private EventSystem.Handle _stopHandle;

        private void OnEnable()
        {
            _requestHandle = Broadcaster.Instance.Register<RequestCelebrationPreview>(OnRequestCelebrationPreview);
            _stopHandle = Broadcaster.Instance.Register<StopCelebrationPreview>(OnStopCelebrationPreview);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister(_requestHandle);
            Broadcaster.Instance.Deregister(_stopHandle);
        }

        private void OnRequestCelebrationPreview(RequestCelebrationPreview evt)
        {
            ActiveVictoryOption = evt.VictoryOption;
            if (ActiveVictoryOption != null && !ActiveVictoryOption.IsLoaded)
            {
                StartCoroutine(Load(ActiveVictoryOption));
            }
        }

        /// <summary>
        /// Only the load of the celebration still active ends the loading state, so a superseded
        /// request finishing late does not hide the newer one's loading.
        /// </summary>
        private IEnumerator Load(VictoryOption option)
        {
            _loading.Value = true;
            yield return option.LoadAsync();
            if (option == ActiveVictoryOption)
            {
                _loading.Value = false;
            }
        }

        private void OnStopCelebrationPreview(StopCelebrationPreview evt)
        {
            ActiveVictoryOption = null;
            _loading.Value = false;
        }
    }
}
