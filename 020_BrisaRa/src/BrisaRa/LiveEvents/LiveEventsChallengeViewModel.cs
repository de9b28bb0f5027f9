using UnityEngine;

namespace BrisaRa.LiveEvents
{
    /// <summary>
    /// One live event challenge row: the challenge and its progress towards the CMS target (0 to
    /// target). The reward screens set DisableTextAnimation and then drive the progress themselves
    /// with SetCurrentProgressAnimated.
    /// </summary>
    public class LiveEventsChallengeViewModel : ProgressViewModel
    {
        [SerializeField] private LiveEventsChallengeAnims _challengeAnims;

        public bool DisableTextAnimation { get; set; }

        public LiveEventsChallengeAnims ChallengeAnims => _challengeAnims;

        public LiveEventChallengeData Challenge { get; private set; }

        public override void SetData(object data)
        {
            base.SetData(data);
            if (data is LiveEventChallengeData challenge)
            {
                Challenge = challenge;
                SetProgress(challenge.DataDto.Progress ?? 0, 0, challenge.DataCMS.Goal.Target.Value);
                RaisePropertyChanged(nameof(Challenge));
            }
        }
    }
}
