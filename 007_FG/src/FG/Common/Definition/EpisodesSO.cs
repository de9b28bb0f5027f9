/*
 * ScriptableObject holding the EpisodesData given to Init; Episodes is null until then and can be
 * set only by this class.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/EpisodeSO")]
    public class EpisodesSO : ScriptableObject
    {
        public EpisodesData Episodes { get; private set; }

        public void Init(EpisodesData episodesData)
        {
            Episodes = episodesData;
        }
    }
}
