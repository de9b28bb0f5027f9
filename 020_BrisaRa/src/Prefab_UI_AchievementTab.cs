/*
 * One row in the achievements list. It shows the icon, localized title and description, unlock
 * date and locked/unlocked graphics, and toggles a highlight when selected. Hovering forwards
 * selection to the input handler, so SetInputHandler must be called first. Lock state is a plain
 * flag: UnlockAchievement and ResetAchievement also swap the graphics, while the
 * IsAchievementLocked setter changes only the flag.
 */
using FG.Common;
using FG.Common.CMS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MIVAREX.Utility;

public class Prefab_UI_AchievementTab : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private TextMeshProUGUI _achievementTitle = default;
    [SerializeField] private TextMeshProUGUI _achievementDescription = default;
    [SerializeField] private GameObject _achievementLockedGraphic = default;
    [SerializeField] private GameObject _achievementUnlockedGraphic = default;
    [SerializeField] private TextMeshProUGUI _unlockDateTime = default;
    [SerializeField] private TextMeshProUGUI _unlockStats = default;
    [SerializeField] private GameObject _achievementHiglight = default;
    [SerializeField] private Image _achievementIcon = default;

    [SerializeField] private LocalisedStaticLabel _titleLocalisedStaticLabel = null;
    [SerializeField] private LocalisedStaticLabel _descriptionLocalisedStaticLabel = null;

    /// <summary>
    /// Starts locked, but the graphics are not set until UnlockAchievement or ResetAchievement
    /// runs.
    /// </summary>
    private bool _achievementLocked = true;
    private BrisaRa.AchievementsScreenInputHandler _inputHandler;

    public bool IsAchievementLocked 
    { 
        get { return _achievementLocked; } 
        set { _achievementLocked = value; } 
    }

    public void SetInputHandler(BrisaRa.AchievementsScreenInputHandler inputHandler)
    {
        _inputHandler = inputHandler;
    }

    public void OnSelected()
    {
        _achievementHiglight.SetActive(true);
    }

    public void OnDeselected()
    {
        _achievementHiglight.SetActive(false);
    }

    public Sprite GetAchievementIcon()
    {
        return _achievementIcon.sprite;
    }

    public string GetAchievementTitle()
    {
        return _achievementTitle.text;
    }


    public void SetAchievementData(AchievementManager.AchievementData data)
    {
        _achievementIcon.sprite = data.achievementIcon;

        // ChangeKey is called after each override is assigned, so the label uses the new key.
        _titleLocalisedStaticLabel.SwitchOverride = data.titleKey;
        _titleLocalisedStaticLabel.ChangeKey();
        _descriptionLocalisedStaticLabel.SwitchOverride = data.descriptionKey;
        _descriptionLocalisedStaticLabel.ChangeKey();

        // en-US shows the month first; every other locale shows the day first. Both use a
        // two-digit year and a 12-hour clock with AM/PM.
        switch (Localisation.LocalisationUtils.LocaleCode)
        {
            case "en-US":
                _unlockDateTime.text = data.unlockDateTime.ToString("MM/dd/yy hh:mm tt");
                break;
            default:
                _unlockDateTime.text = data.unlockDateTime.ToString("dd/MM/yy hh:mm tt");
                break;
        }
    }

    public bool IsLocked()
    {
        return _achievementLocked;
    }

    public void UnlockAchievement()
    {
        // Acts only while locked, so the graphics swap and the log happen once until a reset.
        if (_achievementLocked)
        {
            _achievementLocked = false;
            _achievementUnlockedGraphic.SetActive(true);
            _achievementLockedGraphic.SetActive(false);

            Debug.Log(_achievementTitle.text + " Achievement Unlocked");
        }
    }

    public void ResetAchievement()
    {
        _achievementLocked = true;
        _achievementLockedGraphic.SetActive(true);
        _achievementUnlockedGraphic.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover is ignored while the mouse is locked, so a locked cursor resting over a row does
        // not change the selection.
        if (CursorManager.Instance.IsMouseLocked)
        {
            return;
        }
        _inputHandler.SelectElementWithMouse(this);
    }
}
