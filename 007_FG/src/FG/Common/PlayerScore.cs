/*
 * Holds one player's score and ranking plus a finale flag. Unlike team scores, this score is not
 * clamped, so RemovePoints can take it below zero.
 */
namespace FG.Common
{
    public class PlayerScore
    {
        private NetworkPlayerDataCommon _player;

        public NetworkPlayerDataCommon Player => _player;

        public bool IsFinal { get; set; }
        public int Score { get; private set; } = 0;
        public int Ranking { get; internal set; } = 1;

        public PlayerScore() { }

        /// <summary>
        /// Here Score defaults to 0 and IsFinal to true, while the parameterless constructor leaves
        /// the player null and IsFinal false.
        /// </summary>
        public PlayerScore(NetworkPlayerDataCommon player, int score = 0, bool isFinale = true)
        {
            _player = player;
            Score = score;
            IsFinal = isFinale;
        }

        public void SetPlayer(NetworkPlayerDataCommon player) => _player = player;
        public void AwardPoints(int amount) => Score += amount;
        public void SetPoints(int value) => Score = value;
        internal void RemovePoints(int amount) => Score -= amount;
    }
}
