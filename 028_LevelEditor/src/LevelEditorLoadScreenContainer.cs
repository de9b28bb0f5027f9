using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using FG.Common;
using System.IO;
using Framework.AsyncFileIO;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Level Editor's UI container should use this class to branch to any one of its available load screen page managers.
/// 
/// (namely: LevelEditorLoadScreenManager, as for LevelLoader, CreateLevelLoaderFromFile)
/// </summary>
/// 
public class LevelEditorLoadScreenContainer : MonoBehaviour {

    private class LevelNameComparison {
        public string filename;
        public int length;
        public int number;
        public bool containsNumber = false;
        public LevelNameComparison( string _string ) {
            filename = _string;
        }
    };

    /// <summary>
    ///  PUBLISHED
    /// </summary>
    [SerializeField]
    public bool showPublished = false;

    /// <summary>
    ///  LOCAL
    /// </summary>
    [SerializeField]
    public bool showLocal = false;


    [SerializeField]
    private GameObject _loadScreenPrefab;
    [SerializeField]
    private List<LevelEditorLoadScreenManager> pages;
    [SerializeField]
    private LevelEditorLoadScreenManager _currentPage;


    [SerializeField]
    private int currentPageNum = 0;
    private YieldInstruction _waitForEndOfFrame;
    public const int ButtonsPerPage = 8;
    /// <summary>
    /// Static, so the level cache and resume page outlive this component and are shared by every
    /// container; MarkForRefresh works on this shared list.
    /// </summary>
    private static readonly List<LevelLoader> _levels = new List<LevelLoader>();
    private static int _resumePageNumber = 0;
    private int page_numbers = 0;
    private LevelEditorAutoSave _autoSave;

    private IEnumerable<LevelLoader> EnumerateLevelsByShowPublishedOrShowLocal {
        get {
            foreach (LevelLoader loader in _levels) {
                Dictionary<string, SerialisableKeyValuePair> kvp_block = null;
                bool publish = false;
                try {
                    kvp_block = loader.GetKVPBlock();
                    if (kvp_block != null) {
                        publish = kvp_block.TryGetValue("Level Published", out SerialisableKeyValuePair level_json) && level_json != null && level_json.GetAsBool();
                        level_json = null;
                    }
                    kvp_block = null;
                } catch (Exception e1) {
                    GDbg.DebugLogError(e1.ToString());
                }
                // A level whose key-value block is missing or fails to read counts as unpublished,
                // so it appears only when showLocal is set.
                if (showPublished && publish || (showLocal && !publish)) {
                    yield return loader;
                }
            }
        }
    }

    private List<LevelLoader> LevelsFilteredByShowPublishedOrShowLocal {
        get => new List<LevelLoader>(EnumerateLevelsByShowPublishedOrShowLocal);
    }

    private void Awake() {
        _waitForEndOfFrame = Helpers.SafeWaitForEndOfFrame();
        _autoSave = FindObjectOfType<LevelEditorAutoSave>();
    }

    /// <summary>
    /// a load screen container should be able to flag its levels for refreshing, without refreshing the entire list, in cases of (i.e.) file save/rename events in editor...
    /// </summary>
    /// <param name="levelName"></param>
    public static void MarkForRefresh(string levelName) {
        if (!string.IsNullOrEmpty(levelName)) {
            foreach (LevelLoader loader in _levels) {
                // Matches ignoring case and extension, so "level" flags "Level.json".
                if (string.Equals(levelName, Path.GetFileNameWithoutExtension(loader.Name), StringComparison.OrdinalIgnoreCase)) {
                    loader.MarkForRefresh();
                }
            }
        }
    }

    private void Start() {
        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// Create a pages out of the total list of levels
    /// </summary>
    private void CreatePages() {
        UpdatePageNumbers();
        GDbg.DebugLog("LOAD SCREEN CONTAINER: NUMBER OF PAGES: " + page_numbers.ToString());
        // Pages are built only on first use; later refreshes add or remove pages through
        // CheckforNewPages.
        if (pages.Count == 0) {
            if (page_numbers == 0 && pages.Count == 0) {
                CreatePage(0);
            } else {
                for (int i = 0; i < page_numbers; i++) {
                    CreatePage(i);
                }
            }
        }
        if (pages.Count > 0) {
            _currentPage = pages[0];
            _currentPage.gameObject.SetActive(true);
        }
    }

    private void UpdatePageNumbers() {
        page_numbers = 0;
        // Counts one page per started block of eight: 0 levels give 0 before the clamp, 8 give 1,
        // 9 give 2. The filtered list is rebuilt on every loop test.
        for (int count = 0; count < LevelsFilteredByShowPublishedOrShowLocal.Count; count++) {
            if (count % ButtonsPerPage == 0) {
                page_numbers++;
            }
        }

        // At least one page always exists, so an empty list still shows a single empty page.
        page_numbers = Mathf.Clamp(page_numbers, 1, int.MaxValue);
    }

    /// <summary>
    /// Create a single page from the load screen prefab, page number starts from 0
    /// </summary>
    /// <param name="pageNumber"></param>
    private void CreatePage(int pageNumber) {
        GameObject page_obj = (GameObject)Instantiate(_loadScreenPrefab);
        page_obj.transform.SetParent(transform);
        page_obj.transform.localPosition = Vector3.zero;
        page_obj.transform.localScale = Vector3.one;
        page_obj.transform.localRotation = Quaternion.identity;

        LevelEditorLoadScreenManager page = page_obj.GetComponent<LevelEditorLoadScreenManager>();
        page._pageNumber = pageNumber;
        UpdatePage(page);

        // Only page 0 starts visible; the others are switched on by navigation.
        if (pageNumber > 0) {
            page_obj.SetActive(false);
        }
        pages.Add(page);
    }

    /// <summary>
    /// Only called internally.
    /// </summary>
    /// <param name="screenManager"></param>
    /// <returns></returns>
    private bool UpdatePage(LevelEditorLoadScreenManager screenManager) {
        if (screenManager) {
            int buttonsPerPage = GetButtonsPerPage(screenManager);
            // The range starts at pageNumber * 8 and takes at most 8 entries, so the last page
            // holds the remainder. With 19 levels, page 2 gets entries 16 to 18.
            if (buttonsPerPage > 0) screenManager.SetLevels(LevelsFilteredByShowPublishedOrShowLocal.GetRange(screenManager._pageNumber * ButtonsPerPage, buttonsPerPage < ButtonsPerPage ? buttonsPerPage : ButtonsPerPage));
            else screenManager.SetLevels(new List<LevelLoader>());
            return screenManager.LevelCount > 0;
        } else return false;
    }

    private int GetButtonsPerPage(LevelEditorLoadScreenManager screenManager) {
        // Can be zero or negative for pages past the end of the filtered list; UpdatePage then
        // gives that page an empty list.
        return LevelsFilteredByShowPublishedOrShowLocal.Count - (screenManager._pageNumber * ButtonsPerPage);
    }

    /// <summary>
    /// Update pages refreshes level names to be displayed in a pre-shown page. Typically used for after loading or unloading levels. Page count and level order are not affected.
    /// </summary>
    public void UpdatePages(int startPage) {
        for (int count = startPage; count < pages.Count; count++) {
            // A page that ends up with no levels causes the last page to be dropped and, if it is
            // the start page, a step back one page. The first page is never removed.
            if (!UpdatePage(pages[count].GetComponent<LevelEditorLoadScreenManager>())) {
                if (pages.Count > 1) {
                    pages.RemoveAt(pages.Count - 1);
                }
                if (pages.Count > 0 && count == startPage) {
                    PrevPage();
                }
            }
        }
    }

    /// <summary>
    /// on enable should refresh pages
    /// </summary>
    public void OnEnable() {
        RefreshPages();
    }

    /// <summary>
    /// Rather than using int.parse, which will throw an exception which adds overhead, we check if the string contains a number
    /// </summary>
    /// <param name="one"></param>
    /// <param name="two"></param>
    /// <returns></returns>
    private int CompareByFilename(LevelLoader one, LevelLoader two) {
        LevelNameComparison[] comparisons = new LevelNameComparison[2] { new LevelNameComparison(one.Name), new LevelNameComparison(two.Name) };
        // Takes the last character of " - ", so the split delimiter is a single space, not the
        // whole " - " separator.
        char delimiter = " - "[" - ".Length - 1];
        for (int i = 0; i < 2; i++) {
            string[] split = comparisons[i].filename.Split(new char[] { delimiter, '.' }, StringSplitOptions.RemoveEmptyEntries);
            GDbg.assert(split.Length >= 2, "Invalid file name in comparison function.");
            comparisons[i].length = comparisons[i].filename.Length;
            // length becomes the name without ".json"; when a number is found it shrinks further
            // to the base name. For "Level - 12.json" (15 chars): 15 - 5 - 2 - 3 = 5, giving
            // "Level".
            comparisons[i].length -= ".json".Length;
            // The next-to-last token is the one before the extension, so "Level - 3.json" yields 3
            // and "Level.json" yields "Level", which fails to parse and leaves containsNumber
            // false.
            if (int.TryParse(split[split.Length - 2], out int number)) {
                comparisons[i].number = number;
                comparisons[i].length -= split[split.Length - 2].Length;
                if (comparisons[i].filename.Contains(" - ")) {
                    comparisons[i].length -= " - ".Length;
                }
                comparisons[i].containsNumber = true;
            }
        }

        // Names are compared by number only when both share the same base; otherwise plain string
        // order applies, which would put "Level - 10" before "Level - 2".
        if (comparisons[0].length == comparisons[1].length && comparisons[0].filename.Substring(0, comparisons[0].length) == comparisons[1].filename.Substring(0, comparisons[1].length)) {
            if (comparisons[0].containsNumber && comparisons[1].containsNumber) {
                // Subtraction is used as the sign of the result; the numbers come from
                // int.TryParse.
                return comparisons[0].number - comparisons[1].number;
            } else {
                // With equal bases and only one numbered name, the unnumbered one sorts first, so
                // "Level.json" precedes "Level - 1.json".
                return comparisons[0].containsNumber == comparisons[1].containsNumber ? 0 : (comparisons[0].containsNumber ? 1 : -1);
            }
        } else return one.Name.CompareTo(two.Name);
    }

    public int GetSelectedButtonIndex() {
        return Helpers.IsNotNull(_currentPage) ? _currentPage.GetSelectedButtonIndex() : 0;
    }

    public void HighlightButton(int selected, int fallbackSelectionIndex = 0) {
        if (Helpers.IsNotNull(_currentPage))
            _currentPage.HighlightButton(selected, fallbackSelectionIndex);
    }

    private IEnumerator PrependAutoSaveLevelLoader() {
        _levels.RemoveAll(l => l.OriginatedFromAutosave);
        if (Helpers.IsNotNull(_autoSave)) {
            var loaderCR = this.StartCoroutine<LevelLoader>(_autoSave.LoadAutoSaveAsync());
            yield return loaderCR.Routine;
            var loader = loaderCR.Value;
            if (loader != null && loader.IsValid) {
                _levels.Insert(0, loader);
            }
        }
    }

    public IEnumerator UpdatePageCacheAsync() {
        // The selection is captured before the rebuild so GoToPage can restore it on the same
        // page.
        int selectedButtonIndex = GetSelectedButtonIndex();
        IFileEnumerateAsync fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, "*.json", false);
        while (!fileEnumerateAsync.Finished) {
            yield return _waitForEndOfFrame;
        }

        // When enumeration fails, the existing cache is kept and only re-sorted.
        if (fileEnumerateAsync.Success) {
            List<string> cache_update = new List<string>(fileEnumerateAsync.Entries);
            // Walks backwards so RemoveAt does not skip entries. Entries that are gone from disk
            // or flagged for refresh are dropped; refreshed ones are reloaded below because their
            // names stay in cache_update.
            for (int i = _levels.Count - 1; i >= 0; i--) {
                bool exists = cache_update.Contains(_levels[i].Name);
                if (!exists || _levels[i].Refresh) {
                    _levels.RemoveAt(i);
                } else {
                    cache_update.Remove(_levels[i].Name);
                }
            }

            foreach (string file in cache_update) {
                MonoBehaviorExtensions.Coroutine<LevelLoader> createLevelLoader = this.StartCoroutine<LevelLoader>(LevelLoader.CreateLevelLoaderFromFile(file, "..."));
                yield return createLevelLoader.Routine;
                LevelLoader loader = createLevelLoader.Value;

                if (loader != null && loader.IsValid) {
                    _levels.Add(loader);
                }
                yield return _waitForEndOfFrame;
            }

        }

        // Sorting happens before the autosave is prepended so the autosave stays at index 0, ahead
        // of the sorted levels.
        _levels.Sort(new Comparison<LevelLoader>(CompareByFilename));
        // An earlier autosave entry is removed from the static list before inserting again.
        yield return PrependAutoSaveLevelLoader();

        UpdatePageNumbers();
        CheckforNewPages();
        // With no pages, the clamp range is 0 to -1, which Mathf.Clamp resolves to 0.
        currentPageNum = Mathf.Clamp(currentPageNum, 0, pages.Count - 1);
        if (pages.Count > 0) {
            UpdatePage(pages[currentPageNum]);
        }
        GoToPage(currentPageNum, selectedButtonIndex);
    }
    public void OnDisable() {
        // _currentPage is only assigned once pages exist.
        if (Helpers.IsNotNull(_currentPage))
            _currentPage.gameObject.SetActive(false);
        currentPageNum = 0;
    }

    /// <summary>
    /// Return the total number of pages 
    /// </summary>
    /// <returns></returns>
    public int GetNumberOfPages() {
        return pages.Count;
    }
    /// <summary>
    /// Change the current page to the next page
    /// </summary>
    public void NextPage() {
        int newPage = currentPageNum + 1;
        if (newPage < pages.Count) {
            _currentPage.gameObject.SetActive(false);
            _currentPage = pages[newPage];
            currentPageNum = newPage;
            UpdatePage(_currentPage);
            _currentPage.gameObject.SetActive(true);
            _resumePageNumber = currentPageNum;
        }
    }

    /// <summary>
    /// Change the current page to the previous page
    /// </summary>
    public void PrevPage() {
        int newPage = currentPageNum - 1;
        if (newPage >= 0 && pages[newPage] != null) {
            _currentPage.gameObject.SetActive(false);
            _currentPage = pages[newPage];
            currentPageNum = newPage;
            UpdatePage(_currentPage);
            _currentPage.gameObject.SetActive(true);
            _resumePageNumber = currentPageNum;
        }
    }

    /// <summary>
    /// Changes to the page with the specified index
    /// </summary>
    /// <param name="index"></param>
    public void GoToPage(int index, int fallbackSelectionIndex = 0) {
        if (Helpers.IsNull(pages) || Helpers.IsNull(_currentPage) || pages.Count == 0) return;
        index = Mathf.Clamp(index, 0, pages.Count - 1);
        // If we're trying to go to the same page as the one we are already showing result after refreshing pages then we keep our current button selection
        bool samePage = index == currentPageNum;
        // The selected index is read before switching and clamped to the number of levels on the
        // target page, so it cannot point past a short last page.
        int remainderButton = _currentPage.GetSelectedButtonIndex();
        LevelEditorLoadScreenManager nextPage = pages[index];
        remainderButton = Mathf.Clamp(remainderButton, 0, GetButtonsPerPage(nextPage) - 1);
        // When the page does not change, only the highlight is restored and visibility is left as
        // it is.
        if (samePage && _currentPage == pages[index]) {
            _currentPage.HighlightButton(remainderButton, fallbackSelectionIndex);
            return;
        }
        _currentPage.gameObject.SetActive(false);
        _currentPage = nextPage;
        currentPageNum = index;
        _currentPage.gameObject.SetActive(true);
        _resumePageNumber = currentPageNum;
        if (samePage) {
            _currentPage.HighlightButton(remainderButton, fallbackSelectionIndex);
        } else {
            // Moving to a different page always selects the first button.
            _currentPage.HighlightButton(0, 0);
        }
    }

    /// <summary>
    /// Reset all the pages, and will also refresh the levels. This is useful if we are returning to this page from the viewport and we've deleted a level or created a level.
    /// </summary>
    public void RefreshPages() {
        StartCoroutine(RefreshPagesAsync());
    }

    private IEnumerator RefreshPagesAsync() {
        yield return UpdatePageCacheAsync();
        CreatePages();
        // On returning to the editor, the last page navigated to is shown; otherwise the current
        // page number is used, which OnDisable resets to 0.
        GoToPage(LevelEditorOptionsSingleton.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnSuccess ? _resumePageNumber : currentPageNum);
    }
    /// <summary>
    /// Check to see if new pages need to be added or destroyed after updating the pages.
    /// </summary>
    public void CheckforNewPages() {
        if (page_numbers > pages.Count) {
            // Need new pages added
            for (int i = pages.Count; i < page_numbers; i++) {
                CreatePage(i);
            }
        } else if (page_numbers < pages.Count) {
            // Need pages destroyed since there's not enough values to fill up those pages, and we don't want to error if we try to generate the list
            for (int i = pages.Count - 1; i >= page_numbers; i--) {
                // Page 0 is kept even when page_numbers is 0, matching the clamp in
                // UpdatePageNumbers.
                if (i == 0) continue; // We never destroy the first page since it's special
                Destroy(pages[i].gameObject);
                pages.RemoveAt(i);
            }
        }
    }
}
