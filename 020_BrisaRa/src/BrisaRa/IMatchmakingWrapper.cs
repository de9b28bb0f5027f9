/*
 * Contract for a disposable matchmaking run. Callers Start it with a crossplay flag, an entry
 * code, an environment profile and an optional cancellation token. They then pump Update and
 * observe the finished, succeeded or failed events.
 */
using System;
using System.Threading;
using UnityEngine;

namespace BrisaRa
{
	public interface IMatchmakingWrapper : IDisposable
	{
		event Action OnMatchmakingFinished;

		event Action<SuccessfulMatchmakingResult> OnSucceeded;

		event Action<FailedMatchmakingResult> OnFailed;

		void Start(bool crossplayEnabled, string matchmackingEntryCode, string matchmakingEnvironmentProfile, CancellationToken token = default(CancellationToken));

		void Update();

		void Cancel();
	}
}
