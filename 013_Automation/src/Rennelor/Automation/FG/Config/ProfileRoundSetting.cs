/*
 * A serializable pair of an episode ID and an expected player count, so Unity can store it inside
 * assets.
 */
using System;
using UnityEngine;

namespace Rennelor.Automation.FG.Config
{
    [Serializable]
    public class ProfileRoundSetting
    {
        public string EpisodeID;
        public int ExpectedPlayers;
    }
}
