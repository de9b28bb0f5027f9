/*
 * Tail accessory that vibrates the controller on gain and loss and plays a grab sound on gain.
 * Only tailless players may tag, and only tail holders without immunity can be tagged. Hiding runs
 * through one restartable end-of-frame coroutine, so a loss followed by a regain within the same
 * frame leaves the tail visible.
 */
using UnityEngine;
using MIVAREX.Utility;
using System.Collections;
using Rennelor.Tools.Utils;


namespace Levels.Tag
{
    /// <summary>
    /// Shows the tail while the accessory is enabled through <see cref="OnAccessoryEnabled"/>
    /// and hides it at the end of the frame once lost through <see cref="OnAccessoryDisabled"/>.
    /// </summary>
    public class TailTagAccessory : TagAccessory
    {
        [SerializeField]
        private GameObject _tail;
        public GameObject _tailMesh;

        private IEnumerator _disableTailCoroutine = null;

        private void Awake()
        {
            // The tail starts hidden until the accessory is enabled.
            _tail.SetActive(false);
        }

        private void DisableTail()
        {
            // Stopping any pending coroutine before starting a new one leaves at most one hide in
            // flight.
            if(_disableTailCoroutine != null)
            {
                StopCoroutine(_disableTailCoroutine);
                _disableTailCoroutine = null;
            }

            _disableTailCoroutine = DisableTailCoroutine();
            StartCoroutine(_disableTailCoroutine);
        }

        private IEnumerator DisableTailCoroutine()
        {
            yield return CoroutineUtils.WaitForEndOfFrame;

            // The flag is checked again after the wait: if the accessory was re-enabled during
            // that frame, the tail stays shown.
            if(!AccessoryEnabled)
            {
                _tail.SetActive(false);
            }
        }

        #region TagAccessory

        protected override void OnAccessoryEnabled()
        {
            _tail.SetActive(true);

            if(_controllerInput != null)
            {
                _controllerInput.RequestVibration(1f);
            }
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GrabTail, _tail.transform.position);
        }

        protected override void OnAccessoryDisabled()
        {
            DisableTail();

            if (_controllerInput != null)
            {
                _controllerInput.RequestVibration(1f);
            }
        }
        public override bool CanTag(FallGuysCharacterController tagger, FallGuysCharacterController victim)
        {
            // Any player without a tail may tag, and the victim argument is not consulted.
            return !AccessoryEnabled;
        }

        public override bool CanBeTagged()
        {
            return !IsTagImmunityActive && AccessoryEnabled;
        }

        #endregion

        public void SetTailQueue()
        {
            // 3000 is Unity's standard Transparent queue. Only the first Renderer found under the
            // tail is changed.
            _tail.GetComponentInChildren<Renderer>().material.renderQueue = 3000;
        }
    }
}
