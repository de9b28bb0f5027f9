/*
 * Plays the customiser tab-move sound each time the SwitchableView on this object reports a view
 * switch, listening only while enabled.
 */
using UnityEngine;
using FG.Common.UI;
using MIVAREX.Utility;
using UnityEngine.Assertions;

namespace BrisaRa.Customiser
{
    [RequireComponent(typeof(SwitchableView))]
    public class CustomiserSectionSwitchableViewAudio : MonoBehaviour
    {
        [SerializeField] private SwitchableView _switchableView;

        void Awake()
        {
            Assert.IsNotNull(_switchableView);
        }

        void OnEnable()
        {
            // Pairing this with the removal in OnDisable stops the handler stacking up across
            // enable cycles.
            _switchableView.onSwitchedView += OnSwitchedView;
        }

        void OnDisable()
        {
            _switchableView.onSwitchedView -= OnSwitchedView;
        }

        void OnSwitchedView(int viewIndex)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserMoveTab, Vector3.zero);
        }
    }
}
