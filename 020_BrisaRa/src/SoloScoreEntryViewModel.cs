/*
 * Fills one row of the solo score list from a SoloScoreManager.SoloScoreEntryUI. The row shows the
 * position string and points, exactly one of three icons, and one text colour. SetData expects
 * that entry type: the `as` cast yields null for any other object, and the first field read then
 * throws. Icon and colour are chosen by fixed priority chains, with the first place winning over
 * every other case.
 */
using FG.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SoloScoreEntryViewModel : Rennelor.Tools.MVVM.ViewModel {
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
    /// netId identifies the viewing player; it only affects colour, never the icon.
    /// </summary>
    public void SetData(object data, MIVAREXNetID netId) {
        var soloScoreUI = data as SoloScoreManager.SoloScoreEntryUI;
        _positionLabel.text = soloScoreUI.positionString;
        _pointsLabel.text = soloScoreUI.points.ToString();
        SetIcon(soloScoreUI);
        SetColor(soloScoreUI, netId);
    }

    private void SetIcon(SoloScoreManager.SoloScoreEntryUI soloScoreUI) {
        // First match wins, and each branch activates one icon and deactivates the other two.
        // Position 0 shows the star even when the danger flag is set. The tie-eliminated flag
        // beats the danger flag, and rows with neither flag fall to the empty icon.
        if (soloScoreUI.position == 0) {
            _starIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _emptyIcon.SetActive(false);
        } else if (soloScoreUI.isInTieEliminatedPosition) {
            _emptyIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _starIcon.SetActive(false);
        } else if (soloScoreUI.isInDangerPosition) {
            _dangerIcon.SetActive(true);
            _starIcon.SetActive(false);
            _emptyIcon.SetActive(false);
        } else {
            _emptyIcon.SetActive(true);
            _dangerIcon.SetActive(false);
            _starIcon.SetActive(false);
        }
    }

    private void SetColor(SoloScoreManager.SoloScoreEntryUI soloScoreUI, MIVAREXNetID netId) {
        // Position 0 takes the winning colour even for the local player; only lower rows can get
        // the local-player colour.
        if (soloScoreUI.position == 0) {
            _positionLabel.color = _winningTextColor;
            _pointsLabel.color = _winningTextColor;
        } else if (soloScoreUI.netId == netId) {
            _positionLabel.color = _localPlayerTextColor;
            _pointsLabel.color = _localPlayerTextColor;
        } else {
            _positionLabel.color = _defaultTextColor;
            _pointsLabel.color = _defaultTextColor;
        }
    }
}
