/*
 * One entry in a level list that binds a LevelLoader and shows its name and creation date across
 * unselected, selected and publishing label sets. SetState activates one of three state objects
 * (Featured, Published, Empty) and turns the toggle's interactivity on or off to match. A left
 * click asks the load screen manager to load the current level, provided a level is bound and the
 * entry is not marked broken.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Albenia.Framework;
using MIVAREX.Utility;

/// <summary>
/// Handles which buttons to show depending on the level selector mode.
/// </summary>
public class LevelEditorLoadButton : MonoBehaviour, IPointerClickHandler
{
  [Header("Unselected")]
  public UnityEngine.UI.Image _levelImageUnselected;
  public TextMeshProUGUI _levelNameUnselected;
  public TextMeshProUGUI _levelDateUnselected;

  [Header("Selected")]
  public UnityEngine.UI.Image _levelImageSelected;
  public TextMeshProUGUI _levelNameSelected;
  public TextMeshProUGUI _levelDateSelected;

  [Header("Publishing")]
  public UnityEngine.UI.Image _pub_levelImageSelected;
  public TextMeshProUGUI _pub_levelNameSelected;
  public TextMeshProUGUI _pub_levelDateSelected;
  public UnityEngine.UI.Image _pub_levelImageUnSelected;
  public TextMeshProUGUI _pub_levelNameUnSelected;
  public TextMeshProUGUI _pub_levelDateUnSelected;

  [SerializeField] private RectTransform PublishedFeaturedItemHighlight = null;
  [SerializeField] private RectTransform PublishedFeaturedItemBackground = null;

  [Header("Button States")]
  public GameObject _FeaturedState;
  public GameObject _EmptyState;
  public GameObject _publishedState;

  // Thumbnail sprite; it is destroyed together with its texture when the button goes away.
  Sprite _spriteToUse;

  public enum ButtonState
  {
    Featured,
    Published,
    Empty
  };
  /// <summary>
  /// The last state applied by SetState.
  /// </summary>
  public ButtonState buttonState;

  public LevelEditorLoadScreenManager _loadScreenManager;
  UICustomToggle _toggleGroup;
  /// <summary>
  /// When set, clicks do not load the level and SetName appends " - broken".
  /// </summary>
  public bool _broken = false;
  private LevelLoader _level = null;

  /// <summary>
  /// False when no level is bound.
  /// </summary>
  public bool OriginatedFromAutosave
  {
    get
    {
      return _level != null && _level.OriginatedFromAutosave;
    }
  }

  private void Awake()
  {
    _toggleGroup = GetComponent<UICustomToggle>();
  }

  public bool IsHighlighted()
  {
    return _toggleGroup.isOn;
  }

  public void Highlight()
  {
    _toggleGroup.Select();
    _toggleGroup.isOn = true;
  }

  /// <summary>
  /// Only the left button gets past this check, and a load is requested only when a manager is
  /// assigned, a level is bound and the button is not broken.
  /// </summary>
  public void OnPointerClick(PointerEventData data)
  {
    if (data.button == PointerEventData.InputButton.Right ||
        data.button == PointerEventData.InputButton.Middle)
    {
      return;
    }

    if (_loadScreenManager != null && !_broken && _level != null)
    {
      _loadScreenManager.LoadLevelUsingCurrentLevel();
    }
  }

  /// <summary>
  /// Gets the name of the level attached to this button.
  /// </summary>
  /// <returns>Name of the level itself.</returns>
  public string GetLevelName()
  {
    // Expects a bound level; _level is null after ClearButton.
    return _level.Name;
  }

  /// <summary>
  /// Returns the level attached to this particular level load button.
  /// </summary>
  public LevelLoader GetLevel()
  {
    return _level;
  }

  /// <summary>
  /// Returns the full path to this particular level load button.
  /// </summary>
  public string GetPath()
  {
    return _level.FullPath();
  }

  /// <summary>
  /// Unbinds the level and sets Empty, which disables the toggle. SetName("") keeps the previous
  /// unselected label text instead of blanking it.
  /// </summary>
  public void ClearButton()
  {
    _level = null;
    _levelImageSelected.sprite = null;
    _pub_levelImageSelected.sprite = null;
    SetName("");
    _levelDateSelected.text = "";
    _pub_levelDateSelected.text = "";
    SetState(ButtonState.Empty);
  }

  /// <summary>
  /// A null level falls through to ClearButton. The name and creation date are written to every
  /// label set; the visual state is not changed here.
  /// </summary>
  public void SetupButton(LevelLoader level)
  {
    _level = level;

    if (Helpers.IsNull(_level))
    {
      ClearButton();
      return;
    }

    SetName(level.Name);

    // The creation date is formatted as day/month/year, and the first space-separated part is
    // kept.
    var dateSplit = level.GetCreationTime.Date.ToString("dd/MM/yyyy").Split(' ');
    if (dateSplit.Length == 0)
    {
      GDbg.DebugLogError("Date format error.");
      return;
    }

    _levelDateUnselected.text = _levelDateSelected.text = _pub_levelDateSelected.text =
        _pub_levelDateUnSelected.text = dateSplit[0];
  }

  private void OnDestroy()
  {
    DisposeSprite();
  }

  /// <summary>
  /// Frees both the texture and the sprite, then clears the reference so that a second call does
  /// nothing.
  /// </summary>
  private void DisposeSprite()
  {
    if (Helpers.IsNotNull(_spriteToUse))
    {
      Destroy(_spriteToUse.texture);
      Destroy(_spriteToUse);
    }

    _spriteToUse = null;
  }

  /// <summary>
  /// Strips any directory and extension, so "Levels/Course.lvl" gives "Course". An empty result
  /// falls back to the current unselected label, and broken levels get a suffix.
  /// </summary>
  public void SetName(string nameIn = "")
  {
    string levelName = System.IO.Path.GetFileNameWithoutExtension(nameIn);

    if (levelName.Length == 0)
    {
      levelName = _levelNameUnselected.text;
    }

    if (_broken)
    {
      levelName += " - broken";
    }

    _levelNameUnselected.text = _levelNameSelected.text = _pub_levelNameSelected.text =
        _pub_levelNameUnSelected.text = levelName;
  }

  public void SetPublished()
  {
    SetState(ButtonState.Published);
  }

  /// <summary>
  /// Activates only the state object that matches the state and records it in buttonState. Empty
  /// also disables the toggle and its select sound; the other two states enable them.
  /// </summary>
  public void SetState(ButtonState state)
  {
    var toggle = GetComponent<UICustomToggle>();
    var toggleEffect = GetComponent<TweenOnToggleSubMenu>();

    if (Helpers.IsNotNull(toggleEffect))
    {
      toggleEffect.EnableSFXOnSelect(state != ButtonState.Empty);
    }

    switch (state)
    {
      case ButtonState.Featured:
        _FeaturedState.SetActive(true);
        _EmptyState.SetActive(false);
        _publishedState.SetActive(false);

        if (toggle)
        {
          toggle.enabled = true;
          toggle.interactable = true;
        }

        buttonState = ButtonState.Featured;
        break;
      case ButtonState.Empty:
        _EmptyState.SetActive(true);
        _FeaturedState.SetActive(false);
        _publishedState.SetActive(false);

        if (toggle)
        {
          toggle.enabled = false;
          toggle.interactable = false;
        }

        buttonState = ButtonState.Empty;
        break;
      case ButtonState.Published:
        _publishedState.SetActive(true);
        _FeaturedState.SetActive(false);
        _EmptyState.SetActive(false);

        if (toggle)
        {
          toggle.enabled = true;
          toggle.interactable = true;
        }

        // For Published, the tween effect's on and off targets are swapped to the published
        // highlight and background, but only when all three are present.
        if (toggleEffect && PublishedFeaturedItemBackground && PublishedFeaturedItemHighlight)
        {
          toggleEffect._toggleOn = PublishedFeaturedItemHighlight;
          toggleEffect._toggleOff = PublishedFeaturedItemBackground;
        }

        buttonState = ButtonState.Published;
        break;
    }
  }
}
