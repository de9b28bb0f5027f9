/*
 * Switches the level hub between a main page and two sub-pages (local and published levels) by
 * activating one page object and tracking which is open with three flags. OpenLocal and
 * OpenPublished work only from the main page and update the navigation prompts. MenuBack either
 * hands control back to the main menu or returns from a sub-page to the main page.
 */
using UnityEngine;
using MIVAREX.Utility;
using FG.Common;

/// <summary>
///  Class that handles toggling the pages of the Online/Editor Level Editing Hub sub menu.
/// </summary>
public class LevelEditorLevelHubManager : MonoBehaviour
{

  [SerializeField]
  GameObject m_mainPage;

  [SerializeField]
  GameObject m_localLevels;

  [SerializeField]
  GameObject m_publishedLevels;

  /// <summary>
  /// Each page switch sets the flag of the page it opens and clears the flag of the page it leaves.
  /// </summary>
  bool b_mainPageOpen = true;
  bool b_localPageOpen = false;
  bool b_publishPageOpen = false;

  [Header("Menu References")]

  [SerializeField]
  LevelEditorMainMenuHandler m_mainMenu;

  /// <summary>
  /// Re-enabling the hub while a sub-page was last open resets it to the main page and input map.
  /// </summary>
  private void OnEnable()
  {
    if (!b_mainPageOpen)
    {
      OpenMain();
      RewiredManager.Instance.SetActiveMap(1, 0, false, false);
    }
  }

  public void OpenMain()
  {
    if (m_mainPage)
    {
      m_mainPage.SetActive(true);
      m_localLevels.SetActive(false);
      m_publishedLevels.SetActive(false);
      b_mainPageOpen = true;
      b_localPageOpen = false;
      b_publishPageOpen = false;
      LevelEditorNavigationUIController.Instance.ShowScreenPrompts(LE_ScreenMode.Submenu,
          false);
    }
  }

  /// <summary>
  /// Switches to the local page without the main-page check, the sound or the prompt update that
  /// OpenLocal adds.
  /// </summary>
  public void ExpressOpenLocal()
  {
    m_mainPage.SetActive(false);
    m_localLevels.SetActive(true);
    b_localPageOpen = true;
    b_mainPageOpen = false;
  }

  public void OpenLocal()
  {
    if (b_mainPageOpen)
    {
      if(m_localLevels)
      {
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
        ExpressOpenLocal();
        LevelEditorNavigationUIController.Instance.ShowScreenPrompts(LE_ScreenMode.SubMenuLoad,
            false);
      }
    }
  }

  public void OpenPublished()
  {
    if (b_mainPageOpen)
    {
      if(m_publishedLevels)
      {
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
        m_mainPage.SetActive(false);
        m_publishedLevels.SetActive(true);
        b_publishPageOpen = true;
        b_mainPageOpen = false;
        LevelEditorNavigationUIController.Instance.ShowScreenPrompts(LE_ScreenMode.SubMenuLoad,
            false);
      }
    }
  }

  /// <summary>
  /// From the main page this defers to the main menu; from a sub-page it hides that page and
  /// returns to the main page. Flags are cleared before OpenMain, so the later checks in this
  /// method do not fire again.
  /// </summary>
  public void MenuBack()
  {
    if (m_mainMenu && b_mainPageOpen)
    {
      m_mainMenu.MenuBack();
    }

    if (m_localLevels && b_localPageOpen)
    {
      m_localLevels.SetActive(false);
      b_localPageOpen = false;
      RewiredManager.Instance.SetActiveMap(1, 0, false, false);
      OpenMain();
    }

    if (m_publishedLevels && b_publishPageOpen)
    {
      m_publishedLevels.SetActive(false);
      b_publishPageOpen = false;
      RewiredManager.Instance.SetActiveMap(1, 0, false, false);
      OpenMain();
    }
  }
}
