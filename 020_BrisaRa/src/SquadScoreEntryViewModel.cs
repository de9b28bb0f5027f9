/*
 * Fills one row of the squad score list from a ClientSquadManager.SquadScoreEntryUI. The row shows
 * the position string and points, exactly one of three icons, and one text colour. SetData needs
 * that entry type, since the `as` cast gives null for anything else. Unlike the solo row, the
 * first place shows the star only when it is not in danger. Colour highlights the row whose squad
 * id matches the given target squad.
 */
using FG.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SquadScoreEntryViewModel : Rennelor.Tools.MVVM.ViewModel {
    [SerializeField]
    private TextMeshProUGUI _positionLabel;
    [SerializeField]
    private TextMeshProUGUI _pointsLabel;
    [SerializeField]
    private GameObject _dangerIcon;
    [SerializeField]
    private GameObject _starIcon;
    [SerializeField]
    private GameObject _emptyIcon;

    [SerializeField]
    private Color _defaultTextColor;
    [SerializeField]
    private Color _winningTextColor;
    [SerializeField]
    private Color _localPlayerTextColor;

    /// <summary>
    /// targetSquadId only affects colour.
    /// </summary>
    public void SetData(object data, uint targetSquadId) {
        var squadScoreUI = data as ClientSquadManager.SquadScoreEntryUI;
        _positionLabel.text = squadScoreUI.positionString;
        _pointsLabel.text = squadScoreUI.points.ToString();
        SetIcon(squadScoreUI);
        SetColor(squadScoreUI, targetSquadId);
    }

    private void SetIcon(ClientSquadManager.SquadScoreEntryUI squadScoreUI) {
        // First match wins, and each branch leaves one icon active. A squad at position 0 flagged
        // in danger skips the star and falls through. It then gets the empty icon if
        // tie-eliminated, else the danger icon.
        if (squadScoreUI.position == 0 && !squadScoreUI.isInDangerPosition) {
            _starIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _emptyIcon.SetActive(false);
        } else if (squadScoreUI.isInTieEliminatedPosition) {
            _emptyIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _starIcon.SetActive(false);
        } else if (squadScoreUI.isInDangerPosition) {
            _dangerIcon.SetActive(true);
            _starIcon.SetActive(false);
            _emptyIcon.SetActive(false);
        } else {
            _emptyIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _starIcon.SetActive(false);
        }
    }

    private void SetColor(ClientSquadManager.SquadScoreEntryUI squadScoreUI, uint targetSquadId) {
        // Position 0 gets the winning colour regardless of its danger flag or whether it is the
        // target squad.
        if(squadScoreUI.position == 0) {
            _positionLabel.color = _winningTextColor;
            _pointsLabel.color = _winningTextColor;
        } else if(squadScoreUI.squadId == targetSquadId) {
            _positionLabel.color = _localPlayerTextColor;
            _pointsLabel.color = _localPlayerTextColor;
        } else {
            _positionLabel.color = _defaultTextColor;
            _pointsLabel.color = _defaultTextColor;
        }
    }
}
