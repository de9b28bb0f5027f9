/*
 * ScriptableObject holding the MatchmakingBucketsData passed to Init; MatchmakingBuckets stays
 * null until Init runs, and Init, its only setter, overwrites any earlier value.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/MatchmakingBucketsSO")]
    public class MatchmakingBucketsSO : ScriptableObject
    {
        public MatchmakingBucketsData MatchmakingBuckets { get; private set; }

        public void Init(MatchmakingBucketsData matchmakingBucketsData)
        {
            MatchmakingBuckets = matchmakingBucketsData;
        }
    }
}
