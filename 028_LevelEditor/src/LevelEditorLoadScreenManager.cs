/*
 * Populates an eight-slot load screen from the level list given to SetLevels and handles paging
 * arrows, the delete prompt and asynchronous delete and duplicate. BuildLevelData splits the first
 * eight levels into unpublished and published lists. UpdateButtons fills the top carousel's
 * buttons, then the bottom carousel's, from one of those lists and clears the unused slots. Delete
 * and duplicate both write files, then refresh the container's page cache and redraw the current
 * page, buttons and arrows in that order. _popupEnabled is the shared flag the input handler reads
 * to block navigation while the delete prompt is shown, and duplicate aborts whenever it becomes
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrisaRa;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using FG.Common;
using Framework.AsyncFileIO;
using BrisaRa.LevelEditor;
using UnityEngine.UI;
using Albenia.Framework;

public class LevelEditorLoadScreenManager : MonoBehaviour
{
    /// <summary>
    /// Separator between a level name and its copy number, as in "Castle - 2"; DuplicateLevel both
    /// parses and builds names with it.
    /// </summary>
    public const string Dash = " - ";

    [SerializeField]
    private GameObject _LeftArrow;
    [SerializeField]
    private GameObject _RightArrow;

    [SerializeField]
    private LevelEditorLoadScreenContainer _ls_Container;
    [SerializeField]
    private GameObject _loadButtonPrefab;
    [SerializeField]
    private GameObject _topCarousel;
    [SerializeField]
    private GameObject _bottomCarousel;

    [SerializeField]
    private GameObject _DeletePrompt;

    [SerializeField]
    public bool showPublishedOnly = false;
    /// <summary>
    /// Levels shown on the buttons; rebuilt by BuildLevelData and replaced by the published list
    /// when showPublishedOnly is set.
    /// </summary>
    private List<LevelLoader> _levels;
    private List<LevelLoader> _publishedLevels;
    /// <summary>
    /// Eight slots, top carousel buttons first, then bottom; rebuilt on each UpdateButtons.
    /// </summary>
    private LevelEditorLoadButton[] _buttons;

    public int LevelCount => levels.Count;

    private LevelEditorMainMenuHandler _mainMenu;
    [Header("Button Parameters")]
    public int _pageNumber;
    /// <summary>
    /// Read by the input handler; set by EnablePopUp and cleared by both prompt close paths.
    /// </summary>
    public bool _popupEnabled = false;

    private LevelEditorNavigationUIController _navigationUI = null;

    
    /// <summary>
    /// Source list handed in by SetLevels; only its first eight entries are used.
    /// </summary>
    private List<LevelLoader> levels;

    private void Awake()
    {
        _ls_Container = GetComponentInParent<LevelEditorLoadScreenContainer>();
        _mainMenu = GetComponentInParent<LevelEditorMainMenuHandler>();
    }

    /// <summary>
    /// Activates the level editor UI navigation and menu input categories before refreshing arrows
    /// and buttons.
    /// </summary>
    private void OnEnable()
    {
        HashSet<int> s = new HashSet<int>();
        s.Add(RewiredConsts.Category.LevelEditorUINavigation);
        s.Add(RewiredConsts.Category.Menu);
        Singleton<RewiredManager>.Instance.SetActiveMaps(s, 0);

        UpdateArrows();
        
        

        UpdateButtons();
    }

    /// <summary>
    /// The right arrow shows only when pages exist and the current page is not the last, e.g. with
    /// 3 pages it hides on page 2; the left arrow hides on page 0. Both toggles are switched off so
    /// they do not appear pressed after a page change.
    /// </summary>
    private void UpdateArrows()
    {
        int numPages = _ls_Container.GetNumberOfPages();
        _RightArrow.SetActive(numPages > 0 && !(_pageNumber == numPages - 1));
        var toggle = _RightArrow.GetComponent<UICustomToggle>();
        if (toggle)
        {
            if (toggle.isOn)
            {
                toggle.isOn = false;
            }
        }

        _LeftArrow.SetActive(_pageNumber != 0);
        var toggle2 = _LeftArrow.GetComponent<UICustomToggle>();
        if (toggle2)
        {
            if (toggle2.isOn)
            {
                toggle2.isOn = false;
            }
        }
    }

    public void NextPage()
    {
        if (_ls_Container)
        {
            _ls_Container.NextPage();
        }
    }

    public void PrevPage()
    {
        if (_ls_Container)
        {
            _ls_Container.PrevPage();
        }
    }

    public void LoadLevelUsingCurrentLevel()
    {
        if(_mainMenu && !_popupEnabled && Helpers.IsNotNull(FG.Common.LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel))
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
            FG.Common.LevelEditorManagerProxy.Instance.LoadBuildScene();
        }
    }

    /// <summary>
    /// Order matters: the page cache is refreshed after the file is gone and before UpdatePages, so
    /// the current page is rebuilt without the deleted level.
    /// </summary>
    public IEnumerator DeleteLevel(string path)
    {
        yield return FileHelpers.DeleteLevelAsync(path);

        // Once deletion is finished, it's possible that the current page is now empty and needs to be re-set with the remainder of the data
        yield return _ls_Container.UpdatePageCacheAsync();
		_ls_Container.UpdatePages(_pageNumber);

        UpdateButtons();
        UpdateArrows();
    }

    public IEnumerator DuplicateLevel(string path)
    {
		// Wait a few frames for any async work to get done so that we're displaying the correct data in the load screen and not something stale (might happen if duplicating a level after saving it)
		yield return Helpers.SafeWaitForEndOfFrame();
		yield return Helpers.SafeWaitForEndOfFrame();

		// The prompt opening at any of the awaits cancels the duplicate before any file is
		// written.
		if (_popupEnabled) yield break;
		// Strips an existing copy number to find the base name. For "Castle - 2.json" the text
		// between the dash and ".json" is "2", which parses, so the base is "Castle"; for "My -
		// Level.json" it is "Level", which does not parse, so the base is "My - Level"; with no
		// dash, "Castle.json" gives "Castle".
		var dashIndex = path.LastIndexOf(Dash, StringComparison.OrdinalIgnoreCase);
        string levelName = "";

        int jsonIndex = path.IndexOf(".json", StringComparison.OrdinalIgnoreCase);

		// Remove any numbers already there to get just the Level name
		if (dashIndex > 0)
        {
            int numberIndex = Dash.Length;
			var dashNumberIndex = dashIndex + numberIndex;
            if (jsonIndex > dashNumberIndex)
            {
                var substr = path.Substring(dashNumberIndex, jsonIndex - dashNumberIndex);
                if (!int.TryParse(substr,out int parsedInt))
                {
                    levelName = path.Remove(jsonIndex);
                }
            }
			if (levelName == "")
            {
                levelName = path.Remove(dashIndex);
			}
        }
        else
        {
            levelName = path.Remove(jsonIndex);
        }

        int n = 1;

		string exportPath;
		IFileEnumerateAsync asyncCheck;

        // Tries "base - 1", "base - 2" and so on until the save folder has no such file or the
        // enumeration fails, so duplicating "Castle - 2" while "Castle - 1" also exists produces
        // "Castle - 3".
        do
        {
            exportPath = levelName + Dash + n++;

			if (_popupEnabled) yield break;
			asyncCheck = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, exportPath + ".json", false);
			while (!asyncCheck.Finished)
			{
				yield return Helpers.SafeWaitForEndOfFrame();
			}

		} while (asyncCheck.Success && asyncCheck.Entries.Length > 0);

		if (_popupEnabled) yield break;
		yield return FileHelpers.DuplicateLevel(path, exportPath);

		yield return _ls_Container.UpdatePageCacheAsync();
		_ls_Container.UpdatePages(_pageNumber);

		UpdateButtons();
		_ls_Container.CheckforNewPages(); //Load the next page if there now should be one with the addition of the new level
		UpdateArrows();
    }
	/// <summary>
	/// Only the first eight source levels are sorted; a level with no "Level Published" entry
	/// counts as unpublished.
	/// </summary>
	public void BuildLevelData()
	{
		_levels = new List<LevelLoader>();
		_publishedLevels = new List<LevelLoader>();
		for (int i = 0; i < levels.Count && i < 8; i++)
		{
			var block = levels[i].GetKVPBlock();
			if (block != null && block.TryGetValue("Level Published", out SerialisableKeyValuePair level) && level != null)
			{
				var isPublished = level.GetAsBool();
				if (isPublished)
				{
					_publishedLevels.Add(levels[i]);
				}
				else
				{
					_levels.Add(levels[i]);
				}
			}
			else
			{
				_levels.Add(levels[i]);
			}
		}
	}
	/// <summary>
	/// Matches by reference; returns -1 for null or for a button not in the current slots.
	/// </summary>
	private int IndexOfButton(LevelEditorLoadButton button)
    {
		if(Helpers.IsNull(button))
        {
			return -1;
        }

        for (int j = 0; j < _buttons.Length; j++)
        {
            if (_buttons[j] == button)
            {
				return j;
            }
        }

		return -1;
    }

    /// <summary>
    /// Walks backwards from the given button's slot to the nearest slot that still has a level, so
    /// if slot 5 has none after a delete, slot 4 is returned. Unknown buttons map to slot 0, and
    /// null is returned when no slot at or before it has a level.
    /// </summary>
    public LevelEditorLoadButton GetButtonSelectionWithLevel(LevelEditorLoadButton button)
    {
        var buttonIndex = IndexOfButton(button);

        if(buttonIndex < 0)
        {
			return _buttons[0];
        }

        for(int i = buttonIndex; i >= 0; i--)
        {
            if(Helpers.IsNotNull(_buttons[i].GetLevel()))
            {
				return _buttons[i];
            }
        }

		return null;
    }

    public void UpdateButtons()
    {
		BuildLevelData();
		// currentLevelName is set only when the editor was launched to restore an autosave, so
		// only then is the matching button marked broken and shown without a name.
		var lvl = LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel;
        var currentLevelName = "";

		if (lvl != null)
        {
			if(LevelEditorOptionsSingleton.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.RestoreAutosave)
			{
				currentLevelName = lvl.Name;
			}
		}

		if (_topCarousel && _bottomCarousel)
        {
            var topIconButtons = _topCarousel.GetComponentsInChildren<LevelEditorLoadButton>();
            var BottomIconButtons = _bottomCarousel.GetComponentsInChildren<LevelEditorLoadButton>();
            _buttons = new LevelEditorLoadButton[8];

            if (topIconButtons != null && BottomIconButtons != null)
            {
				
				topIconButtons.CopyTo(_buttons, 0);
                BottomIconButtons.CopyTo(_buttons, topIconButtons.Length);
            }

			// Swapping the reference here makes the published levels fill the slots from slot 0.
			if (showPublishedOnly)
			{
				_levels = _publishedLevels;
			}


			// Each filled slot starts as Featured and is marked published only when the flag is
			// true; a level without the flag is marked broken, which OnMenuSelect in the input
			// handler refuses to load.
			for (int i = 0; i < _buttons.Length; i++)
            {
                if(i < _levels.Count)
                {
                    if (_buttons[i])
                    {

						var block = _levels[i].GetKVPBlock();
						_buttons[i].SetState(LevelEditorLoadButton.ButtonState.Featured);
						if (block != null && block.TryGetValue("Level Published", out SerialisableKeyValuePair level) && level != null)
                        {
                            if (level.GetAsBool())
                            {
								_buttons[i].SetPublished();
                            }
                        }
                        else
                        {
                            _buttons[i]._broken = true;
                        }

                        _buttons[i].SetupButton(_levels[i]);
                        _buttons[i].gameObject.SetActive(true);

                        if(_buttons[i].GetPath() == currentLevelName)
                        {
                            _buttons[i]._broken = true;
                            _buttons[i].SetName("");
                        }

                        // Back-reference the button uses to reach this manager.
                        _buttons[i]._loadScreenManager = this;
                    }
                }
                else
                {
                    if (_buttons[i])
                    {
                        _buttons[i].ClearButton();
                    }
                }
            }
            
        }
        
    }

    /// <summary>
    /// Hint mode None hides the load screen hints while the prompt is open; both close paths
    /// restore the LoadScreen hints.
    /// </summary>
    public void EnablePopUp()
    {
        _DeletePrompt.SetActive(true);
        _popupEnabled = true;

		LevelEditorNavigationUIController.Instance.UpdateHints(LevelEditorNavigationUIController.Mode.None);
	}

    public void OnPopUpConfirmed()
    {
        _DeletePrompt.SetActive(false);
        _popupEnabled = false;
		LevelEditorNavigationUIController.Instance.UpdateHints(LevelEditorNavigationUIController.Mode.LoadScreen);
	}

    public void OnPopUpCancel()
    {
        _DeletePrompt.SetActive(false);
        _popupEnabled = false;
		LevelEditorNavigationUIController.Instance.UpdateHints(LevelEditorNavigationUIController.Mode.LoadScreen);
	}

    /// <summary>
    /// First highlighted slot, or -1 when none is highlighted.
    /// </summary>
    public int GetSelectedButtonIndex()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            LevelEditorLoadButton _button = _buttons[i];
            if (_button.IsHighlighted())
            {
                return i;
            }            
        }

        return -1;
    }

    /// <summary>
    /// Finds the last non-empty slot scanning from the end (slot 0 if all are empty), uses the
    /// fallback when the index lies past it, then clamps. With slots 0 to 4 filled, index 6 becomes
    /// the fallback 0, and a fallback of 7 is clamped to 4.
    /// </summary>
    public void HighlightButton(int index, int fallbackIndex = 0)
    {
        int lastNonEmptyButtonIndex = _buttons.Length - 1;
        for (int i = lastNonEmptyButtonIndex; i >= 0; --i)
        {
            lastNonEmptyButtonIndex = i;
            if (_buttons[i].buttonState != LevelEditorLoadButton.ButtonState.Empty)
            {
                break;
            }
        }

        if (index > lastNonEmptyButtonIndex)
        {
            index = fallbackIndex;
        }

        index = Mathf.Clamp(index, 0, lastNonEmptyButtonIndex);

        if (index < _buttons.Length)
        {
            _buttons[index].Highlight();
        }
    }

    /// <summary>
    /// Stores the list itself; the buttons change only on the next UpdateButtons.
    /// </summary>
    public void SetLevels(List<LevelLoader> newLevels)
    {
        levels = newLevels;
    }
}
