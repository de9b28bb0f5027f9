using UnityEngine;

[CreateAssetMenu]
public class RewardScreenSettings : ScriptableObject
{
	/// <summary>
	/// Timings are in seconds and tuned in the asset, not in code.
	/// </summary>
	[Header("Functionality")]
	public bool isSkippable = true;

	[Header("Timing")]
	/// <summary> How long do rewards have to wait before sequence happens when Reward screen shows. </summary>
	public float startWaitingTime = 1.5f;

	/// <summary> How many seconds between showing each new row for progress and badges. </summary>
	[Space]
	public float timeBetweenRounds = 0.5f;

	/// <summary> Time after the badges are finished and before currencies. </summary>
	public float waitTimeAfterRounds = 1f;

	/// <summary> How many seconds between showing each new currency. </summary>
	[Space]
	public float timeBetweenCurrencies = 0f;

	/// <summary> Time after the currencies are finished and before the crown sequence. </summary>
	public float waitTimeAfterCurrencies = 1f;

	/// <summary> How many seconds the score animation should be visible before moving on. </summary>
	[Space]
	public float waitTimeAfterCrown = 1f;

	/// <summary> How many seconds before the whole reward shows on screen. Used to start some effects in advance. </summary>
	[Space]
	public float delayToShowRewardUI = .5f;

	/// <summary> How many seconds after the screen is shown before the crown kit is visualized. </summary>
	public float delayToEquipReward = .25f;

	/// <summary> How many seconds after the new level is reached to exit the reward sequence. </summary>
	[Space]
	public float delayToCompleteSequence = 1f;

	[Header("Timing - Fill")]
	public bool progressFillIsSpeedBased = true;

	/// <summary>
	/// Fixed fill duration, used when the fill is not speed based.
	/// </summary>
	public float progressFillDuration = 1f;

	/// <summary>
	/// Also applied to live event challenge progress tweens.
	/// </summary>
	public DG.Tweening.Ease progressFillEase = DG.Tweening.Ease.InOutSine;

	[Header("Player level")]
	/// <summary> Complete reward of 100% progress will take this time. </summary>
	public float timeToFillPlayerLevel = 1.5f;

	[Header("Crown Shards")]
	/// <summary> Complete reward of 100% progress will take this time. </summary>
	public float timeToFillCrownShards = 1.5f;

	/// <summary> Ease of the crown shards fill. </summary>
	public DG.Tweening.Ease crownShardsTween = DG.Tweening.Ease.InOutSine;

	[Header("Challenges")]
	/// <summary> Complete reward of 100% progress will take this time. </summary>
	public float timeToFillChallenges = 1f;

	[Header("Live events challenges")]
    /// <summary> Complete reward of 100% progress will take this time. </summary>
    public float timeToFillLiveEventChallenge = 1f;
}
