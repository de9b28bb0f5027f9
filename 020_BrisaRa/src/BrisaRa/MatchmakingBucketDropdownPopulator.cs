/*
 * Keeps a dropdown's options in step with the dev menu's matchmaking bucket id list by rebuilding
 * them whenever that property changes.
 */
using BrisaRa.UI;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    public class MatchmakingBucketDropdownPopulator : MonoBehaviour
    {
        [SerializeField] TMP_Dropdown _matchmakingBucketDropdown;
        [SerializeField] Prefab_UI_DevMenu _prefab_UI_DevMenu;

        void Start()
        {
            var propertyInfo = typeof(Prefab_UI_DevMenu).GetProperty(nameof(Prefab_UI_DevMenu.MatchmakingBucketsIdList));
            // The value passed to the listener is ignored; the options are read from the dev menu
            // again.
            _prefab_UI_DevMenu.RegisterPropertyListener(nameof(Prefab_UI_DevMenu.MatchmakingBucketsIdList), propertyInfo, _ => UpdateDropdownValues(), null);
        }

        void UpdateDropdownValues()
        {
            // Clearing first keeps old bucket ids from piling up alongside the new ones.
            _matchmakingBucketDropdown.ClearOptions();
            _matchmakingBucketDropdown.AddOptions(_prefab_UI_DevMenu.MatchmakingBucketsIdList);
        }
    }
}
