/*
 * Relays debug ability-point events to the ability points service. Each event requests a history
 * count of the event value plus one, logs the first reply as a success or an error, and ties the
 * pending request to the component's enabled lifetime.
 */
using Catapult.Protocol;
using Events;
using BrisaRa.CatapultServices;
using UniRx;
using UnityEngine;

namespace BrisaRa
{
	public class AbilityPointsRelay : MonoBehaviour
	{
		private EventSystem.Handle _eventReceivedHandle;

		private CompositeDisposable _requestDisposables;

		private void OnEnable()
		{
			_eventReceivedHandle = Broadcaster.Instance.Register<SROptions.AbilityPointsDebugEvent>(OnAbilityPointsDebugEventReceived);
			// A disposed CompositeDisposable disposes anything later added to it at once, so each
			// enable needs a fresh one.
			_requestDisposables = new CompositeDisposable();
		}

		private void OnDisable()
		{
			Broadcaster.Instance.Deregister(_eventReceivedHandle);
			_requestDisposables.Dispose();
		}

		private void OnAbilityPointsDebugEventReceived(SROptions.AbilityPointsDebugEvent abilityPointsEvent)
		{
			// Example: an event value of 4 requests a count of 5. Take(1) ends the subscription
			// after the first result, and disabling disposes any request still pending.
			ObservablesUtils.SubscribeAndLogAnyErrors(Observable.Take(CatapultServices.CatapultServices.Instance.AbilityPointsService.SetAbilityPointsHistoryCount(abilityPointsEvent.Value + 1), 1), delegate (Result result)
			{
				if (result.IsSuccess)
				{
					Debug.Log("Ability Points set");
				}
				else
				{
					Debug.LogError("An error happened when setting the ability points " + result.Error?.ErrorString);
				}
			}, "[AbilityPointsRelay] An error happened when setting the ability points").AddTo(_requestDisposables);
		}
	}
}
