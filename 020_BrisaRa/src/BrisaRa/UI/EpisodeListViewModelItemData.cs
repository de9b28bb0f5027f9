/*
 * Pairs an episode name with the action run when its entry is clicked.
 */
using UnityEngine.Events;

namespace BrisaRa.UI
{
    public class EpisodeListViewModelItemData
    {
        public string EpisodeName;
        public UnityAction ClickCallback;
    }
}
