/*
 * Loads the theme and game mode configuration assets by Addressables label during startup, sorts
 * each set by menu priority and hands the sorted array to the matching manager's setup callback.
 * DoInitialization registers the build-scene load handler first, then runs the two loads one after
 * the other, because each LoadConfigs coroutine is yielded to completion before the next begins.
 */
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using System;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;

using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class CreativeDataInitializer : MonoBehaviour, IInitializer
{
	private const string ThemeDataTag = "ThemeData";
	private const string ModeDataTag = "ModeData";

	private const string PS4SaveDataSettingsAddress = "PS4SaveDataSettings";
	private const string PS5SaveDataSettingsAddress = "PS5SaveDataSettings";

	public IEnumerator DoInitialization()
	{
		Singleton<LevelEditorManagerProxy>.Instance.RegisterLoadBuildSceneHandler();

		yield return LoadConfigs<ThemeData>(ThemeDataTag, ThemeManager.InitializeThemeData);

		yield return LoadConfigs<GameModeData>(ModeDataTag, GameModeManager.InitializeGameModeData);
	}

	/// <summary>
	/// Both asset types share this path. T must be a Unity object so its name can be logged, and
	/// orderable so it has MenuPriority. On a failed load it logs and ends without calling setData,
	/// which leaves that manager without data.
	/// </summary>
	private static IEnumerator LoadConfigs<T>(string labelToLoad, Action<T[]> setData) where T : Object, IOrderableMenuItem
	{
		Debug.Log("[CreativeDataInitializer] Begin loading Themes Data");

		//Load all theme and order them by their priority.
		var loadingTask = Addressables.LoadAssetsAsync<T>(labelToLoad, null);
		yield return loadingTask;
		if (loadingTask.Status != AsyncOperationStatus.Succeeded)
		{
			GDbg.DebugLogError("Failed to load ThemeData");
			yield break;
		}

		var configs = loadingTask.Result;
		// Sorts ascending, so priorities 3, 1, 2 reach the menus in the order 1, 2, 3.
		var orderedConfigs = configs.OrderBy(x => x.MenuPriority).ToArray();

		Debug.Log($"[{nameof(CreativeDataInitializer)}] Finished loading {orderedConfigs.Length} configs.\n{string.Join("\n", orderedConfigs.Select(t => t.name))}");

		setData(orderedConfigs);
	}
}
