/*
 * Toast for an unlocked achievement that survives scene loads and hides itself after a set time.
 * Initialise sets the icon and label key, and ActivateToast shows the menu. Update starts a timer
 * coroutine on the first frame the menu is visible, and that coroutine hides it again.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Prefab_UI_AchievementToast : MonoBehaviour
{
    public struct ToastData
    {
        public Sprite achievementIcon;
        public string achievementNameCMSKey;
    }

    [SerializeField] private GameObject _toastMenu = default;
    [SerializeField] private Image _achievementIcon = default;
    [SerializeField] private TextMeshProUGUI _achievementName = default;
    [SerializeField] private LocalisedStaticLabel _localisedStaticLabel = null;
    [SerializeField] private float _toastTimeoutInSeconds = default;

    private float _currentTime = 0;
    private bool _timerActive = false;


    public void OnEnable()
    {
        // Runs on every enable and keeps the object alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Initialise(ToastData data)
    {
        _achievementIcon.sprite = data.achievementIcon;
        _localisedStaticLabel.SwitchOverride = data.achievementNameCMSKey;
        _localisedStaticLabel.ChangeKey();
    }


    public void ActivateToast()
    {
        Debug.Log(_achievementName.text + " Toast activated");
        _toastMenu.SetActive(true);
    }

    public bool IsActive()
    {
        return _toastMenu.activeSelf;
    }

    public void Update()
    {
        // _timerActive ensures only one timer coroutine runs for each showing of the toast.
        if (_toastMenu.activeSelf && !_timerActive)
        {
            StartCoroutine(ToastVisibleTimer());
        }
    }

    private IEnumerator ToastVisibleTimer()
    {
        _timerActive = true;
        _currentTime = Time.time;

        // Uses scaled Time.time. For example, with a timeout of 3 started at time 10, the menu
        // hides on the first frame at or after time 13.
        yield return new WaitWhile(() => (Time.time - _currentTime < _toastTimeoutInSeconds));

        _toastMenu.SetActive(false);
        _timerActive = false;
    }
}
