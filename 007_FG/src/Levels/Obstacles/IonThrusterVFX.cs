/*
 * Switches thruster effect objects to follow the COMMON_Thruster states passed to UpdateState.
 * Tell shows the buildup, Extending swaps the buildup for activation, and Activated changes
 * nothing. Primed hides activation while the deactivation effect plays, then hides the
 * deactivation effect after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennelor.Tools.Utils;

namespace Levels.Obstacles
{
    public class IonThrusterVFX : MonoBehaviour
    {
        [SerializeField]
        private GameObject _buildupVfx;
        [SerializeField]
        private GameObject _activationVfx;
        [SerializeField]
        private GameObject _deactivationVfx;
        [SerializeField]
        private ParticleSystem _deactivationParticleSystem;
        [SerializeField]
        private float _deactivationParticleTime = 1.5f;
        
        public void UpdateState(COMMON_Thruster.State state)
        {
            switch (state)
            {
                case COMMON_Thruster.State.Primed:
                {
                    GoToPrimed();
                    break;
                }

                case COMMON_Thruster.State.Tell:
                {
                    GoToTell();
                    break;
                }
                
                case COMMON_Thruster.State.Extending:
                {
                    GoToExtending();
                    break;
                }
                case COMMON_Thruster.State.Activated:
                {
                    // Nothing
                    break;
                }
            }
        }
        
        public void GoToPrimed()
        {
            // Each call starts its own timer, so calls closer together than
            // _deactivationParticleTime (1.5 s by default) each hide the deactivation object when
            // their timer ends.
            _deactivationVfx.SetActive(true);
            _activationVfx.SetActive(false);
            _deactivationParticleSystem.Play();
            StartCoroutine(DoDeactivate());
        }

        IEnumerator DoDeactivate()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_deactivationParticleTime);
            _deactivationVfx.SetActive(false);
        }
        
        public void GoToTell()
        {
            _buildupVfx.SetActive(true);
        }

        public void GoToExtending()
        {
            _buildupVfx.SetActive(false);
            _activationVfx.SetActive(true);
        }
    }
}
