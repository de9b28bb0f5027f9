/*
 * Applies this scene's LodSettings to LodManager on Start, where only the set fields override the
 * current values, and restores the manager's saved defaults when destroyed.
 */
using UnityEngine;

namespace FG.Common.LODs
{
    public class SceneLODSettings : MonoBehaviour
    {
        [SerializeField] private LodManager.LodSettings _lodSettings;

        private void Start()
        {
            SetValues();
        }

        private void OnDestroy()
        {
            LodManager.Instance?.ResetLodSettings();
        }

        [ContextMenu("Set Values")]
        private void SetValues()
        {
            LodManager.Instance.OverrideLodSettings(_lodSettings);
        }
    }
}
