using System;

using Events;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FGDebug;
using MIVAREX.Utility;

using UnityEngine;

using Debug = UnityEngine.Debug;

/// <summary>
/// Keeps the full mode list and a filtered copy of the enabled ones; only the filtered copy is
/// exposed and searched.
/// </summary>
public static class GameModeManager
{
	//Data to be used cloned to be filtered for current selection and with availability for the player (e.g. CMS might disable some).
	//All theme data configurations 
	private static GameModeData[] _allGameModeDatas;
	//Available GameModeData (based on CMS)
	private static GameModeData[] _availableGameModeDatas;

	private static GameModeData _currentGameMode;
	public static GameModeData[] GameModeConfigs => _availableGameModeDatas;

	public static GameModeData CurrentGameModeData
	{
		get
		{
			GDbg.assert(_currentGameMode != null, "CurrentTheme is null, this should never happen at this point", null);
			return _currentGameMode;
		}
		set
		{
			_currentGameMode = value;
		}
	}

	/// <summary>
	/// Subscribes on first access of the type, so availability is recomputed whenever CMS data is
	/// parsed again.
	/// </summary>
	static GameModeManager()
	{
		Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsedEvent);
	}

	private static void OnCMSDataParsedEvent(CMSDataParsedEvent evt)
	{
		SetModeDataAvailability();
	}

	/// <summary>
	/// Works on a clone so filtering never shrinks the full list, letting a later CMS event
	/// re-enable modes.
	/// </summary>
	private static void SetModeDataAvailability()
	{
		//Fill available data methods based on CMS
		if (_allGameModeDatas != null)
		{
			//Make a copy of allThemeData into availableThemeData then remove waht's not available
			_availableGameModeDatas = (GameModeData[])_allGameModeDatas.Clone();
			FilterModeDataAvailable(ref _availableGameModeDatas);
			if (Application.isPlaying)
			{
				//Assign theme data to level editor menu
				Singleton<FraggleCommonManager>.Instance.GameModes =
					ThemeManager.ProcessMenuData(_availableGameModeDatas);
			}
		}
		else
		{
			GDbg.DebugLogWarning($"{nameof(GameModeManager)}: Can't process mode data because it is null");
		}
	}

	/// <summary>
	/// Walks backwards and shifts later entries down over each removed mode, then trims the nulled
	/// tail. With 4 modes and index 1 disabled: [a,c,d,null] resized to 3.
	/// </summary>
	private static void FilterModeDataAvailable(ref GameModeData[] modes)
	{
		var removed = 0;
		for (var i = modes.Length - 1; i >= 0; i--)
		{
			var mode = modes[i];
			if (mode.IsGameModeEnabled)
			{
				GDbg.DebugLog($"{nameof(GameModeManager)}: {mode.ID} is enabled");
				continue;
			}

			// A debug override keeps disabled modes in the list instead of removing them.
			if (GlobalDebug.DebugForceEnableAllCreativeGameModes)
			{
				GDbg.DebugLogWarning($"{nameof(GameModeManager)}: {mode.ID} is not enabled, BUT we'll allow it when debugging");
				continue;
			}

			GDbg.DebugLogWarning($"{nameof(GameModeManager)}: {mode.ID} is not enabled");
			for (var j = i; j < modes.Length - 1; j++)
			{
				modes[j] = modes[j + 1];
			}
			modes[modes.Length - 1] = null;

			removed++;
		}

		Array.Resize(ref modes, modes.Length - removed);
	}

	public static void InitializeGameModeData(GameModeData[] orderedModes)
	{
		//this will be the full list
		_allGameModeDatas = orderedModes;
		//Set the list of data that is available (for game mode, you may now have them locked at different stage)
		SetModeDataAvailability();
	}

	/// <summary>
	/// Dereferences gameMode, so passing null, which the string overload does for an unknown ID,
	/// throws.
	/// </summary>
	public static void SetGameMode(GameModeData gameMode)
	{
		_currentGameMode = gameMode;
		Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = gameMode.ID;
	}

	public static void SetGameMode(string gameModeID)
	{
		SetGameMode(GetAvailableGameMode(gameModeID));
	}

	/// <summary>
	/// Returns null for an unknown ID; throws if called before any mode data was initialized.
	/// </summary>
	public static GameModeData GetAvailableGameMode(string gameModeId)
	{
		foreach (var t in _availableGameModeDatas)
		{
			if (t.ID == gameModeId) return t;
		}

		GDbg.assert(_currentGameMode != null, $"Can not find game mode for ID: {gameModeId}", null);
		return null;
	}

	public static bool IsGameModeAvailable(string gameModeId)
	{
		return GetAvailableGameMode(gameModeId) != null;
	}

	public static bool IsGameModeType(string gameModeId, Type type)
	{
		return IsGameModeType(GetAvailableGameMode(gameModeId), type);
	}

	public static bool IsGameModeType(GameModeData gameModeData, Type type)
	{
		// Exact type match only; a subclass of type returns false.
		return gameModeData != null && gameModeData.GetType() == type;
	}
}
