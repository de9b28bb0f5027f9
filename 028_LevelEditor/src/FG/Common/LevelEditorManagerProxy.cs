/*
 * Drives entry to and exit from the level editor. A build-scene request validates the current
 * level's schema, then a coroutine loads localised strings, sets game mode and theme, loads the
 * background scene and then the editor scene, waits for every loading lock, starts audio and hides
 * the loading screen. A failed load sets a failure launch context and goes through the menu
 * coroutine, which shows an error popup once the main menu is up. The class also tracks
 * start-gantry checkpoint zones, recounting their locators a few frames after each change and
 * broadcasting any new total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using BrisaRa;
using BrisaRa.UI;
using Events;
using MIVAREX.Utility;
using Albenia.Framework;
using Albenia.Integration;

namespace FG.Common
{
	/// <summary>
	/// Raised only when a recount of start-zone locators differs from the last recorded total.
	/// </summary>
	public struct StartPositionsChangedEvent : IEvent
	{
		public readonly int StartPositions;

		public StartPositionsChangedEvent(int startPositions)
		{
			StartPositions = startPositions;
		}
	}

	public class LevelEditorManagerProxy : Singleton<LevelEditorManagerProxy>
	{
		public static readonly string levelsFolder = string.Empty;

		public static LevelEditorLevel.LevelEditorLevelList LevelEditorLevels
		{
			get;
			private set;
		}

		/// <summary>
		/// LevelEditorLevels is assigned only in Awake, so reading this before the singleton has
		/// awakened dereferences null.
		/// </summary>
		public static LevelEditorLevel CurrentLevel => LevelEditorLevels.CurrentLevel;
		public static string CurrentLevelName => CurrentLevel?.Name;

		public bool LoadingScreenActive { get; private set; }

		public LocalisedStrings LocalisedStrings => _localisedStrings;

		/// <summary>
		/// Holds the latest load coroutine, build or menu; starting a new build load stops the
		/// previous one first.
		/// </summary>
		private Coroutine _current = null;
		private LevelEditorAnalyticsProcessor _analyticsProcessor = null;
		public bool BlockInputForLoading = false;
		/// <summary>
		/// LoadBuildSceneAsync waits until this list is empty. Duplicates are allowed, so a lock
		/// added twice needs two removals.
		/// </summary>
		private readonly List<object> _loadingLocks = new List<object>();

		private AsyncOperationHandle<LocalisedStrings> _localisedStringsHandle;
		private LocalisedStrings _localisedStrings;

		private List<LevelEditorCheckpointZone> _startZones = new List<LevelEditorCheckpointZone>();
		/// <summary>
		/// Last total that was broadcast; recounts compare against it.
		/// </summary>
		private int _startPointCount = 0;
		/// <summary>
		/// Non-null while a recount is pending, so at most one recount coroutine runs at a time.
		/// </summary>
		private IEnumerator _checkPositionsRoutine = null;
		/// <summary>
		/// Set at the start of every build load. It suppresses recounts until the first
		/// start-gantry zone has been added.
		/// </summary>
		private bool _isIgnoreFirst = true;

		/// <summary>
		/// Null means the build-scene handler is not registered.
		/// </summary>
		private EventSystem.Handle? _loadBuildSceneHandle = null;

		public void RegisterLoadBuildSceneHandler()
		{
			if (_loadBuildSceneHandle.IsNull())
			{
				_loadBuildSceneHandle = Broadcaster.Instance.Register<LevelEditorLoadBuildScene>(OnLoadBuildSceneEvent);
			}
		}

		/// <summary>
		/// Only the Create start mode resets the current level; every other mode loads whatever
		/// level is currently selected.
		/// </summary>
		private void OnLoadBuildSceneEvent(LevelEditorLoadBuildScene evt)
		{
			if (Singleton<LevelEditorOptionsSingleton>.Instance.StartMode == LevelEditorOptionsSingleton.StartModeType.Create)
			{
				LevelEditorLevels.ResetCurrentLevel();
			}

			LoadBuildScene();
		}

		private void Awake()
		{
			LevelEditorLevels = new LevelEditorLevel.LevelEditorLevelList();

			RegisterLoadBuildSceneHandler();
			InitAnalytics();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (_loadBuildSceneHandle.IsNotNull())
			{
				Broadcaster.Instance.Deregister(_loadBuildSceneHandle);
			}

			DeinitAnalytics();
		}

		/// <summary>
		/// A second call while the screen is active only logs a warning, so the show event is not
		/// broadcast twice.
		/// </summary>
		public void ShowLoadingScreen()
		{
			if (LoadingScreenActive)
			{
				GDbg.DebugLogWarning("ShowLoadingScreen called while the loading screen is already active.");
				return;
			}

			if (LevelEditorNavigationUIController.Instance.IsNotNull())
			{
				LevelEditorNavigationUIController.Instance.ShowScreenPrompts(LE_ScreenMode.None, false);
			}

			var loadingEvent = new ShowLoadingScreenEvent(true, null, true,
				false, true, true, null, true);
			Broadcaster.Instance.Broadcast(loadingEvent);
			LoadingScreenActive = true;
		}

		/// <summary>
		/// Hides unconditionally; no check that the screen was shown.
		/// </summary>
		public void HideLoadingScreen()
		{
			var hideEvent = new HideLoadingScreenEvent(false);
			Broadcaster.Instance.Broadcast(hideEvent);
			LoadingScreenActive = false;
		}

		public void LoadBuildScene()
		{
			ShowLoadingScreen();

			// Whether a current level exists picks the launch context. LoadBuildSceneAsync reads
			// that context later to choose between this level and a fresh one.
			LevelEditorLevel currentLevel = LevelEditorLevels.CurrentLevel;
			// default level if clicked "Create Level"
			if (currentLevel is null)
			{
				Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartCleanLevel;
			}
			// custom level if clicked "Edit"
			else
			{
				Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.LoadLocalLevel;
			}
			Singleton<LevelEditorOptionsSingleton>.Instance.ShowSplashScreenAtMainMenu = false;

			// Deregistered in CleanDependencies, which runs on an external reload or when leaving
			// for the menu.
			Broadcaster.Instance.Register<ReloadGameEvent>(CleanLevelEditorOnExternalGameReload);
			if (currentLevel is not null)
			{
				// The null-conditional sends both a missing loader and a missing schema into this
				// branch. Either way the coroutine never starts.
				if (currentLevel.levelLoader?.LevelSchema == null)
				{
					GDbg.DebugLogErrorWithBacktraceReporting("[LevelEditorManagerProxy] Level Information is empty. " +
					                                         $"SC: {currentLevel.ShareCode} V: {currentLevel.LatestVersionNumber}");
					GDbg.DebugLogErrorWithSentryReporting("[LevelEditorManagerProxy] Level Information is empty. " +
					                                      $"SC: {currentLevel.ShareCode} V: {currentLevel.LatestVersionNumber}");
					CancelLevelLoadAndReturnToMainMenu();
					return;
				}

				if (!LevelLoader.ValidateUGCSchema(currentLevel.levelLoader.LevelSchema, out string errorMessage))
				{
					GDbg.DebugLogErrorWithBacktraceReporting(
						$"[LevelEditorManagerProxy] Level schema is not valid. SC: {currentLevel.ShareCode} V: {currentLevel.LatestVersionNumber}\n{errorMessage}");
					GDbg.DebugLogErrorWithSentryReporting(
						$"[LevelEditorManagerProxy] Level schema is not valid. SC: {currentLevel.ShareCode} V: {currentLevel.LatestVersionNumber}\n{errorMessage}");
					CancelLevelLoadAndReturnToMainMenu();
					return;
				}
			}

			if (_current != null)
			{
				StopCoroutine(_current);
			}

			_current = StartCoroutine(LoadBuildSceneAsync());
		}

		private void CleanLevelEditorOnExternalGameReload(ReloadGameEvent obj)
		{
			CleanDependencies();
		}

		/// <summary>
		/// Undoes the load: stops the running coroutine, releases the strings handle only if it is
		/// valid, drops locks and theme assets. Clearing _localisedStrings makes the next build
		/// load fetch them again.
		/// </summary>
		private void CleanDependencies()
		{
			if (_current != null)
			{
				StopCoroutine(_current);
			}

			if (_localisedStringsHandle.IsValid())
			{
				Addressables.Release(_localisedStringsHandle);
			}
			_localisedStrings = null;

			_loadingLocks.Clear();

			ThemeManager.ReleaseAssets();
			Broadcaster.Instance.Deregister<ReloadGameEvent>(CleanLevelEditorOnExternalGameReload);
		}

		/// <summary>
		/// LoadMenuSceneAsync checks ReturnLoadFailure at its end to show the corrupted-level
		/// popup.
		/// </summary>
		private void CancelLevelLoadAndReturnToMainMenu()
		{
			Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnLoadFailure;
			_loadingLocks.Clear();
			LoadMenuScene();
		}

		/// <summary>
		/// The order matters. Theme and game mode are set before theme assets load, and the
		/// background scene is loaded as Single before the editor scene is added, so the editor
		/// scene is not unloaded by it.
		/// </summary>
		private IEnumerator LoadBuildSceneAsync()
		{
			#region Load localised strings
			// Fetched once and kept until CleanDependencies clears them.
			if (_localisedStrings.IsNull())
			{
				_localisedStringsHandle = Addressables.LoadAssetAsync<LocalisedStrings>("LocalisedStrings");
				yield return _localisedStringsHandle;
				_localisedStrings = _localisedStringsHandle.Result;
			}
			#endregion

			yield return UGCSingletonScriptableObject.CacheInstances();

			// The first start gantry placed during this load does not schedule a recount; later
			// additions and locator updates do.
			_isIgnoreFirst = true;

			try
			{
				LevelEditorLevel level = Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.LoadLocalLevel ? LevelEditorLevels.CurrentLevel : LevelEditorLevels.PopulateCurrentLevelWithFreshLevel();

				ThemeData theme = level.GetTheme();
				GameModeData gameMode = level.GetGameMode();
				GameModeManager.SetGameMode(gameMode);
				ThemeManager.SetLevelTheme(theme);
			}
			catch (Exception)
			{
				CancelLevelLoadAndReturnToMainMenu();
				throw;
			}

			yield return ThemeManager.LoadPreSceneAssets(true);

			//Load background and wait for completion

			var backgroundSceneOp = Addressables.LoadSceneAsync(ThemeManager.CurrentThemeData.BackgroundSceneName, LoadSceneMode.Single);
			yield return backgroundSceneOp;

			// Load editor scene
			var sceneLoadOp = Addressables.LoadSceneAsync("FallGuy_Editor", LoadSceneMode.Additive);

			// defer LEM.Instance setup and module init until the scene is loaded.
			yield return sceneLoadOp;

			yield return ThemeManager.LoadPostSceneAssets();

			// Polls once per frame until every component that added a lock has removed it.
			while (_loadingLocks.Count > 0)
			{
				yield return null;
			}

			LevelEditorManager LEM = LevelEditorManager.Instance;

			Broadcaster.Instance.RaiseEvent(new StopMenuMusic());
			LEM.Audio.LoadBuildMusicAndAmbience();
			LEM.Audio.LoadGameplayMusicAmbienceAndPreparationPhaseMusic();
			LEM.Audio.StartBuildMusic();
			Broadcaster.Instance.RaiseEvent(new BerlinistParamChangedAudioEvent());
			LEM.Audio.StartBuildAmbiences();
			HideLoadingScreen();
		}

		/// <summary>
		/// The processor is created only when an analytics manager exists. The debug options are
		/// added regardless.
		/// </summary>
		private void InitAnalytics()
		{
			if (AnalyticsManager.Instance.IsNotNull())
			{
				_analyticsProcessor = new LevelEditorAnalyticsProcessor();
				AnalyticsManager.Instance.AddProcessor(_analyticsProcessor);
			}

			SROptions_Fraggle.AddOptions();
		}

		private void DeinitAnalytics()
		{
			if (_analyticsProcessor.IsNotNull() && AnalyticsManager.Instance.IsNotNull())
			{
				AnalyticsManager.Instance.RemoveProcessor(_analyticsProcessor);
			}

			SROptions_Fraggle.RemoveOptions();
		}

		/// <summary>
		/// CleanDependencies stops any build load that is still running before the menu coroutine
		/// replaces _current.
		/// </summary>
		public void LoadMenuScene()
		{
			CleanDependencies();
			_current = StartCoroutine(LoadMenuSceneAsync());
		}

		/// <summary>
		/// Does not load the menu scene itself. It broadcasts the exit event, then waits, checking
		/// at each end of frame, until the active scene is named MainMenu and the menu screen is
		/// showing.
		/// </summary>
		private IEnumerator LoadMenuSceneAsync()
		{
			ShowLoadingScreen();
			YieldInstruction wait = Helpers.SafeWaitForEndOfFrame();

			// let others (e.g. analytics) do any
			// cleanup before we unload the scene
			Broadcaster.Instance.Broadcast(new LevelEditorExitEvent());

			// wait until the main menu scene is active
			while (SceneManager.GetActiveScene().name != "MainMenu")
			{
				yield return wait;
			}

			yield return wait;

			// With no registered menu manager, navigation is skipped and the loading screen is
			// hidden straight away.
			MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();

			if (mainMenuManager != null)
			{
				while (!mainMenuManager.IsOnMainMenuScreen)
				{
					yield return wait;
				}

				yield return wait;

				// Navigate to "Play" tab
				mainMenuManager.NavigateToView(MainMenuViews.Lobby);
			}

			HideLoadingScreen();

			if (Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnLoadFailure)
			{
				// Show pop up warning
				PopupUtils.ShowErrorPopup("wle_load_error_title", "wle_load_error_corrupted", new string[] { LevelEditorLevels.CurrentLevel.Name });
			}
		}

		public void AddLoadingLock(object lockObject)
		{
			_loadingLocks.Add(lockObject);
			GDbg.DebugLog($"Added loading screen lock {lockObject}");
		}

		public void RemoveLoadingLock(object lockObject)
		{
			_loadingLocks.Remove(lockObject);
			GDbg.DebugLog($"Removed loading screen lock {lockObject}");
		}

		/// <summary>
		/// Accepts only objects owned by the current start gantry that have a checkpoint zone.
		/// Duplicates are not checked. The ignore flag is cleared after the check, so the first
		/// zone added after a load triggers no recount.
		/// </summary>
		public void TryAddStartPositions(LevelEditorPlaceableObject lepo)
		{
			if (lepo.ObjectDataOwner != ThemeManager.CurrentStartGantry || lepo.CheckpointZone.IsNull()) return;

			_startZones.Add(lepo.CheckpointZone);
			CheckStartPositions();
			_isIgnoreFirst = false;
		}

		private bool IsStartZone(LevelEditorPlaceableObject lepo)
		{
			return lepo.ObjectDataOwner == ThemeManager.CurrentStartGantry && lepo.CheckpointZone.IsNotNull();
		}

		/// <summary>
		/// Locator changes in zones that are not tracked are ignored.
		/// </summary>
		public void OnCheckpointZoneLocatorsUpdated(LevelEditorCheckpointZone zone)
		{
			if (_startZones.Contains(zone))
			{
				CheckStartPositions();
			}
		}

		/// <summary>
		/// The recount is scheduled before the zone is removed, but it runs frames later. Example:
		/// two tracked zones with 4 locators each, and one is removed; the recount sees only the
		/// remaining zone and broadcasts 4.
		/// </summary>
		public void TryRemoveStartPositions(LevelEditorPlaceableObject lepo)
		{
			if (!IsStartZone(lepo)) return;

			CheckStartPositions();
			_startZones.Remove(lepo.CheckpointZone);
		}

		/// <summary>
		/// Calls made while a recount is pending are merged into it, because the recount reads the
		/// zone list only when it runs.
		/// </summary>
		private void CheckStartPositions()
		{
			if (_checkPositionsRoutine.IsNull() && !_isIgnoreFirst)
			{
				_checkPositionsRoutine = CheckStartlineUpdateNotifications();
				StartCoroutine(_checkPositionsRoutine);
			}
		}

		private IEnumerator CheckStartlineUpdateNotifications()
		{
			// Bypass the issue with locator being set non active during spawn
			for (int i = 0; i < 5; i++)
			{
				yield return new WaitForEndOfFrame();
			}

			// Sums the locators of tracked zones that are non-null and non-empty.
			int newCount = 0;
			foreach (var zone in _startZones)
			{
				if (zone.IsNotNull() && !zone.Locators.IsNullOrEmpty())
				{
					newCount += zone.Locators.Count;
				}
			}

			if (newCount != _startPointCount)
			{
				// Called before _startPointCount is updated, so the notification sees the old
				// total.
				CheckStartlineUpdateNotifications(_startPointCount, newCount);
				_startPointCount = newCount;
				var sendEvent = new StartPositionsChangedEvent(newCount);
				Broadcaster.Instance.RaiseEvent(sendEvent);
			}

			_checkPositionsRoutine = null;
		}

		/// <summary>
		/// The threshold is the lower of the two capacities. The &amp;&amp; binds tighter than ||,
		/// so the message shows whenever the count is below the threshold, or when it rises from
		/// below to at or above it. Example with upper 40 and current 32: threshold 32; 32→31 and
		/// 30→33 show the message, 33→34 does not.
		/// </summary>
		private static void CheckStartlineUpdateNotifications(int prevStartPoints, int currentStartPoints)
		{
			LevelEditorOptionsSingleton singleton = Singleton<LevelEditorOptionsSingleton>.Instance;
			// Get the current one
			int threshold = Mathf.Min(singleton.UpperMaxCapacityValue, singleton.CurrentMaxCapacityValue);

			// We want to notify the player only when it's lesser than the current capacity or when it changes from above max capacity to below
			if (currentStartPoints < threshold || currentStartPoints >= threshold && prevStartPoints < threshold)
			{
				if (LevelEditorManager.Instance.IsNotNull())
				{
					LevelEditorManager.Instance.UI.DisplayHudMessage("MaxPlayerStartLineChange", true, true);
				}
			}
		}

		/// <summary>
		/// Uses the cached total, so this returns null until a recount has broadcast a positive
		/// count. It then returns the first non-null locator in the order zones were added.
		/// </summary>
		public Transform FirstStartPosition()
		{
			if (_startPointCount <= 0) return null;

			foreach (var zone in _startZones)
			{
				if(zone.IsNull()) continue;

				foreach (var trans in zone.Locators)
				{
					if (trans.IsNotNull())
					{
						return trans;
					}
				}
			}

			return null;
		}

		public int GetStartPositionsCount()
		{
			return _startPointCount;
		}

		/// <summary>
		/// Clears the flag without broadcasting a hide event.
		/// </summary>
		public void ForceStopLoading()
		{
			StopCoroutine(_current);
			LoadingScreenActive = false;
		}

		/// <summary>
		/// False when there is no current level or it has no config.
		/// </summary>
		public static bool HasCurrentLevelConfig()
		{
			return CurrentLevel?.HasConfig ?? false;
		}
	}
}
