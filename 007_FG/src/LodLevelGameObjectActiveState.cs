/*
 * Activates or deactivates one target GameObject according to the visual LOD level. It can also
 * remove itself for good, leaving the target inactive, when it has no client, no target, or a
 * Disabled level.
 */
using FG.Common.LODs;
using UnityEngine;

public class LodLevelGameObjectActiveState : MonoBehaviour, ILodChangedEventHandler
{
    [SerializeField]
    private bool _canPermanentlyDisableWithoutClient = true;

    [SerializeField]
    private LodLevelObjectConfig _lodLevelObjectConfig;

    [SerializeField]
    private GameObject _gameObject;

    private bool _currentActiveState = true;

    public bool CanPermanentlyDisable(bool hasClient)
    {
        // && binds tighter than ||. The condition reads (no client and the flag allows it) or the
        // level is Disabled or there is no target.
        if (!hasClient && _canPermanentlyDisableWithoutClient
            || _lodLevelObjectConfig.LodLevel == LodLevel.Disabled
            || _gameObject == null)
        {
            if (_gameObject != null)
            {
                _gameObject.SetActive(false);
            }

            Destroy(this);
            return true;
        }

        return false;
    }

    public void HandleLodChanged(LodLevel lodLevel)
    {
        // The target is active while the level is at or below the configured level. SetActive is
        // called only on a change, and the tracked state starts as true.
        var desiredActiveState = lodLevel <= _lodLevelObjectConfig.LodLevel;
        if (_currentActiveState == desiredActiveState)
        {
            return;
        }

        _gameObject.SetActive(desiredActiveState);
        _currentActiveState = desiredActiveState;
    }
}
