/*
 * Defines "levels_variation_adjustments" entries as arrays of difficulty references. Each
 * difficulty carries float multipliers per referenced matchmaking bucket.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class LevelVariationAdjustmentData : Dictionary<string, LevelVariationAdjustmentSchema> { }
    
    [CMSGroup("levels_variation_adjustments", false)]
    public class LevelVariationAdjustmentSchema : CMSDataGroup
    {
        [CMSField("items")]
        public DifficultyBucketMultipliers[] DifficultyBuckets { get; private set; }
    }

    public class DifficultyBucketMultipliers : CMSDataCollection
    {
        [CMSReference, CMSField("difficulty")]
        public LevelVariationDifficultySchema Difficulty { get; set; }

        [CMSField("bucketmultipliers")]
        public BucketMultiplier[] BucketMultipliers { get; private set; }
    }

    public class BucketMultiplier : CMSDataCollection
    {
        [CMSReference, CMSField("bucket")]
        public MatchmakingBucket Bucket { get; private set; }
        
        /// <summary>
        /// Multiplier, like Difficulty above, has a public setter, unlike the other properties, so
        /// code outside the parser can change it after loading.
        /// </summary>
        [CMSField("multiplier")]
        public float Multiplier { get; set; }
    }
}
