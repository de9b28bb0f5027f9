/*
 * Builds the shared CommonConfig's item databases in Start, so id lookups such as team colours
 * work after that point, and holds references to the other definition assets.
 */
using UnityEngine;
using FG.Common.Definition;

namespace FG.Common
{
    public class CommonConfigBehaviour : MonoBehaviour
    {
        public CommonConfig CommonConfig;

        //Definitions
        public EpisodesSO EpisodesSO;
        public RoundsSO RoundsSO;
        public ShowsSO ShowsSO;
        public NicknamesSO NicknamesSO;
        public MatchmakingBucketsSO MatchmakingBucketsSO;
        public BotCustomizationConfig BotCustomizationConfig;
        public BotNamesRepository BotNamesRepository;
        public RewardsSO RewardsSO;

        private void Start()
        {
            CommonConfig.BuildItemDatabaseUsingId();
        }
    }
}
