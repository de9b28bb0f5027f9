/*
 * Caches targeting results for a fixed list of content ids, keyed by content reference. The
 * service registers itself in the service locator. Load clears the cache, sends a
 * resolve-targeted-items command, and on completion marks the service loaded. On success it then
 * merges the results, reloads PlayerTargetSettings and broadcasts OnTargetsUpdatedEvent. A
 * reload-game event only clears the loaded flag. A debug event reruns the settings load and
 * broadcast without a request.
 */
using System;
using System.Collections.Generic;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Events;
using FG.Common.ServiceLocator;
using FallGuys.Common.Targeting.Protocol.Client;
using FGDebug;
using UniRx;

namespace BrisaRa.CatapultServices
{
	public class PlayerTargetsData
	{
		private Dictionary<string, TargetingResultDto> _targets;
		public Dictionary<string, TargetingResultDto> Targets => _targets;

		public PlayerTargetsData()
		{
			_targets = new Dictionary<string, TargetingResultDto>();
		}

		public void RefreshState(TargetingResultsDto targetingData)
		{
			if (targetingData?.TargetingResults == null) return;
			
			foreach (TargetingResultDto targetData in targetingData.TargetingResults)
			{
				// Results without a content reference are skipped. Callers of the single-target
				// overload must pass a non-null ContentReference, because the dictionary rejects
				// null keys.
				if (string.IsNullOrEmpty(targetData.ContentReference)) continue;
				
				RefreshState(targetData);
			}
		}

		public void RefreshState(TargetingResultDto target)
		{
			// Adds the result or overwrites it, so the latest result for a reference wins.
			if (_targets.ContainsKey(target.ContentReference))
			{
				_targets[target.ContentReference] = target;
			}
			else
			{
				_targets.Add(target.ContentReference, target);
			}
		}

		public void ClearTargets()
		{
			_targets.Clear();
		}
	}

	public class PlayerTargetService : BaseConnectionRemoteService, IPlayerTargetService
	{
		public PlayerTargetsData PlayerTargets { get; }
		public bool IsLoaded { get; private set; }

		private readonly List<string> _contentIdList;
		private EventSystem.Handle? _reloadGameHandle;
		private EventSystem.Handle? _debugForceTargetsUpdateHandle;

		public PlayerTargetService(List<string> contentIdList)
		{
			PlayerTargets = new PlayerTargetsData();
			IsLoaded = false;
			_contentIdList = contentIdList;
			
			// Register service statically for easy lookup
			Service<IPlayerTargetService>.Register(this);
			// Both handles are kept so the finalizer can deregister them.
			_reloadGameHandle = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGame);
			_debugForceTargetsUpdateHandle = Broadcaster.Instance.Register<GlobalDebug.DebugForceTargetsUpdatedEvent>(_ =>
			{
				PlayerTargetSettings.Load();
				Broadcaster.Instance.Broadcast(new OnTargetsUpdatedEvent());
			});
		}

		~PlayerTargetService()
		{
			Broadcaster.Instance.Deregister(_reloadGameHandle);
			Broadcaster.Instance.Deregister(_debugForceTargetsUpdateHandle);
		}

		public IObservable<Message> Load()
		{
			PlayerTargets.ClearTargets();

			return GetTargetedItems(_contentIdList)
				.Do(OnLoaded);
		}

		private void OnLoaded(Result<TargetingResultsDto> result)
		{
			// Set even when the request failed; RefreshTargets ignores failures, so the cache
			// stays empty after Load cleared it.
			IsLoaded = true;
			RefreshTargets(result);
		}

		private void OnReloadGame(ReloadGameEvent evt)
		{
			IsLoaded = false;
		}

		private void RefreshTargets(Result<TargetingResultsDto> result)
		{
			if (!result.IsSuccess || result.Body == null)
			{
				return;
			}

			PlayerTargets.RefreshState(result.Body);
			PlayerTargetSettings.Load();
			
			Broadcaster.Instance.Broadcast(new OnTargetsUpdatedEvent());
		}

		/// <summary>
		/// Returns the raw request. Only the Do hook added in Load updates the cache from it.
		/// </summary>
		public IObservable<Result<TargetingResultsDto>> GetTargetedItems(List<string> contentIdList)
		{
			Message<ResolveTargetedItemsCommand>
				request = CommandFactory.CreateResolveTargetedItemsCommand(contentIdList).ToMessage();

			return SendRequest<ResolveTargetedItemsCommand, TargetingResultsDto>(
				CatapultServicesManager.CreateDefaultRequestSender(),
				RequestSenderConfig.Defaults.Config, request);
		}
	}
}
