/*
 * Activates the listed time attack objects when the level's spawn type matches this manager, and
 * deactivates them otherwise.
 */
namespace LiveOps.GameModes
{
    using FG.Common;
    using UnityEngine;

    public class GameModeLevelManagerTimeAttack : GameModeLevelManager
    {
        [SerializeField] GameObject[] _timeAttackObjects;

        protected override void OnGameModeEnabled()
        {
            // Null or empty arrays are skipped; .gameObject on a GameObject returns that same
            // object.
            if (_timeAttackObjects.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < _timeAttackObjects.Length; i++)
                {
                    _timeAttackObjects[i].gameObject.SetActive(true);
                }
            }
        }

        protected override void OnGameModeDisabled()
        {
            if (_timeAttackObjects.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < _timeAttackObjects.Length; i++)
                {
                    _timeAttackObjects[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
