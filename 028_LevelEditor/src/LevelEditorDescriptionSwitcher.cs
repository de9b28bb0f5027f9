/*
 * Shows localised title and description text in the level editor, using the inspector keys in
 * Start and changing later through the two public update methods. Each update resolves its key
 * through _localisedStrings and writes only while the LevelEditorManagerProxy singleton exists and
 * the target text field is assigned; otherwise the text keeps its current value.
 */
using TMPro;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorDescriptionSwitcher : MonoBehaviour
{
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] private LocalisedStrings _localisedStrings;
    [SerializeField] private TextMeshProUGUI  _title;
    [SerializeField] private TextMeshProUGUI  _description;
    [SerializeField] private string           _initialTitleKey = "wle_mode_1";
    [SerializeField] private string           _initialDescKey  = "wle_mode_info_1";

    private void Awake()
    {
    }


    private void Start()
    {
        UpdateLocTitle(_initialTitleKey);
        UpdateLocDescription(_initialDescKey);
    }

    public void UpdateLocTitle(string titleKey)
    {
        if (MIVAREX.Utility.Singleton<FG.Common.LevelEditorManagerProxy>.Instance.IsNotNull())
        {
            if (_title.IsNotNull())
            {
                _title.text = _localisedStrings.GetString(titleKey);
            }
        }
    }

    public void UpdateLocDescription(string descKey)
    {
        if (MIVAREX.Utility.Singleton<FG.Common.LevelEditorManagerProxy>.Instance.IsNotNull())
        {
            if (_description.IsNotNull())
            {
                _description.text = _localisedStrings.GetString(descKey);
            }
        }
    }
}
