/*
 * Fires one-shot sounds for scoring and reward moments, taking each event from the audio manager's
 * master event data. The bubble sound builds its event name by appending the caller's suffix to a
 * shared prefix. Bubble and blue jay sounds play at this object's position, and the others pass a
 * default position. Every method is marked FMOD_ENABLED, so calls compiled without that symbol are
 * dropped.
 */
using FG.Common;
using FMODUnity;
using System.Diagnostics;
using UnityEngine;

public class AudioEventCalls : MonoBehaviour
{
    [Conditional("FMOD_ENABLED")]
    public void OnBasketFallScore()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.BasketScore, default);
    }

    [Conditional("FMOD_ENABLED")]
    public void OnBubbleScore(string bubbleTypeSuffix)
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.BubbleScorePrefix + bubbleTypeSuffix, transform.position);
    }

    [Conditional("FMOD_ENABLED")]
    public void OnBlueJayScore()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.BlueJayCollect, transform.position);
    }

    [Conditional("FMOD_ENABLED")]
    public void OnSymphonyRewardsConversionCrowns()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.SymphonyRewardsCrowns, default);
    }

    [Conditional("FMOD_ENABLED")]
    public void OnSymphonyRewardsConversionKudos()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.SymphonyRewardsKudos, default);
    }
}
