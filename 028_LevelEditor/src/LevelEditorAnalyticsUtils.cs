/*
 * Static helpers that build the shared parts of level editor analytics. GetLevelDetails reads the
 * options singleton, the manager proxy, the level editor manager and the current level into one
 * AnalyticsLevelDetails, using GetLevelStatusForLevel for the status string. GetTimeUnix supplies
 * timestamps from server time when it is available, and GetToolUsageAnalytic packages the
 * object-overlapping counters. Missing managers or levels yield defaults such as -1, null, NaN or
 * false.
 */
using System;
using FG.Common;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public static class LevelEditorAnalyticsUtils
{
	public static AnalyticLevelStatus GetLevelStatusForLevel(LevelEditorLevel level)
	{
		if (level == null)
		{
			return AnalyticLevelStatus.Unknown;
		}

		// A null level gives Unknown. A level without a share code counts as never saved, so it is
		// New whatever its other flags say.
		var isSaved = level.ShareCode != null;
		if (!isSaved)
		{
			return AnalyticLevelStatus.New;
		}

		// Unsaved edits are checked only for the level that is currently open, and only when the
		// manager exists. When present, they take priority over every server-side status.
		bool unsavedChanges = false;

		// Check for unsaved changes in the currently loaded level
		if (ReferenceEquals(level, LevelEditorManagerProxy.LevelEditorLevels?.CurrentLevel))
		{
			if (Helpers.IsNotNull(LevelEditorManager.Instance))
			{
				unsavedChanges = LevelEditorManager.Instance.LevelDirty();
			}

			if (unsavedChanges)
			{
				return AnalyticLevelStatus.UnsavedChanges;
			}
		}

		// Server flags are checked in a fixed order, so a level that failed moderation reports
		// RequiresChanges even if it is also published. A level matching none of them is Saved.
		if (level.Dto.HasModerationFailed)
		{
			return AnalyticLevelStatus.RequiresChanges;
		}
		else if (level.Dto.HasUnpublishedChanges)
		{
			return AnalyticLevelStatus.UnpublishedChanges;
		}
		else if (level.Dto.IsPublished)
		{
			return AnalyticLevelStatus.Published;
		}
		else if (level.Dto.LatestVersion.Status == LevelVersionMetadataDto.EStatus.Banned)
		{
			return AnalyticLevelStatus.Banned;
		}

		return AnalyticLevelStatus.Saved;
	}

	public static ulong GetTimeUnix()
	{
		// The server-or-local time is converted to a Unix timestamp and cast to ulong.
		return (ulong) AnalyticsUtils.ConvertToUnixTimestamp(GetTime());
	}

	public static DateTime GetTime()
	{
		// Prefers server time and falls back to the local UTC clock when the services or their
		// time service are missing.
		if (Helpers.IsNotNull(CatapultServices.Instance) && Helpers.IsNotNull(CatapultServices.Instance.TimeService))
		{
			return CatapultServices.Instance.TimeService.GetCurrentServerTime();
		}
		else
		{
			return DateTime.UtcNow;
		}
	}

	public static AnalyticsLevelDetails GetLevelDetails()
	{
		LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;

		int minPlayers = options.CurrentMinCapacityValue;
		int maxPlayers = options.CurrentMaxCapacityValue;

		// Stays -1 when the proxy is missing, which makes hasEnoughSpawnpoints false for any
		// non-negative maximum. For example, 8 start positions with a maximum of 8 gives true,
		// while 7 gives false.
		int spawnpointCount = -1;
		if (Helpers.IsNotNull(Singleton<LevelEditorManagerProxy>.Instance))
		{
			spawnpointCount = Singleton<LevelEditorManagerProxy>.Instance.GetStartPositionsCount();
		}

		bool hasEnoughSpawnpoints = spawnpointCount >= maxPlayers;
		string levelType = options.GameModeID.ToString();

		string levelTheme = Helpers.IsNotNull(options) ? options.ThemeID.ToString() : String.Empty;

		bool hasStartline = false;
		bool hasFinishline = false;
		// Start and finish lines count as present when the cost manager holds at least one of the
		// current theme's start or finish gantry.
		if (Helpers.IsNotNull(LevelEditorManager.Instance))
		{
			hasStartline = LevelEditorManager.Instance.CostManager.GetCount(ThemeManager.CurrentStartGantry) > 0;
			hasFinishline = LevelEditorManager.Instance.CostManager.GetCount(ThemeManager.CurrentFinishGantry) > 0;
		}

		string shareCode = null;
		int version = -1;
		string status = null;
		bool validationCompleted = false;
		// LevelEditorLevels may be null when no level collection is loaded.
		LevelEditorLevel level = LevelEditorManagerProxy.LevelEditorLevels?.CurrentLevel;
		// Without a current level, the share code stays null, the version stays -1, validation
		// stays false and the status is New.
		if (Helpers.IsNotNull(level))
		{
			shareCode = level.ShareCode;
			version = level.LatestVersionNumber ?? -1;
			status = GetLevelStatusForLevel(level).ToString();
			validationCompleted = level.IsLevelCompleted();
		}
		else
		{
			status = AnalyticLevelStatus.New.ToString();
		}

		// If options were null, the float settings would become NaN, the timestamps 0, the flags
		// false and the ids null.
		float timeLimitMinutes = Helpers.IsNotNull(options) ? options.GetTimeLimitMinutes() : Single.NaN;
		float percentQualifiers = Helpers.IsNotNull(options) ? options.GetQualificationPercentage() : Single.NaN;

		string firstBuildSessionId = Helpers.IsNotNull(options) ? options.FirstBuildSessionId : null;
		ulong createdAt = (ulong)(Helpers.IsNotNull(options) ? options.LevelCreationTimestamp : 0);
		ulong savedAt = (ulong)(Helpers.IsNotNull(options) ? options.LevelSavedAtTimestamp : 0);
		ulong lastModifiedAt = (ulong)(Helpers.IsNotNull(options) ? options.LevelLastModifiedAtTimestamp : 0);
		ulong publishedAt = (ulong)(Helpers.IsNotNull(options) ? options.LevelPublishedAtTimestamp : 0);

		bool levelNameIsCustom = Helpers.IsNotNull(options) && options.LevelNameIsCustom;
		bool levelDescriptionIsCustom = Helpers.IsNotNull(options) && options.LevelDescriptionIsCustom;

		string skyboxId = Helpers.IsNotNull(options) ? options.GetSkyboxId() : null;

		// Music is null unless both the manager and its IO object exist.
		string musicId = LevelEditorManager.Instance != null && LevelEditorManager.Instance.IO != null
			? LevelEditorManager.Instance.IO.SelectedMusic
			: null;

		return new AnalyticsLevelDetails
		{
			FirstBuildSessionId = firstBuildSessionId,
			ShareCode = shareCode,
			Version = version,
			Status = status,
			LevelType = levelType,
			LevelTheme = levelTheme,
			CreatedAt = createdAt,
			SavedAt = savedAt,
			LastModifiedAt = lastModifiedAt,
			PublishedAt = publishedAt,
			PlayersMin = minPlayers,
			PlayersMax = maxPlayers,
			HasStartLine = hasStartline,
			HasFinishLine = hasFinishline,
			SpawnPointsCount = spawnpointCount,
			HasEnoughSpawnPoints = hasEnoughSpawnpoints,
			PercentQualifiers = percentQualifiers,
			TimeLimitMinutes = timeLimitMinutes,
			LevelNameIsCustom = levelNameIsCustom,
			LevelDescriptionIsCustom = levelDescriptionIsCustom,
			HasValidationCompleted = validationCompleted,
			SkyboxId = skyboxId,
			IngameMusicEvent = musicId
		};
	}

	public static ToolUsageInSession GetToolUsageAnalytic()
	{
		LevelEditorManager manager = LevelEditorManager.Instance;

		bool objectOverlappingEnabled = false;
		bool objectOverlappingEnabledOnEntry = false;
		int objectOverlappingEnabledCount = 0;
		int objectOverlappingDisabledCount = 0;
		int objectOverlappingEnabledSeconds = 0;

		// With no manager, every overlap value reports false or 0. EnabledOnExit takes the enabled
		// state at the moment of this call.
		if (Helpers.IsNotNull(manager))
		{
			objectOverlappingEnabled = manager.ObjectOverlappingEnabled;
			objectOverlappingEnabledOnEntry = manager.ObjectOverlappingEnabledOnEntry;
			objectOverlappingEnabledCount = manager.ObjectOverlappingEnabledCount;
			objectOverlappingDisabledCount = manager.ObjectOverlappingDisabledCount;
			objectOverlappingEnabledSeconds = manager.ObjectOverlappingEnabledSeconds;
		}

		ToolUsageParams objectOverlappingParams = new ToolUsageParams
		{
			EnabledOnEntry = objectOverlappingEnabledOnEntry,
			EnabledOnExit = objectOverlappingEnabled,
			EnabledCount = objectOverlappingEnabledCount,
			DisabledCount = objectOverlappingDisabledCount,
			EnabledSeconds = objectOverlappingEnabledSeconds,
		};

		return new ToolUsageInSession
		{
			ToolUsageParamsObjectOverlapping = objectOverlappingParams
		};
	}
}
