/*
 * Maps a scroll position to a player-list selection, with the update debounced. Every
 * SelectHoveredName call restarts a realtime timer, and only the last position reported before
 * _refreshRate seconds pass selects an item through the carousel input handler.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyPlayerListScroll : MonoBehaviour
    {
        [SerializeField] private float _refreshRate = 0.5f;
        [SerializeField] private ScrollRect _scrollRect;

        private PrivateLobbyPlayerListViewModel _privateLobby;
        private SimpleCarrouselInputHandler _inputHandler;
        private Vector2 _scrollPositionCurrently;
        private int minIndex => 0;
        private int maxIndex => _privateLobby != null ? _privateLobby.PlayerList.Count - 1 : 0;
        private int numberOfPlayers => _privateLobby != null ? _privateLobby.PlayerList.Count : 0;
        private Coroutine _coroutine;
        
        void Awake()
        {
            _privateLobby = GetComponent<PrivateLobbyPlayerListViewModel>();
            _inputHandler = GetComponent<SimpleCarrouselInputHandler>();
        }
        
        /// <summary>
        /// Stopping the pending coroutine first means a stream of scroll events produces one
        /// selection, based on the latest position.
        /// </summary>
        public void SelectHoveredName(Vector2 scrollbarCurrentPosition)
        {
            _scrollPositionCurrently = scrollbarCurrentPosition;
            if ( _coroutine != null )
            {
                StopCoroutine(_coroutine);
            }
            _coroutine = StartCoroutine(DelayedScrollUpdate());
        }

        /// <summary>
        /// WaitForSecondsRealtime runs on unscaled time, so a paused or slowed timeScale does not
        /// stall the selection.
        /// </summary>
        IEnumerator DelayedScrollUpdate()
        {
            yield return new WaitForSecondsRealtime(_refreshRate);
            UpdateSelectedListItem(_scrollPositionCurrently);
            _coroutine = null;
        }

        private void UpdateSelectedListItem(Vector2 scrollInput)
        {
                if(_inputHandler == null || _privateLobby == null)
                    return;
                
                int indexToSelect = CalculateIndexToSelect(scrollInput.y);

                if(indexToSelect == _inputHandler.CurrentIndex)
                    return;
                
                _inputHandler.SelectByIndex(indexToSelect);
                // Kills any DOTween tweens running on the scroll rect once a new item has been
                // selected.
                _scrollRect.DOKill();
        }

        /// <summary>
        /// y=1 (the top) maps to index 0. With 5 players, y=0.5 gives 2.5, which floors to 2, and
        /// y=0 gives 5, which is clamped to 4.
        /// </summary>
        private int CalculateIndexToSelect(float input)
        {
            var calculatedIndex = ((1-input)*numberOfPlayers);
            var foldedIndex =  Mathf.Clamp(Mathf.FloorToInt(calculatedIndex), minIndex, maxIndex);
            return foldedIndex;
        }
    }
}
