/*
 * Scores each GameObject once when it passes through the hoop. Repeats are ignored, clients play
 * the effect and switch to the scored look only for the local player, and only the server awards
 * points through the ScoreAwarder. Awake starts the hoop in its unscored look.
 */
using Cinemachine;
using FG.Common;
using UnityEngine;

namespace Levels.HoopHoopRevenge
{
    public class COMMON_SingleScoreHoop : FGBehaviour
    {
        [SerializeField] private ScoreAwarder _scoreAwarder = null;
        [SerializeField] private GameObject _unscoredHoopHolderGO = null;
        [SerializeField] private GameObject _scoredHoopHolderGO = null;
        [SerializeField] private VFXPlayer _vfxPlayer = null;

        /// <summary>
        /// Every object that has scored here; nothing in this class clears it, so each object
        /// scores at most once.
        /// </summary>
        System.Collections.Generic.List<GameObject> _scoredGOs;

        private void Awake()
        {
            _scoredGOs = new System.Collections.Generic.List<GameObject>();
            ToggleScoredHoopVisuals(false);
        }

        public void OnPassedThroughHoop(GameObject go)
        {
            if (_scoredGOs.Contains(go))
            {
                return;
            }
            _scoredGOs.Add(go);

            HandleClientVisuals(go);

            if (GameState.IsGameServer)
            {
                _scoreAwarder.AwardPoints(go);
            }
        }

        /// <summary>
        /// On a client the effect plays for anyone who passes through, but the hoop only changes to
        /// its scored look when the local player passed.
        /// </summary>
        private void HandleClientVisuals(GameObject passedThroughGO)
        {
            if (GameState.HasGameClient)
            {
                PlayFX();

                var playerCharacterController = passedThroughGO.GetComponent<FallGuysCharacterController>();
                if (playerCharacterController != null && playerCharacterController.IsLocalPlayer)
                {
                    ToggleScoredHoopVisuals(true);
                }
            }
        }

        private void PlayFX()
        {
            if (_vfxPlayer != null)
            {
                _vfxPlayer.PlayVFX();
            }
        }

        /// <summary>
        /// Shows one holder and hides the other; either holder may be unset.
        /// </summary>
        private void ToggleScoredHoopVisuals(bool scored)
        {
            if (_unscoredHoopHolderGO != null)
            {
                _unscoredHoopHolderGO.SetActive(!scored);
            }

            if (_scoredHoopHolderGO != null)
            {
                _scoredHoopHolderGO.SetActive(scored);
            }
        }
    }
}
