/*
 * Base for per-mode level objects. Init compares the rules' GameManagerSpawnType with the
 * serialized _type, calling OnGameModeEnabled on a match and OnGameModeDisabled otherwise; both
 * hooks do nothing unless overridden.
 */
namespace LiveOps.GameModes
{
    using FG.Common;
    using UnityEngine;

    public abstract class GameModeLevelManager : FGBehaviour
    {
        [SerializeField] GameManagerSpawnTypes _type;

        public void Init(GameRules gameRules)
        {
            if (gameRules.GameManagerSpawnType == _type)
            {
                OnGameModeEnabled();
            }
            else
            {
                OnGameModeDisabled();
            }
        }

        protected virtual void OnGameModeEnabled() { }
        protected virtual void OnGameModeDisabled() { }
    }
}
