using UnityEngine;
using DG.Tweening;
using MIVAREX.Utility;
using static MIVAREX.Utility.GDbg;
using Albenia.Framework;
using Rewired;
using Albenia.Integration;
using BrisaRa;
using Events;
using BrisaRa.UI;
using FG.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FG.Common.LevelEditor.Serialization;
using FG.Common.UGCNetworking;
using Framework.AsyncFileIO;
using static FG.Common.LevelEditorManagerProxy;
using System.IO;
using System.Text;
using AudioConsts;

/// <summary>
/// Drives the level editor main menu: each screen has a GameObject and a matching bool, and the two
/// are kept in step so that MenuBack can tell which screen to step back from.
/// </summary>
public class LevelEditorMainMenuHandler : MonoBehaviour
{
	#region Variables

	[SerializeField]
	GameObject _mainScreen;
	[SerializeField]
	GameObject _loadScreen;
	[SerializeField]
	GameObject _modeSelectScreen;
	[SerializeField]
	GameObject _themeSelectScreen;
	[SerializeField]
	GameObject _buildInfoSplash;
	[SerializeField]
	GameObject _betaSplash;

	[Header("Fall Guy")]
	[SerializeField]
	FallguyCustomisationHandler _customisationHandler;

	//Pad Select
	[SerializeField]
	[Tooltip("Set this to true in the build if plan is to have the language and control select menu displayed first by default")]
	bool _languageSelectMenuAtStartup = false;
	[SerializeField]
	GameObject _devPadSelect;
	[SerializeField]
	GameObject _loadSpinner;

	bool _mainScreenOpen = false;
	bool _loadScreenOpen = false;
	bool _modeSelectScreenOpen = false;
	bool _themeSelectScreenOpen = false;
	bool _exampleSelectScreenOpen = false;

	bool buildSplashOpen = false;
	bool betaSplashOpen = false;
	bool padSelectOpen = false;

	SimpleCarrouselInputHandler inputHandler;

	[SerializeField]
	LevelEditorNavigationUIController _navigationUIController;
	#endregion Variables

	/// <summary>
	/// Registered in Awake and deregistered in OnDestroy, so a close page event reaches this
	/// handler only while it exists.
	/// </summary>
	void Awake()
	{
		((EventSystem)Broadcaster.Instance).Register<LevelBrowserPageEvent>(OnPageScrollEvent);
	}

	void OnDestroy()
	{
		((EventSystem)Broadcaster.Instance).Deregister<LevelBrowserPageEvent>(OnPageScrollEvent);
	}

  void Start() {

		switch(LevelEditorOptionsSingleton.Instance.StartMode)
		{
			case LevelEditorOptionsSingleton.StartModeType.MainMenu:

				inputHandler = GetComponentInChildren<SimpleCarrouselInputHandler>();
				RewiredManager.Instance.SetActiveMap(RewiredMapID.LevelEditorMap, 0, false, false);

				// ok is never set to true, so the pad select check below always runs when the
				// launch context allows it.
				bool ok = false;
				if (
						(LevelEditorOptionsSingleton.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.Unplayable) ||
						(LevelEditorOptionsSingleton.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.UnPublishable)
					)
				{
					// An unplayable or unpublishable launch goes straight to the level browser and
					// skips pad select.
					FastTrackToLocals();
				}
				else
				{
					if (!ok)
					{
						if (_languageSelectMenuAtStartup && _devPadSelect)
						{
							OpenPadSelect();
							// This break leaves the whole switch, so the navigation controller is
							// not kept across loads and the beta splash is not opened here;
							// OnLanguageSelectConfirm opens it afterwards.
							break;
						}
					}
				}


				// and stop it being destroyed should it
				// be in the scene at the start
				DontDestroyOnLoad(_navigationUIController);

				// If optionsSingleton say we should show the splash screen at the start of the main menu then do so.
				if (LevelEditorOptionsSingleton.Instance.ShowSplashScreenAtMainMenu)
				{
					OpenBetaSplash();
				}

				break;

			case LevelEditorOptionsSingleton.StartModeType.LevelEditor:
				// If we're in main menu code AND we're supposed to jump straight to the editor, then we must be going via where the 
				// menu handler script WouLd have loaded the level. Override the showSplash setting to make sure we show the splash screen when
				// first going in. (The editor script will turn this back off after it has loaded all the JSON and displayed it if first load has been completed.
				
				OpenSplash();
				// Cleared after OpenSplash so the next return to the main menu does not show the
				// splash again.
				LevelEditorOptionsSingleton.Instance.ShowSplashScreenAtMainMenu = false;

				GetLevelsResponse levelSearchResponse = LevelEditorOptionsSingleton.Instance.levelsResponse;

				// Call this to empty the levels list before populating it below.
				LevelEditorLevels.ResetCurrentLevelAndClearList();

				// If the response from the server is not null, then add all the levels found
				if(levelSearchResponse == null)
				{
					GDbg.DebugLogError("Levels response is null while attempting to populate level list.");
				}
				else
				{
					foreach(LevelAggregateDto aggregate in levelSearchResponse.Aggregates)
					{
						LevelEditorLevels.Add(aggregate, false);
					}
				}

				// The response is used only once; clearing it stops a later start from adding the
				// same levels twice.
				LevelEditorOptionsSingleton.Instance.levelsResponse = null;
				// We need to kick off the progressive load of any levels we know about
				LevelEditorLevels.ResetCurrentLevel();

				// Finally load the build scene
				LevelEditorManagerProxy.Instance.LoadBuildScene();
				break;

			// Specifically for setting the control maps for Rewired, if the level editor is launched
			// from the level selection screen either through:
			//
			// 1) Creating/Remixing a Level 
			// 2) Selecting a Published Level 
			// 3) Selecting your local work in progress
			case LevelEditorOptionsSingleton.StartModeType.LevelEditorFromLevelSelect:
				// The control map is set before the build scene loads; SetControlMap does nothing
				// while pad select is open.
				SetControlMap();
				OpenSplash();
				LevelEditorManagerProxy.Instance.LoadBuildScene();
				break;

			default:
				break;
		}
    }

		void FastTrackToLocals()
		{
			ShowNewLoadScreen();
		}

		/// <summary>
		/// Specifically for setting the control maps for Rewired, if the level editor is launched
		/// from the level selection screen either through:
		///
		/// 1) Creating/Remixing a Level 
		/// 2) Selecting a Published Level 
		/// 3) Selecting your local work in progress
		/// </summary>
		void SetControlMap()
		{
			// While pad select is open it owns input, so the editor map is not forced over it.
			if (!padSelectOpen)
			{
				RewiredManager.Instance.SetActiveMap(RewiredMapID.LevelEditorMap); 
			}
		}

	#region Pad Input Select

	public void OpenPadSelect()
	{
		_devPadSelect.SetActive(true);

		// At startup the editor map is made active for the pad select menu; otherwise the carousel
		// is disabled so it does not take the same input.
		if (_languageSelectMenuAtStartup)
		{
			RewiredManager.Instance.SetActiveMap(RewiredMapID.LevelEditorMap);
		}
		else if (inputHandler)
		{
			inputHandler.enabled = false;
		}

		padSelectOpen = true;
		// The prompts are cleared a frame later, presumably because showing the screen could set
		// them again in the same frame.
		StartCoroutine(ClearPrompts());

	}

	IEnumerator ClearPrompts()
	{
		yield return new WaitForEndOfFrame();
		_navigationUIController.ShowScreenPrompts(LE_ScreenMode.None, false);
	}

	public void OnLanguageSelectConfirm()
	{
		// This does nothing unless the pad select menu was shown at startup.
		if (!_languageSelectMenuAtStartup)
		{
			return;
		}

		_devPadSelect.SetActive(false);
		padSelectOpen = false;
		if (_betaSplash != null && LevelEditorOptionsSingleton.Instance.ShowSplashScreenAtMainMenu)
			OpenBetaSplash();
		else 
			OpenMainScreen();
	}

	public void OnPadSelectConfirm(){}

	public void SetBetaSplash(GameObject newBetaSplash)
	{
		_betaSplash = newBetaSplash;
	}
	#endregion Pad Input Select

	#region Splash

	/// <summary>
	/// Nothing changes when no beta splash is assigned, so the caller's screen stays as it is.
	/// </summary>
	public void OpenBetaSplash()
	{
		if(_betaSplash)
		{
			_mainScreen.SetActive(false);
			_mainScreenOpen = false;
			_betaSplash.SetActive(true);
			betaSplashOpen = true;

			if (Helpers.IsNotNull(inputHandler))
			{
				inputHandler.enabled = true;
			}

			if (Helpers.IsNotNull(_navigationUIController))
			{
				_navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.None);
			}
		}
	}

	public void CloseBetaSplash()
	{
		if(_betaSplash)
		{
			_betaSplash.SetActive(false);
			betaSplashOpen = false;

			if (Helpers.IsNotNull(inputHandler))
			{
				inputHandler.enabled = true;
			}

			OpenMainScreen();
		}
	}

	public void OpenBuildSplash()
	{
		_buildInfoSplash.SetActive(true);

		//turn off main input handler for Flipping between Build/Instructions
		if (inputHandler)
		{
			inputHandler.enabled = false;
		}

		buildSplashOpen = true;
	}


	public void CloseBuildSplash()
	{
		_buildInfoSplash.SetActive(false);
		buildSplashOpen = false;

		if (inputHandler)
		{
			inputHandler.enabled = true;
		}
	}

	// Main Screen
	public void OpenMainScreen()
	{
		// The guard makes repeat calls harmless, so the control map, prompts and menu music start
		// event are sent only once per opening.
		if (!_mainScreenOpen)
		{
			if(_mainScreen)
			{
				_mainScreen.SetActive(true);
				_mainScreenOpen = true;
				
				SetControlMap();
				LevelEditorNavigationUIController.Instance.ShowScreenPrompts(LE_ScreenMode.TitleMenu);

				((EventSystem)Broadcaster.Instance).RaiseEvent(new StartMenuMusic());
			}
		}
	}

	// Mode Select
	public void OpenModeSelect()
	{
		// The build info splash blocks navigation while its own input is active, because the
		// carousel input handler is disabled then.
		if(buildSplashOpen)
		{
			GDbg.DebugLog("BUILD SPLASH OPEN: " + buildSplashOpen);
			return;
		}

		if (_modeSelectScreen && _mainScreen)
		{
			// If the server is full then show a popup to let the player know.
			if (LevelEditorLevels.AtCapacity)
			{
				AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorPopUp, Vector3.zero);
				LevelEditorManagerUI.ShowGenericPopup("wle_server_space_popup_title", "wle_server_space_popup_subtitle", "wle_server_space_ok_button", null, UIModalMessage.OKButtonType.Default, null, UIModalMessage.ModalType.MT_OK, PopupInteractionType.Never);
			}
			else
			{
				AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorAccept, Vector3.zero);

				_mainScreen.SetActive(false);
				_modeSelectScreen.SetActive(true);
				_mainScreenOpen = false;
				_modeSelectScreenOpen = true;
				_navigationUIController.ShowScreenPrompts(LE_ScreenMode.Submenu);
			}
		}
	}

	public void OpenAnyTheme()
	{
		if (buildSplashOpen)
		{
			return;
		}

		// The theme screen opens only from mode select, so a stray call from another screen does
		// nothing.
		if(_themeSelectScreen && _modeSelectScreenOpen)
		{
			AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorAccept, Vector3.zero);

			if(_modeSelectScreen)
			{
				_modeSelectScreen.SetActive(false);
			}
			_themeSelectScreen.SetActive(true);
			_modeSelectScreenOpen = false;
			_themeSelectScreenOpen = true;
		}
	}

	public void OpenThemeSelect(GameModeData data)
	{
		// The game mode is stored before the theme screen opens; the level is built later using
		// this ID together with the theme ID.
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = data.ID;
		OpenAnyTheme();
    }

    [Obsolete("Use OpenThemeSelect(GameModeData config) instead")]
	public void OpenThemeSelect()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = "GAMEMODE_GAUNTLET";
		OpenAnyTheme();
    }

    [Obsolete("Use OpenThemeSelect(GameModeData config) instead")]
    public void OpenThemeSelectSlimeClimb()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = "GAMEMODE_SLIMECLIMB";
		OpenAnyTheme();
    }

    [Obsolete("Use OpenThemeSelect(GameModeData config) instead")]
    public void OpenThemeSelectSurvival()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = "GAMEMODE_SURVIVAL";
		OpenAnyTheme();
    }


	public void MenuBack()
	{
		// Old back case: no back in Main Screen, close to double security this method isn't being called there.
		// Changed it in case we want it later and modified MenuBackCustomContents.
		// Older notes:
		// This was still needed as we check _mainScreenOpen elsewhere in the level editor logic.
		if (_mainScreenOpen)
		{
			return;
		}

		AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorBack, Vector3.zero);

		if(_themeSelectScreenOpen)
		{
			_themeSelectScreen.SetActive(false);
			_modeSelectScreen.SetActive(true);
			_themeSelectScreenOpen = false;
			_modeSelectScreenOpen = true;
		}
		else if (_modeSelectScreenOpen)
		{
			_modeSelectScreen.SetActive(false);
			_modeSelectScreenOpen = false;
			OpenMainScreen();
		}
		else if(_loadScreenOpen)
		{
			// If the browser view model closed the screen itself, the legacy load screen object is
			// left alone; otherwise it is hidden.
			if (!LevelEditor_LevelBrowserScreenViewModel.CloseScreen())
			{
				_loadScreen.SetActive(false);
			}

			OpenMainScreen();
		}
	}
	
	#endregion Splash

	#region Levels
	public void OpenLoadScreen()
	{
		AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorAccept, Vector3.zero);

		ShowNewLoadScreen();

		// The flags change only if the browser opened at once, for example with dummy data; a
		// network request opens it later from the callback.
		if (LevelEditor_LevelBrowserScreenViewModel.IsScreenOpen())
		{
			_mainScreen.SetActive(false);
			_loadScreen.SetActive(true);
			_mainScreenOpen = false;
			_loadScreenOpen = true;
		}
	}

	/// <summary>
	/// Static and shared by every load request; GetLocalLevelData clears it at the start of each
	/// request.
	/// </summary>
	private static readonly List<LevelAggregateDto> _localLevelList = new List<LevelAggregateDto>();

	private static void RequestListHandler(ResponseHandlerObject response)
	{
        // The local files are read first, and only then merged with the server response, so the
        // merged list is complete when the screen opens.
        Singleton<LevelEditorManagerProxy>.Instance.StartCoroutine(GetLocalLevelData(() => CombineLocalAndWebRequestData(response)));
	}

	private static void CombineLocalAndWebRequestData(ResponseHandlerObject response)
	{
		LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData? vmData = null;
		// Use web requests here. As long as we have connection we need the unique ID for any level list.
        LevelEditorLevel.LevelEditorLevelUtility.ProcessGetLevelsResponse(response, out GetLevelsResponse levelResp);
		// Are there any local levels to show? Add them to list if true.
		if(!_localLevelList.IsNullOrEmpty())
		{
			if (levelResp.Aggregates != null)
			{
				// Combine local and web request responses.
				var combined = new LevelAggregateDto[levelResp.Count + _localLevelList.Count];
				levelResp.Aggregates.CopyTo(combined, 0);
				_localLevelList.ToArray().CopyTo(combined, levelResp.Count);
				levelResp.Aggregates = combined;
			}
			else levelResp.Aggregates = _localLevelList.ToArray(); // No web request responses. Just fill in with local data.
        }

		if (levelResp.Aggregates != null) // Is there anything to display with the new model?
		{
			vmData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(levelResp);			
		}

		// Are we actually showing anything?
		if (!vmData.HasValue)
		{
			GDbg.DebugLogWarning("Using Dummy data in lieu of fetched levels.");
			vmData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(LevelEditor_LevelBrowserScreenViewModel_DummyData.GenerateDummyTilesForNewLevelBrowserScreen());
		}

		LevelEditor_LevelBrowserScreenViewModel.OpenScreen(vmData.Value);
	}

	private static IEnumerator GetLocalLevelData(Action postFunc)
	{
		_localLevelList.Clear();

		// Local levels are read only when this debug option is on; otherwise the list stays empty
		// and only server levels are shown.
		if (Albenia.Integration.SROptions_Fraggle.GetDebugPropertyValue("LevelBrowserShowLocalLevels", false))
		{
			var metaFileEnumAsync = FileEnumerateAsync.Create(MountPoint.SaveData, levelsFolder, "*.meta");
			// Both enumerations start at once; the JSON list is awaited later in
			// CreateMetaFilesForUnmatchedLevels.
			var jsonFileEnumAsync = FileEnumerateAsync.Create(MountPoint.SaveData, levelsFolder, "*.json");

			while (metaFileEnumAsync.Finished == false)
			{
				yield return Helpers.SafeWaitForEndOfFrame();
			}

			// Dictionary to hold the name of the JSON files that are targeted by
			// the meta file enumeration. The IFileEnumerateAsync.Entries array
			// contains the absolute file path, which is significantly longer than
			// just the file names. Therefore, we construct the JSON file names in
			// memory as we process the meta files, then enumerate the JSON
			// levels to create meta data for any unreferenced levels.
			var referencedJsonFileNames = new Dictionary<string, string>();

			if (metaFileEnumAsync.Success && (metaFileEnumAsync.Entries != null))
			{
				foreach (string item in metaFileEnumAsync.Entries)
				{
					var reader = FileReadAsync.Create(MountPoint.SaveData, levelsFolder, item);
					while (!reader.Finished)
					{
                        yield return Helpers.SafeWaitForEndOfFrame();
                    }

					if (reader.Success)
					{
						var metaJson = Encoding.UTF8.GetString(reader.Data);
						if (LocalLevelMetaDataJSONObject.DeserializeObject(metaJson, out LocalLevelMetaDataJSONObject localDeserialized))
						{
							if (localDeserialized.IsLatestVersion())
							{
								if (LevelAggregateDto.DeserializeObject(localDeserialized.MetaDataJSONString, out LevelAggregateDto localLevel, true))
								{
									var metaFileName = Path.GetFileNameWithoutExtension(item);
									var jsonFileName = Path.GetFileNameWithoutExtension(localLevel.LatestVersion.SceneUrl);

									// A meta file whose name differs from its level's JSON name is
									// not used, and it falls through to be deleted.
									if (metaFileName != jsonFileName)
									{
										GDbg.DebugLogWarning($"-------- Local Level metadata {item} does not match its JSON name {localLevel.LatestVersion.SceneUrl} ---------");
									}
									else if(!referencedJsonFileNames.ContainsKey(localLevel.LatestVersion.SceneUrl))
									{
										referencedJsonFileNames.Add(localLevel.LatestVersion.SceneUrl, item);
										localLevel.Debug_SetLocal();
										_localLevelList.Add(localLevel);
										// Only accepted entries skip the delete below.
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

						// If we failed to deserialize the meta object, attempt to remove the meta file. The .json level will
						// remain, which the picker will use to generate new meta data for it.
						Singleton<LevelEditorManagerProxy>.Instance.StartCoroutine(DeleteFileInternal(item));
					}
				}
			}

			// This runs after the meta files are done, so referencedJsonFileNames is complete
			// before any new meta file is written.
			var metaFileCreator = CreateMetaFilesForUnmatchedLevels(jsonFileEnumAsync, referencedJsonFileNames);
			yield return metaFileCreator;
		}

		postFunc();
	}

	static IEnumerator CreateMetaFilesForUnmatchedLevels(IFileEnumerateAsync jsonFilesEnum, Dictionary<string, string> referencedJsonFiles)
	{
		while (jsonFilesEnum.Finished == false)
		{
			yield return Helpers.SafeWaitForEndOfFrame();
		}

		if (jsonFilesEnum.Success && (jsonFilesEnum.Entries != null))
		{
			foreach (var jsonFile in jsonFilesEnum.Entries)
			{
				// JSON file is not referenced by any existing meta file.
				// CreatMetaFile from eiter fresh data in schema format, or from converting old JSON to latest.
				if (!referencedJsonFiles.ContainsKey(jsonFile))
				{
					// The coroutine yielded here leaves the loader in Current. A level whose
					// schema cannot be read gets no meta file and is left out of the list.
					var createLevelLoader = LevelLoader.CreateLevelLoaderFromFile(jsonFile, "...");
					yield return createLevelLoader;

					var ld = createLevelLoader.Current as LevelLoader;
					var schema = ld?.LevelSchema;
					if (schema != null)
					{
						var levelName = Path.GetFileNameWithoutExtension(jsonFile);
						var serialisedLocalMetaData = LevelSaver.GenerateLocalLevelMetaDataFromJSON(schema, levelName);

						var routine = LevelSaver.WriteLevelMetadata(serialisedLocalMetaData, levelName);
						yield return routine;

						// Need to add new meta to the file list - the downside is no caching of valid meta files!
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

	static IEnumerator DeleteFileInternal(string file)
	{
		var deleteFile = FileDeleteAsync.Create(MountPoint.SaveData, levelsFolder, file);

		while (!deleteFile.Finished)
		{
			yield return Helpers.SafeWaitForEndOfFrame();
		}

		if (!deleteFile.Success)
		{
			GDbg.DebugLogError("Failed to delete metadata file");
		}
	}

    // The Level Editor "Load Screen" is going to be a full pass on the level browser. Workflow is different to the add and remix screens.
    void ShowNewLoadScreen()
	{		
		// The current list is cleared before each fetch so levels from an earlier fetch are not
		// merged in again.
		LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevelAndClearList();

		if(Albenia.Integration.SROptions_Fraggle.GetDebugPropertyValue("LevelBrowserUseDummyData", false))
		{
			var vmData = new LevelEditor_LevelBrowserScreenViewModel.LevelBrowserData(LevelEditor_LevelBrowserScreenViewModel_DummyData.GenerateDummyTilesForNewLevelBrowserScreen());
			LevelEditor_LevelBrowserScreenViewModel.OpenScreen(vmData);
			return;
		}

		// The list request is tied to this component, and the server reply goes to
		// RequestListHandler.
		UGCNRequestManager.Instance.CreateManagedUGCNRequest(this, UGCNetworkRequests.CreateLevelListRequest, RequestListHandler, true);

		return;
	}

	void OnPageScrollEvent(LevelBrowserPageEvent scrollEvent)
	{
		switch (scrollEvent.EventScrollType)
		{
			case LevelBrowserPageEvent.ScrollType.Close:
				CloseLoadScreen();
				break;

			default:
				break;
		}
	}

	public void CloseLoadScreen()
	{
		if (LevelEditor_LevelBrowserScreenViewModel.IsScreenOpen())
		{
			// The level browser returns you to the title menu when you close it
			LevelEditor_LevelBrowserScreenViewModel.CloseScreen();
			// The exit event is sent only when the browser was open, so closing it twice does not
			// send the event twice.
			Broadcaster.Instance.Broadcast(new LevelEditorExitEvent());
		}
	}


	// Legacy Load Levels Screen
	void LegacyLoadScreen()
	{
		_mainScreen.SetActive(false);
		_loadScreen.SetActive(true);
		_mainScreenOpen = false;
		_loadScreenOpen = true;
	}

	public void LegacyOpenLoadScreen()
	{
		AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorAccept, Vector3.zero);

		LegacyLoadScreen();
		_navigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MainMenuSub);
	}

	#endregion Levels

	#region Themes
	/// <summary>
	/// This hides every menu screen and clears all the screen flags before the build scene loads,
	/// so back navigation has no screen to return to.
	/// </summary>
	public void OpenSplash()
	{
		_themeSelectScreen.SetActive(false);
		_modeSelectScreen.SetActive(false);
		_loadScreen.SetActive(false);
		_mainScreen.SetActive(false);

		_themeSelectScreenOpen = false;
		_modeSelectScreenOpen = false;
		_exampleSelectScreenOpen = false;
		_mainScreenOpen = false;
		_loadScreenOpen = false;
	}


	public void SelectTheme(ThemeData data)
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = data.ID;
		OpenEditor();
    }

    [Obsolete("Use SelectTheme(ThemeData config) instead")]
    public void SelectVanillaTheme()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = "THEME_VANILLA";
		OpenEditor();
    }

    [Obsolete("Use SelectTheme(ThemeData config) instead")]
    public void SelectMedievalTheme()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = "THEME_MEDIEVAL";
		OpenEditor();
    }
    [Obsolete("Use SelectTheme(ThemeData config) instead")]
    public void SelectWinterTheme()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = "THEME_WINTER";
		OpenEditor();
    }
    [Obsolete("Use SelectTheme(ThemeData config) instead")]
    public void SelectFutureTheme()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = "THEME_FUTURE";
		OpenEditor();
    }
	[Obsolete("Use SelectTheme(ThemeData config) instead")]
	public void SelectRetroTheme()
	{
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = "THEME_RETRO";
		OpenEditor();
	}

	public void SelectDevTheme()
	{
        LevelEditorOptionsSingleton.Instance.ThemeID = ThemeManager.GetDevTheme().ID;
        OpenEditor();
	}

	public void SelectStagingTheme()
	{
        LevelEditorOptionsSingleton.Instance.ThemeID = "THEME_STAGING";
        OpenEditor();
	}



	public void OpenEditor()
	{		
		// The splash flag is cleared before the build scene loads so it is not shown on the way
		// into the editor.
		MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.ShowSplashScreenAtMainMenu = false;
		AudioManager.PlayOneShot(LevelEditorEvents.LevelEditorAccept, Vector3.zero);

		OpenSplash(); // Overwrite any backwards nav
        MIVAREX.Utility.Singleton<LevelEditorManagerProxy>.Instance.LoadBuildScene();
	}
	#endregion
}
