/*
 * Asset holding one boom blaster group's ring count and rhythm timings. CheckGroupable returns
 * true only when all five fields equal the other config's values, so two configs with identical
 * settings count as groupable.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="BoomBlasterConfig", menuName ="Scriptable Objects/Levels/Boom Blaster Config")]
public class BoomBlasterConfigSO : ScriptableObject
{
	[Header("Shape")]
	public int NumRings = 3;

	[Header("Rhythm")]
	public float StepDuration = 0.33333334f;
	public float ForceApplyDuration = 0.33333334f;
	[Tooltip("Delays the rhythm of these boom blasters by a multiple of steps. =1 for example will delay these by a single step compared to an equivalent group with =0")]
	public float PhaseDelayNumSteps = 0;
	public float StartDelay = 0;

	public bool CheckGroupable(BoomBlasterConfigSO other)
	{
		return StepDuration == other.StepDuration
			&& NumRings == other.NumRings
			&& ForceApplyDuration == other.ForceApplyDuration
			&& PhaseDelayNumSteps == other.PhaseDelayNumSteps
			&& StartDelay == other.StartDelay;
	}
}
