/*
 * A map walkway that starts hidden and, each time LightUpWalkway is called, shows its renderer for
 * LightUpTime seconds, then hides it again. It exposes the NodePair of its linked StarlinkWalkway,
 * and StarlinkMap uses IsButtonAssigned to track whether a button already lights it.
 */
using FG.Common;
using FG.Common.Network;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkMapWalkway : MonoBehaviour
    {
        [SerializeField]
        private Renderer _renderer;

        /// <summary>
        /// A static value shared by every instance, written by StarlinkMap.SetupStarMap.
        /// </summary>
        public static float LightUpTime;

        private Coroutine _lightUpCoroutine;

        public StarlinkWalkway LinkedWalkway;

        public Levels.ProceduralGeneration.AStar.NodePair NodePair => LinkedWalkway.NodePair;
        public bool IsEnabled { get; private set; }
        private bool _isButtonAssigned = false;
        public bool IsButtonAssigned
        {
            get => _isButtonAssigned;
            set => _isButtonAssigned = value;
        }

        private void Awake()
        {
            HideWalkway();
        }

        public void LightUpWalkway()
        {
            // Restarting the timer stops the earlier coroutine from hiding the walkway early. With
            // LightUpTime 3, presses at 0 s and 2 s keep it visible until 5 s.
            if (_lightUpCoroutine != null)
            {
                StopCoroutine(_lightUpCoroutine);
                _lightUpCoroutine = null;
            }

            _lightUpCoroutine = StartCoroutine(DoLightUpWalkway(StarlinkMapWalkway.LightUpTime));
        }

        private IEnumerator DoLightUpWalkway(float seconds)
        {
            ShowWalkway();

            yield return CoroutineUtils.WaitForSeconds.Get(seconds);

            HideWalkway();
        }

        private void ShowWalkway()
        {
            IsEnabled = true;
            _renderer.enabled = true;
        }

        public void HideWalkway()
        {
            IsEnabled = false;
            _renderer.enabled = false;
        }
    }
}
