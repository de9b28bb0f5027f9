/*
 * Shows up to seven squad score rows from a pool built in Awake. Show activates the content, plays
 * the appear tween and fetches all squad scores with localised strings. UpdateScoreUI can swap in
 * random test scores when a debug flag is on. It then replaces the list with the ordering
 * ClientSquadManager builds around the given squad. Rows are filled in that key order up to seven,
 * and activation is fixed afterwards in one pass, touching only rows whose state must change.
 */
using System.Collections.Generic;
using BrisaRa.Tweening;
using FGDebug;
using UnityEngine;

public class SquadScoreListViewModel : MonoBehaviour {
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private AppearTween _appearTween;

    [SerializeField]
    private GameObject _contentUI;
    [SerializeField]
    private GameObject _squadScoreEntryPrefab;
    /// <summary>
    /// Filled automatically with the first LocalisedStrings instance when left unassigned; passed
    /// to ClientSquadManager to build the position strings.
    /// </summary>
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings;

    private const int MaxNumberOfSquadScoresToShow = 7;
    /// <summary>
    /// Sized once from the constant; Awake fills all seven slots before any update.
    /// </summary>
    private SquadScoreEntryViewModel[] _entriesViewModels = new SquadScoreEntryViewModel[MaxNumberOfSquadScoresToShow];

    public bool IsActive { get { return _contentUI.activeSelf; } }

    private void Awake() {
        for (int i = 0; i < MaxNumberOfSquadScoresToShow; i++) {
            // Rows start inactive and must carry a SquadScoreEntryViewModel for later SetData
            // calls to work.
            GameObject go = Instantiate(_squadScoreEntryPrefab, _contentUI.transform);
            go.SetActive(false);
            _entriesViewModels[i] = go.GetComponent<SquadScoreEntryViewModel>();
        }
    }

    public bool ShouldUpdate() {
        return _contentUI.activeSelf;
    }

    public void UpdateScoreUI(SortedList<int, ClientSquadManager.SquadScoreEntryUI> squadsScoresUI, uint squadId) {
        // Debug override: the caller's list is discarded and replaced by generated scores for six
        // squads.
        if (GlobalDebug.DebugSquadScoresUI) {
            squadsScoresUI = ClientSquadManager.Instance.GetAllSquadsScoresForUI(6, ClientSquadManager.Instance.GetRandomTestScores(), _localisedStrings);
        }

        // The displayed rows follow the key order of the list this call returns for squadId, not
        // the caller's original list.
        squadsScoresUI = ClientSquadManager.Instance.GetSquadScoresOrderedAroundLocalSquad(squadsScoresUI, squadId);
        
        // set up the data for the entries
        int entriesUsed = 0;
        // Rows are filled without being hidden first; EnableSquadScoreGameObjectsBeforeCutoff
        // settles visibility afterwards.
        foreach (var entry in squadsScoresUI) {
            _entriesViewModels[entriesUsed].SetData(entry.Value, squadId);
            entriesUsed++;
            if (entriesUsed >= MaxNumberOfSquadScoresToShow) {
                break;
            }
        }

        //enable all the gos before the entriesUsed cutoff, and disable the rest
        EnableSquadScoreGameObjectsBeforeCutoff(entriesUsed);
    }

    public void Show(uint squadId) {
        _contentUI.SetActive(true);
        _canvasGroup.alpha =0.0f;
        _appearTween.Play();
        SortedList<int, ClientSquadManager.SquadScoreEntryUI> squadsScoreUI = ClientSquadManager.Instance.GetAllSquadsScoresForUI(_localisedStrings);
        UpdateScoreUI(squadsScoreUI, squadId);
    }

    private void EnableSquadScoreGameObjectsBeforeCutoff(int positionCutoff) {
        // The length check keeps a cutoff above seven from indexing past the pool. With cutoff 3,
        // rows 0–2 are switched on and rows 3–6 off. Rows already in the right state are skipped,
        // so an unchanged list causes no SetActive calls.
        for (int i = 0; i < positionCutoff && i < _entriesViewModels.Length; i++) {
            if (_entriesViewModels[i].gameObject.activeSelf == false) {
                _entriesViewModels[i].gameObject.SetActive(true);
            }
        }
        for (int i = positionCutoff; i < _entriesViewModels.Length; i++) {
            if (_entriesViewModels[i].gameObject.activeSelf == true) {
                _entriesViewModels[i].gameObject.SetActive(false);
            }
        }
    }
}
