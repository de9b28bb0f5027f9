/*
 * Fills one lap row of a time attack result: the lap time, a title, an optional split time and a
 * danger icon.
 */
using Levels.TimeAttack;
using Rennelor.Tools.Utils;
using TMPro;
using UnityEngine;

public class TimeAttackEndOfRunLapDisplay : MonoBehaviour
{
    [SerializeField] 
    private TextMeshProUGUI _largeTitleText;
    [SerializeField]
    private TextMeshProUGUI _lapTimeText;
    [SerializeField]
    private TextMeshProUGUI _splitText;
    [SerializeField]
    private GameObject _dangerIcon;

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings;

    public void Setup(float lapTime, float? splitTime, string largeTitleText, bool inDanger)
    {
        _lapTimeText.SetText(UIUtils.CreateTimeText(lapTime));
        _largeTitleText.SetText(largeTitleText);

        // A null split hides the split text entirely. A split that the time attack manager treats
        // as zero shows the localised no-difference string instead of a time.
        _splitText.gameObject.SetActive(splitTime != null);

        if (splitTime != null)
        {
            if (TimeAttackManager.IsTimeZero((float)splitTime))
            {
                _splitText.SetText(_localisedStrings.GetString("timeattack_no_difference"));
            }
            else
            {
                bool isPositive = (float)splitTime > 0;
                _splitText.SetText(CreateSplitTimeText((float)splitTime, isPositive));
            }   
        }

        _dangerIcon.SetActive(inDanger);
    }

    string CreateSplitTimeText(float splitTime, bool isPositive)
    {
        // Positive splits count as slower and get a "+ " prefix, while negative splits use the
        // faster string with nothing added here. Example: a split of 1.5 becomes "+ " followed by
        // the formatted 1.5, placed into the slower format.
        string slowerOrFasterString = _localisedStrings.GetString(isPositive ? "timeattack_split_result_slower" : "timeattack_split_result_faster");
        string formattedTimeString  = (isPositive ? "+ " : "") + UIUtils.CreateTimeText(splitTime);
        return string.Format(slowerOrFasterString, formattedTimeString);
    }
}
