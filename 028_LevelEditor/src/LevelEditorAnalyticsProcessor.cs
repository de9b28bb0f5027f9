/*
 * Turns level editor broadcast events into analytics events. Start registers one handler per event
 * type with the Broadcaster and keeps every handle so End can deregister them all; Update does
 * nothing. Each handler gathers the build session id from the options singleton, the used build
 * budget and any event data, then calls the matching analytics struct's TrackEvent. A publish test
 * start stores its attempt id, and later publish handlers report under that stored id. The level
 * load, new level, exit and reload handlers also update or clear session state in the options
 * singleton.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.Fraggle;
using BrisaRa;
using MIVAREX.Utility;
using Albenia.Framework;

/// <summary>
/// The AnalyticsProcessor is responsible for recording the level editor to player analytics
/// It collects and sends analytics through the CatapultAnalytics class
/// </summary>
public class LevelEditorAnalyticsProcessor : IAnalyticProcessor
{
	/// <summary>
	/// Set only when a publish test starts and never reset here, so later publish events reuse the
	/// most recent attempt id. Guid.Empty means no test has started yet.
	/// </summary>
	private Guid _publishStateSessionId = Guid.Empty;
	/// <summary>
	/// Holds the handles returned by Register so End can undo every registration. Calling Start
	/// again without End adds a second set of handles.
	/// </summary>
	private readonly List<EventSystem.Handle> _eventHandles = new List<EventSystem.Handle>();

	private void Register<T>(Action<T> handler) where T : IEvent
	{
		_eventHandles.Add(Broadcaster.Instance.Register(handler));
	}

	public void Start()
	{
		Register<LevelEditorLevelSavedEvent>(OnSavedLevelEvent);
		Register<LevelEditorTestFailedEvent>(OnPublishTestFailedEvent);
		Register<LevelEditorPublishTestExitedEvent>(OnPublishTestQuitEvent);
		Register<LevelEditorTestCompleteEvent>(OnPublishTestCompleteEvent);
		Register<LevelEditorPublishTestStartedEvent>(OnPublishTestStartedEvent);
		Register<LevelEditorCancelPublishEvent>(OnCancelPublishEvent);
		Register<LevelEditorConfirmPublishEvent>(OnConfirmPublishEvent);
		Register<LevelEditorPublishUploadFailedEvent>(OnConfirmPublishError);
		Register<LevelEditorExitPopupConfirmed>(OnLevelEditorExit);
		Register<ReloadGameEvent>(OnReloadGameEvent);
		Register<LevelEditorLevelLoadedEvent>(OnLevelLoaded);
		Register<LevelEditorNewLevelCreatedEvent>(OnNewLevelEvent);
		Register<LevelEditorEnteredExploreModeEvent>(OnLevelEditorExploreModeEvent);
		Register<LevelEditorEnteredBuildModeFromExploreModeEvent>(OnLevelEditorEnteredBuildModeFromExploreModeEvent);
		Register<LevelEditorDeleteLevelEvent>(OnLevelDeletedEvent);
		Register<LevelEditorDuplicateLevelEvent>(OnLevelDuplicatedEvent);
		Register<LevelEditorPublishAttemptEvent>(OnPublishAttemptEvent);
		Register<LevelEditorPublishUploadSuccessEvent>(OnConfirmPublishSuccess);
		Register<LevelEditorUnpublishLevelEvent>(OnLevelUnpublished);
	}

	public void Update(float dt)
	{
	}

	public void End()
	{
		foreach (var handle in _eventHandles)
		{
			Broadcaster.Instance.Deregister(handle);
		}

		// Clearing the list after deregistering keeps a later End from deregistering old handles
		// again and lets Start be called afresh.
		_eventHandles.Clear();
	}

	private int GetBudget()
	{
		if (Helpers.IsNotNull(LevelEditorManager.Instance) && Helpers.IsNotNull(LevelEditorManager.Instance.CostManager))
		{
			return LevelEditorManager.Instance.CostManager.UsedBuildPoints;
		}

		// -1 marks that no manager or cost manager exists, so it is distinct from a real budget of
		// 0.
		return -1;
	}

	private string GetBuildSessionId()
	{
		// Read from the options singleton on every call, so it follows any newly generated build
		// session id.
		return Singleton<LevelEditorOptionsSingleton>.Instance.BuildSessionId;
	}

	private string GetPublishSessionId()
	{
		return _publishStateSessionId.ToString();
	}

	// level editor events
	private void OnSavedLevelEvent(LevelEditorLevelSavedEvent saveLevelEvent)
	{
		// Autosaves are skipped; only manual saves produce a save analytic.
		if (!saveLevelEvent.autoSave)
		{
			LevelEditorAnalyticSave.TrackEvent
			(
				GetBuildSessionId(),
				GetBudget()
			);
		}
	}

	private void OnPublishTestStartedEvent(LevelEditorPublishTestStartedEvent levelEditorPublishTestStartedEvent)
	{
		// Stored before tracking, so this start event and the later finish, cancel, confirm, error
		// and success events all report the same attempt id.
		_publishStateSessionId = levelEditorPublishTestStartedEvent.PublishAttemptID;
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		// Create the event for the new play test client
		LevelEditorAnalyticStartPublishTest.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			GetBudget()
		);
	}

	/// <summary>
	/// The quit, failed and complete handlers have the same shape and differ only in the result
	/// value they pass.
	/// </summary>
	private void OnPublishTestQuitEvent(LevelEditorPublishTestExitedEvent exitPopupConfirmed)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticFinishPublishTest.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			LevelEditorAnalyticFinishPublishTest.ExpectedResult.Quit,
			GetBudget()
		);
	}

	private void OnPublishTestFailedEvent(LevelEditorTestFailedEvent failedEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticFinishPublishTest.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			LevelEditorAnalyticFinishPublishTest.ExpectedResult.Failed,
			GetBudget()
		);
	}

	private void OnPublishTestCompleteEvent(LevelEditorTestCompleteEvent completeEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticFinishPublishTest.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			LevelEditorAnalyticFinishPublishTest.ExpectedResult.Success,
			GetBudget()
		);
	}

	private void OnCancelPublishEvent(LevelEditorCancelPublishEvent cancelPublishEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticPublishCancel.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			GetBudget()
		);
	}

	private void OnConfirmPublishEvent(LevelEditorConfirmPublishEvent confirmPublishEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticPublishConfirm.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			GetBudget()
		);
	}

	/// <summary>
	/// Forwards the upload failure's error code and description along with the session ids.
	/// </summary>
	private void OnConfirmPublishError(LevelEditorPublishUploadFailedEvent uploadFailedEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticPublishError.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			uploadFailedEvent.ErrorCode,
			uploadFailedEvent.ErrorDescription,
			GetBudget()
		);
	}

	private void OnConfirmPublishSuccess(LevelEditorPublishUploadSuccessEvent publishSuccessEvent)
	{
		GDbg.Ensure(_publishStateSessionId != Guid.Empty,
			"Attempting to send publish analytic without a publish session id");

		LevelEditorAnalyticPublishSuccess.TrackEvent(
			GetBuildSessionId(),
			GetPublishSessionId(),
			GetBudget()
		);
	}

	private void OnLevelEditorExit(LevelEditorExitPopupConfirmed exitPopupConfirmed)
	{
		// Only an exit to the main menu sends anything. The exit is tracked before
		// ClearSessionState runs, so the event is built from the session state as it was.
		if (exitPopupConfirmed.ExitToMainMenu)
		{
			TrackExitLevelEditor();
			Singleton<LevelEditorOptionsSingleton>.Instance.ClearSessionState();
		}
	}

	private void TrackExitLevelEditor()
	{
		// Stays 0 when there is no level editor manager.
		int numObjectsPlacedInSession = 0;
		if (Helpers.IsNotNull(LevelEditorManager.Instance))
		{
			numObjectsPlacedInSession = LevelEditorManager.Instance.NumObjectsPlacedInSession;
		}

		LevelEditorAnalyticExitBuildMode.TrackEvent(
			GetBuildSessionId(),
			GetBudget(),
			numObjectsPlacedInSession
		);
	}

	private void TrackDisconnection()
	{
		LevelEditorAnalyticDisconnected.TrackEvent();
	}

	private void OnReloadGameEvent(ReloadGameEvent reloadGameEvent)
	{
		// This even gets sent when we are disconnected/re-authenticated.
		TrackDisconnection();
		// Cleared right after the disconnection is tracked, in the same order as the main-menu
		// exit.
		Singleton<LevelEditorOptionsSingleton>.Instance.ClearSessionState();
	}

	private void OnLevelLoaded(LevelEditorLevelLoadedEvent levelLoadedEvent)
	{
		LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;

		options.GenerateBuildSessionID();

		// A fresh build session id is generated on every load. FirstBuildSessionId is set only
		// while it is still null, so it keeps the earliest session's id across later loads.
		if (options.FirstBuildSessionId == null)
		{
			options.FirstBuildSessionId = options.BuildSessionId;
			GDbg.DebugLog("Assigned first build session id: " + options.FirstBuildSessionId);
		}

		LevelEditorAnalyticEditLevel.TrackEvent(
			GetBuildSessionId(),
			GetBudget()
		);
	}

	private void OnNewLevelEvent(LevelEditorNewLevelCreatedEvent newLevelCreatedEvent)
	{
		LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;

		options.LevelCreationTimestamp = LevelEditorAnalyticsUtils.GetTimeUnix();
		GDbg.DebugLog("Level created. Timestamp: " + options.LevelCreationTimestamp);

		options.GenerateBuildSessionID();
		// A new level always overwrites FirstBuildSessionId with the newly generated id, unlike
		// OnLevelLoaded, which keeps an existing one. The creation time comes from server time
		// when it is available.
		options.FirstBuildSessionId = options.BuildSessionId;

		LevelEditorAnalyticCreateNew.TrackEvent(GetBuildSessionId());
	}

	private void OnLevelEditorExploreModeEvent(LevelEditorEnteredExploreModeEvent enteredExploreModeEvent)
	{
		// Entering explore mode and returning to build mode report the same session id and budget
		// fields.
		LevelEditorAnalyticPlay.TrackEvent(
			GetBuildSessionId(),
			GetBudget()
		);
	}

	private void OnLevelEditorEnteredBuildModeFromExploreModeEvent(
		LevelEditorEnteredBuildModeFromExploreModeEvent buildModeFromExploreModeEvent)
	{
		LevelEditorAnalyticBuild.TrackEvent(
			GetBuildSessionId(),
			GetBudget()
		);
	}

	private void OnLevelUnpublished(LevelEditorUnpublishLevelEvent unpublishLevelEventEvent)
	{
		// Null-conditional access gives a null share code and version -1 when the tile data or its
		// level is missing. The delete and duplicate handlers do the same.
		string shareCode = unpublishLevelEventEvent.TileData?.level?.ShareCode;
		int version = unpublishLevelEventEvent.TileData?.level?.LatestVersionNumber ?? -1;

		LevelEditorAnalyticUnpublishLevel.TrackEvent(shareCode,
			version);
	}

	private void OnLevelDeletedEvent(LevelEditorDeleteLevelEvent deleteLevelEvent)
	{
		string shareCode = deleteLevelEvent.TileData?.level?.ShareCode;
		int version = deleteLevelEvent.TileData?.level?.LatestVersionNumber ?? -1;

		LevelEditorAnalyticDeleteLevel.TrackEvent(shareCode,
			version);
	}

	private void OnLevelDuplicatedEvent(LevelEditorDuplicateLevelEvent duplicateLevelEvent)
	{
		string shareCode = duplicateLevelEvent.TileData?.level?.ShareCode;
		int version = duplicateLevelEvent.TileData?.level?.LatestVersionNumber ?? -1;

		LevelEditorAnalyticDuplicateLevel.TrackEvent(shareCode,
			version);
	}

	private void OnPublishAttemptEvent(LevelEditorPublishAttemptEvent publishAttemptEvent)
	{
		// Create a list of the completion criteria
		List<LevelEditorAnalyticPublishAttempt.Criteria> completionCriteria =
			new List<LevelEditorAnalyticPublishAttempt.Criteria>();

		// Only the start line and finish line are reported. Each becomes a Criteria whose
		// Condition is the enum name and whose Value is the manager's completion status for it.
		LevelEditorOptionsSingleton.Criteria[] criteriaArray = new[]
		{
			LevelEditorOptionsSingleton.Criteria.StartLine,
			LevelEditorOptionsSingleton.Criteria.FinishLine,
		};

		for (int i = 0; i < criteriaArray.Length; ++i)
		{
			var criteria = new LevelEditorAnalyticPublishAttempt.Criteria();
			criteria.Condition = criteriaArray[i].ToString();
			criteria.Value = LevelEditorManager.Instance.GetObjectiveCompletionCriteriaStatus(criteriaArray[i]);
			completionCriteria.Add(criteria);
		}

		// Uses the attempt id carried by the event itself, not the stored publish session id.
		LevelEditorAnalyticPublishAttempt.TrackEvent(
			GetBuildSessionId(),
			publishAttemptEvent.PublishAttemptId,
			publishAttemptEvent.ReadyToPublish,
			completionCriteria,
			GetBudget()
		);
	}
}
