/*
 * An entry in a pooled grid that shows one episode and forwards clicks to it. SetData accepts
 * either a PooledGridData wrapper or an int index into the parent grid's CollectionData, then
 * raises every property change so bindings read EpisodeName again.
 */
using UnityEngine;
using Rennelor.Tools.MVVM;
using TMPro;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    /// <summary>
    /// UI element representing a single episode in a list
    /// </summary>
    public class EpisodeListViewModelItem : ViewModel {

        public string EpisodeName {
            get {
                // Falls back to "Unknown" when no data is set or the name is null or empty.
                return (_episodeData != null && !_episodeData.EpisodeName.IsNullOrEmpty()) ? _episodeData.EpisodeName : "Unknown";
            }
        }


        private EpisodeListViewModelItemData _episodeData;
        private PooledGridLayout _gridLayout;

        private void Awake()
        {
            _gridLayout = GetComponentInParent<PooledGridLayout>();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // SetData can run before Awake has found the grid, so the parent lookup is repeated
            // here before the int path needs it.
            if (_gridLayout == null)
            {
                _gridLayout = GetComponentInParent<PooledGridLayout>();
            }

            if (data is PooledGridData)
            {
                PooledGridData pooledData = (PooledGridData)data;
                _episodeData = pooledData.data as EpisodeListViewModelItemData;
            }
            else if (data is int)
            {
                int episodeIndex = (int)data;
                _episodeData = _gridLayout.CollectionData[episodeIndex] as EpisodeListViewModelItemData;
            }

            // Data of any other type leaves the previous episode in place, but bindings are still
            // refreshed.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Does nothing when no episode is set or the episode has no callback.
        /// </summary>
        public void OnButtonClick() => _episodeData?.ClickCallback?.Invoke();
    }
}
