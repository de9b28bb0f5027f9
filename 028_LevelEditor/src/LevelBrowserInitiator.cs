/*
 * Builds the level browser's data each time this object is enabled, then opens the browser screen
 * and deactivates itself. RefreshLevelList shows a loading spinner and sends a level list request.
 * RequestListHandler either shows a connection error popup or runs GetLocalLevelData. When a debug
 * option is on, GetLocalLevelData reads local .meta files and creates the missing ones. It then
 * calls CombineLocalAndWebRequestData, which puts local levels after the server levels, falls back
 * to dummy tiles when there is nothing, hides the spinner and opens the screen. _localLevelList
 * and _levelBrowserData carry state from one step to the next.
 */
using System;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using FG.Common.UGCNetworking;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Framework.AsyncFileIO;
using MIVAREX.Utility;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Albenia.Framework;
using Albenia.Integration;
using Object = System.Object;

public class LevelBrowserInitiator : MonoBehaviour
{
	/// <summary>
	/// Local levels read from save data. GetLocalLevelData clears this list at its start, and both
	/// it and CreateMetaFilesForUnmatchedLevels add to it.
	/// </summary>
	private readonly List<LevelAggregateDto> _localLevelList = new List<LevelAggregateDto>();

	private void OnDestroy()
	{
		// Pairs with the PreloadScreen call in OnEnable.
		LevelEditor_LevelBrowserScreenViewModel.UnloadScreen();
	}

	private void OnEnable()
	{
		LevelEditor_LevelBrowserScreenViewModel.PreloadScreen();
		// Every enable starts a new refresh, so enabling the object again reloads the whole list.
		StartCoroutine(RefreshLevelList());
	}

	private LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData? _levelBrowserData = null;
	private LoadingSpinnerScreenViewModel _loadingSpinner = null;
	private IEnumerator RefreshLevelList()
	{
		//wait a frame for everything to be set up
		yield return null;

		// Cleared so that the HasValue fallback in CombineLocalAndWebRequestData only sees data
		// built by this refresh.
		_levelBrowserData = null;
		
		//remove current level
		if (Singleton<LevelEditorManagerProxy>.HasInstance)
		{
			LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList();
			
		}

		//generate dummy data?
		if (SROptions_Fraggle.GetDebugPropertyValue(
				"LevelBrowserUseDummyData", false))
		{
			_levelBrowserData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(LevelEditor_LevelBrowserScreenViewModel_DummyData.GenerateDummyTilesForNewLevelBrowserScreen());
			
			LevelEditor_LevelBrowserScreenViewModel.OpenScreen(_levelBrowserData.Value);
			// The dummy path ends here, so no spinner is shown and no request is sent.
			gameObject.SetActive(false);
			
			yield break;
		}

		//start loading timer
		_loadingSpinner = Singleton<UIManager>.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData()
		{
		   ScreenStack = ScreenStackType.Overlay,
		   UseScrim = true,
		});
                
		// The response is handled by RequestListHandler.
		Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(this, UGCNetworkRequests.CreateLevelListRequest, RequestListHandler, true, true);
	}

	private void RequestListHandler(ResponseHandlerObject response)
	{
		if (response.Failed)
		{
			// The popup's close callback closes the browser, deactivates this object and
			// broadcasts a ReloadGameEvent; no level data is built on this path.
			Singleton<PopupManager>.Instance.Show(
				PopupInteractionType.None,
				new ModalMessageData()
				{
					Title = "catapult_connection_error_title",
					Message = "catapult_connection_error_description",
					ModalType = UIModalMessage.ModalType.MT_OK,
					Priority = PopupMessagePriority.ReturnToSplash,
					OnCloseButtonPressed = _ =>
					{
						LevelEditor_LevelBrowserScreenViewModel.CloseScreen(false);
						gameObject.SetActive(false);
						Events.Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
					}
				});
			
			return;
		}
		
		//Process message
		Singleton<LevelEditorManagerProxy>.Instance.StartCoroutine(GetLocalLevelData(()=> CombineLocalAndWebRequestData(response)));
	}

	private void CombineLocalAndWebRequestData(ResponseHandlerObject response)
	{
		// rawData is filled from the server response. Its Aggregates can be null, and Count is
		// used as the number of server entries.
		LevelEditorLevel.LevelEditorLevelUtility.ProcessGetLevelsResponse(response , out var rawData );

		if (!_localLevelList.IsNullOrEmpty())
		{
			var localLevels = _localLevelList.ToArray();
			
			if (rawData.Aggregates != null)
			{
				// Server entries come first and local entries follow. For example, 3 server levels
				// and 2 local levels give 5 slots: server levels at 0 to 2 and local levels at 3
				// to 4.
				var newList = new LevelAggregateDto[rawData.Count + _localLevelList.Count];
				rawData.Aggregates.CopyTo( newList , 0);
				localLevels.CopyTo( newList , rawData.Count);

				rawData.Aggregates = newList;
			}
			else
			{
				rawData.Aggregates = localLevels;
			}
		}
		
		//from server
		if (rawData.Aggregates != null)
		{
			_levelBrowserData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(rawData);
		}

		//dummy data -  -- used when server is down
		if (!_levelBrowserData.HasValue)
		{
			// This is reached only when the response held no aggregates and no local levels were
			// found.
			GDbg.DebugLogWarning($"Using Dummy data in lieu of fetched levels.");
			_levelBrowserData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(LevelEditor_LevelBrowserScreenViewModel_DummyData.GenerateDummyTilesForNewLevelBrowserScreen());
		}

		//end loading timer
		if (Helpers.IsNotNull(_loadingSpinner))
		{
			Singleton<UIManager>.Instance.HideScreenImmediate<LoadingSpinnerScreenViewModel>(_loadingSpinner);
			_loadingSpinner = null;
		}

		LevelEditor_LevelBrowserScreenViewModel.OpenScreen(_levelBrowserData.Value);
		gameObject.SetActive(false);
	}

	private IEnumerator GetLocalLevelData(Action postFunc)
	{
		// Cleared first so that a repeated refresh does not list the same local level twice.
		_localLevelList.Clear();
		
		if (SROptions_Fraggle.GetDebugPropertyValue(
			    "LevelBrowserShowLocalLevels", false))
		{
			// Both enumerations start at once. The .json enumeration is awaited later inside
			// CreateMetaFilesForUnmatchedLevels.
			var metaFileEnumAsync = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, "*.meta", false);
			var jsonFileEnumAsync = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, "*.json", false);
			
			while (!metaFileEnumAsync.Finished)
			{
				yield return Helpers.SafeWaitForEndOfFrame();
			}

			// Maps each accepted SceneUrl to the .meta entry that claimed it. It is used to reject
			// a second .meta that points at the same scene, and later to find .json files that
			// have no metadata.
			var referencedJsonFileNames = new Dictionary<string, string>();
			
			if (metaFileEnumAsync.Success && metaFileEnumAsync.Entries != null)
			{
				foreach (var item in metaFileEnumAsync.Entries)
				{
					var reader = FileReadAsync.Create( MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, item);
					while (!reader.Finished)
					{
						yield return Helpers.SafeWaitForEndOfFrame();
					}

					if (reader.Success)
					{
						var metaJson = Encoding.UTF8.GetString(reader.Data);

						LocalLevelMetaDataJSONObject localDeserialized = null;

						//parse json
						if (LocalLevelMetaDataJSONObject.DeserializeObject(metaJson, out localDeserialized, false))
						{
							//bail out on old versions
							if (localDeserialized.IsLatestVersion())
							{
								LevelAggregateDto localLevel = null;
						
								if (LevelAggregateDto.DeserializeObject(localDeserialized.MetaDataJSONString, out localLevel, true))
								{
									var metaFileName = Path.GetFileNameWithoutExtension(item);
									var jsonFileName = Path.GetFileNameWithoutExtension(localLevel.LatestVersion.SceneUrl);

									// A .meta is accepted only if its file name without extension
									// equals the name of the scene file it references.
									if (metaFileName != jsonFileName)
									{
										GDbg.DebugLogWarning($"-------- Local Level metadata {item} does not match its JSON name {localLevel.LatestVersion.SceneUrl} ---------");
									}
									else if (!referencedJsonFileNames.ContainsKey(localLevel.LatestVersion.SceneUrl))
									{
										referencedJsonFileNames.Add(localLevel.LatestVersion.SceneUrl, item);
										localLevel.Debug_SetLocal();
										_localLevelList.Add(localLevel);
										// Only accepted metadata skips the delete below. A file
										// that fails to parse, is not the latest version, has a
										// mismatched name or repeats a SceneUrl falls through and
										// is deleted. A file whose read failed is left as it is.
										continue;
									}
								}
								else
								{
									GDbg.DebugLogError("-------- Error parsing JSON ---------");
									GDbg.DebugLogError(metaJson);
									GDbg.DebugLogError("-------------------------------------");
								}
							}
							else
							{
								GDbg.DebugLog("-------- local Level metadata is out of date ---------");
							}
						}
						else
						{
							GDbg.DebugLogWarning("-------- Could not read JSON ---------");
							GDbg.DebugLogWarning("- May be out of date local metadata.--");
							GDbg.DebugLogWarning(metaJson);
							GDbg.DebugLogWarning("-------------------------------------");
						}
						
						//delete out of date metadata.
						Singleton<LevelEditorManagerProxy>.Instance.StartCoroutine(DeleteMetDataFile(item));
					}
				}	
			}
			
			//create metadata for matching JSON files
			IEnumerator metaFileCreator = CreateMetaFilesForUnmatchedLevels(jsonFileEnumAsync, referencedJsonFileNames);

			// Yielding the enumerator runs the creation step to completion before postFunc is
			// called.
			yield return metaFileCreator;
		}
		
		// This is called even when the debug option is off; the local list then stays empty and
		// only server data is used.
		postFunc.Invoke();
	}

	/// <summary>
	/// Waits for the .json listing to finish. For each entry not yet keyed in referencedJsonFiles,
	/// it loads the level, writes new metadata for it, and records and lists the resulting level.
	/// </summary>
	private IEnumerator CreateMetaFilesForUnmatchedLevels(IFileEnumerateAsync jsonFilesEnum, Dictionary<string, string> referencedJsonFiles)
	{
		while (!jsonFilesEnum.Finished)
		{
			yield return Helpers.SafeWaitForEndOfFrame();
		}
		
		if (jsonFilesEnum.Success && jsonFilesEnum.Entries != null)
		{
			foreach (var jsonFile in jsonFilesEnum.Entries)
			{
				if (!referencedJsonFiles.ContainsKey(jsonFile))
				{
					var createLevelLoader = LevelLoader.CreateLevelLoaderFromFile( jsonFile , "...");

					yield return createLevelLoader;

					// After the loader is yielded, its Current is taken as the loader. A null or a
					// different type leaves schema null, and the file is skipped.
					var ld = createLevelLoader.Current as LevelLoader;
					UGCLevelDataSchema schema = ld?.LevelSchema;
					
					if (schema != null)
					{
						var levelName = Path.GetFileNameWithoutExtension( jsonFile );
						var serialisedLocalMetaData = LevelSaver.GenerateLocalLevelMetaDataFromJSON(schema, levelName);

						var routine = LevelSaver.WriteLevelMetadata(serialisedLocalMetaData, levelName);
						yield return routine;
						
						// The level is listed only when WriteLevelMetadata ends with a
						// LevelAggregateDto as its Current.
						if (routine.Current is LevelAggregateDto localLevel)
						{
							referencedJsonFiles.Add(localLevel.LatestVersion.SceneUrl, jsonFile);
							_localLevelList.Add(localLevel);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Static and fire-and-forget: a failed delete is only logged, and the caller does not wait for
	/// it.
	/// </summary>
	internal static IEnumerator DeleteMetDataFile(string item)
	{
		var deleteJob = FileDeleteAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, item);
		
		while (!deleteJob.Finished)
		{
			yield return Helpers.SafeWaitForEndOfFrame();
		}

		if (!deleteJob.Success)
		{
			GDbg.DebugLogError("Failed to delete metadata file");
		}
	}
}
