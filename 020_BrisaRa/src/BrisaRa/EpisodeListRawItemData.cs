/*
 * One developer menu row describing either a whole episode or a single round, as IsRoundEpisode
 * tells, plus both requesters passed through from DevMenuManager.
 */
using FG.Common.CMS;

namespace BrisaRa
{
    public class EpisodeListRawItemData
    {
        public string EpisodeId;
        public bool IsRoundEpisode;

        /// IsRoundEpisode=false
        public Episode EpisodeData;

        /// IsRoundEpisode=true
        public Round Round;

        public GeneratedEpisodeRequester GeneratedEpisodeRequester;
        public EpisodeRequester EpisodeRequester;
    }
}
