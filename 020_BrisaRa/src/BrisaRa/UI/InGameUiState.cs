/*
 * Base UI state that stores the game manager and passes initialisation and cleanup on to each
 * serialized gameplay view model in array order. Subclasses can read _clientGameManager after
 * Initialise.
 */
using JetBrains.Annotations;
using UnityEngine;

using FG.Common.UI;
using Object = UnityEngine.Object;

namespace BrisaRa.UI
{
    public class InGameUiState : FocusableViewModel
    {
        [SerializeField] private GameplayViewModel[] _gameplayViewModels = default(GameplayViewModel[]);

        protected ClientGameManager _clientGameManager;

        public virtual void Initialise(ClientGameManager clientGameManager)
        {
            _clientGameManager = clientGameManager;

            for (int i = 0; i < _gameplayViewModels.Length; i++)
            {
                _gameplayViewModels[i].Initialise(clientGameManager);
            }
        }

        public override void Cleanup()
        {
            // Base cleanup runs before the gameplay view models are cleaned up.
            base.Cleanup();

            for (int i = 0; i < _gameplayViewModels.Length; i++)
            {
                _gameplayViewModels[i].Cleanup();
            }
        }
    }
}
