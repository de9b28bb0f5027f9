using UnityEngine;
using BrisaRa;
using BrisaRa.CatapultServices;
using FG.Common.CMS;

/// <summary>
/// Handles choosing the display language from the Level Editor menus.
/// </summary>
public class LevelEditorLanguageSelectController : MonoBehaviour
{
  [DefaultToFirstInstance(typeof(PlayerProfile))]
  [SerializeField]
  PlayerProfile _playerProfile;

  [SerializeField] private LevelEditorMainMenuHandler _mainMenu;

  private void Awake()
  {
  }

  // For some reason using the Language enum is not working, so we use an int.
  public void SelectLanguage(int language)
  {
    AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
    GraphicsSettings.Language chosenLanguage = (GraphicsSettings.Language)language;

    // Settings are applied and saved before content is reloaded so the reload picks up the new
    // language.
    _playerProfile.GraphicsSettings.LanguageSetting = chosenLanguage;
    _playerProfile.GraphicsSettings.ApplySettings();
    _playerProfile.GraphicsSettings.SaveSettings();

    CMSLoader.Instance.LoadPreLoginContent();
    CatapultServicesManager.Instance.UpdateLocalisationConfig();
    _mainMenu.OnLanguageSelectConfirm();
  }
}
