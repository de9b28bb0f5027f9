/*
 * Displays up to four solo score rows from a pool built once in Awake. UpdateScoreUI hides every
 * pooled row, then fills and shows rows in the sorted list's key order, stopping at four. Show
 * activates the content, resets the canvas group alpha, plays the appear tween and fills the rows.
 * Hide zeroes the alpha and deactivates the content, and IsActive and ShouldUpdate both report
 * whether the content is active.
 */
using System.Collections.Generic;
using FG.Common;
using BrisaRa.Tweening;
using UnityEngine;

public class SoloScoreListViewModel : MonoBehaviour {
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private AppearTween _appearTween;

    [SerializeField]
    private GameObject _contentUI;
    [SerializeField]
    private GameObject _soloScoreEntryPrefab;
    private const int MaxNumberOfSoloScoresToShow = 4;
    /// <summary>
    /// Sized once from the constant; Awake fills every slot, so all methods assume four live rows.
    /// </summary>
    private SoloScoreEntryViewModel[] _entriesViewModels = new SoloScoreEntryViewModel[SoloScoreListViewModel.MaxNumberOfSoloScoresToShow];
    public bool IsActive { get { return _contentUI.activeSelf; } }

    private void Awake() {
        for (int i = 0; i < SoloScoreListViewModel.MaxNumberOfSoloScoresToShow; i++) {
            // Rows start inactive under _contentUI. The prefab must carry a
            // SoloScoreEntryViewModel or the slot stays null and later updates throw.
            GameObject go = Instantiate(_soloScoreEntryPrefab, _contentUI.transform);
            go.SetActive(false);
            _entriesViewModels[i] = go.GetComponent<SoloScoreEntryViewModel>();
        }
    }

    public bool ShouldUpdate() {
        return _contentUI.activeSelf;
    }

    public void UpdateScoreUI(SortedList<int, SoloScoreManager.SoloScoreEntryUI> soloScoresUI, MIVAREXNetID netId) {
        //Disable all entries, then enable them progressively
        for (int i = 0; i < _entriesViewModels.Length; i++) {
            _entriesViewModels[i].gameObject.SetActive(false);
        }

        int entriesUsed = 0;
        // SortedList enumerates by ascending key, so the lowest keys take the top rows. With 6
        // entries, rows 0–3 get the first four and the last two are dropped. With 2 entries, rows
        // 2 and 3 stay hidden.
        foreach (var entry in soloScoresUI) {
            _entriesViewModels[entriesUsed].SetData(entry.Value, netId);
            _entriesViewModels[entriesUsed].gameObject.SetActive(true);
            entriesUsed++;
            if (entriesUsed >= SoloScoreListViewModel.MaxNumberOfSoloScoresToShow) {
                break;
            }
        }
    }

    public void Hide() {
        _canvasGroup.alpha = 0.0f;
        _contentUI.SetActive(false);
    }

    public void Show(SortedList<int, SoloScoreManager.SoloScoreEntryUI> soloScoresUI, MIVAREXNetID netId) {
        _contentUI.SetActive(true);
        // The content is activated before the tween plays and the rows are filled.
        _canvasGroup.alpha = 0.0f;
        _appearTween.Play();
        UpdateScoreUI(soloScoresUI, netId);
    }
}
