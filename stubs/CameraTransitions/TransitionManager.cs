// Stand-in for the camera transitions package's manager: no effect is drawn; a started transition
// waits out its time in the engine's frames, then raises EndEvent.
using System;
using System.Collections;
using UnityEngine;

namespace Ibuprogames.CameraTransitionsAsset
{
    public class TransitionManager : MonoBehaviour
    {
        private static TransitionManager _instance;

        public static TransitionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("[TransitionManager]");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<TransitionManager>();
                }
                return _instance;
            }
        }

        public event Action EndEvent;

        internal void Play(float time)
        {
            StartCoroutine(RunTransition(time));
        }

        private IEnumerator RunTransition(float time)
        {
            yield return new WaitForSeconds(time);
            EndEvent?.Invoke();
        }
    }
}
