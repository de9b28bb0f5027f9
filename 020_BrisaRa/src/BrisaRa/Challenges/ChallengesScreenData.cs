/*
 * Carries challenge data together with a deeplink string that starts empty rather than null.
 */
namespace BrisaRa.Challenges
{
    public class ChallengesScreenData
    {
        public ChallengesData ChallengesData;
        public string DeeplinkData = System.String.Empty;
    }
}
