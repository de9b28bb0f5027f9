using UnityEngine;

/// <summary>
/// Used to enable or disable a gameobject if  the current language selected isn't matched with the corresponding parameter.
/// </summary>
public class DisableIfNotLanguage : MonoBehaviour
{
    [SerializeField]
    private string _languageCode = "ja";

    private void OnEnable()
    {
        CheckVisibility();
    }

    public void CheckVisibility()
    {
        bool showLocalizedText = false;

        // Exact, case-sensitive match against the language code; any other language hides the
        // object.
        if (Localisation.LocalisationUtils.LanguageCode == _languageCode)
        {
            showLocalizedText = true;
        }
        // Deactivating here means OnEnable will not run again on its own; something else must
        // re-enable the object or call CheckVisibility after a language change.
        this.gameObject.SetActive(showLocalizedText);
    }
}
