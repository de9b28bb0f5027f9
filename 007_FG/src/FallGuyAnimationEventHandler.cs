/*
 * Forwards dive start and end animation events to their callbacks when subscribed.
 */
using UnityEngine;

public class FallGuyAnimationEventHandler : MonoBehaviour
{
	public System.Action OnDiveStart;

	public System.Action OnDiveEnd;

	public void TriggerDiveStart()
	{
		OnDiveStart?.Invoke();
	}

	public void TriggerDiveEnd()
	{
		OnDiveEnd?.Invoke();
	}
}
