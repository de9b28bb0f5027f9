/*
 * Delegate types for requesting an episode. One takes an episode id plus set switcher overrides,
 * the other takes an Episode object plus a player count multiplier.
 */
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using UnityEngine;

namespace BrisaRa
{
    public delegate void GeneratedEpisodeRequester(string episodeId, string matchmakingBucketId, bool botsEnabled, int minPlayers, object[] setSwitcherOverrides);
    public delegate void EpisodeRequester(Episode episode, string matchmakingBucketId, bool botsEnabled, int minPlayers, int playerCountMultiplier);

}
