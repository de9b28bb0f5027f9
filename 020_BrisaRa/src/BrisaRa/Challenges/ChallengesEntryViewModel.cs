namespace BrisaRa.Challenges
{
    /// <summary>
    /// One challenge row: the challenge and its progress towards the goal (0 to goal). The reward
    /// screens set DisableTextAnimation and then drive the progress themselves with
    /// SetCurrentProgressAnimated.
    /// </summary>
    public class ChallengesEntryViewModel : ProgressViewModel
    {
        public bool DisableTextAnimation { get; set; }

        public ChallengeData Challenge { get; private set; }

        public override void SetData(object data)
        {
            base.SetData(data);
            if (data is ChallengeData challenge)
            {
                Challenge = challenge;
                SetProgress(challenge.Progress, 0, challenge.Goal);
                RaisePropertyChanged(nameof(Challenge));
            }
        }
    }
}
