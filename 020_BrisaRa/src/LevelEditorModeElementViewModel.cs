/*
 * Each element is one selectable tile in the level editor's carousel, filled from
 * LevelEditorCreateElementData. Its toggle joins the parent ToggleGroup; turning it on raises the
 * description text event. Clicking raises LevelEditorSelectEvent. Mode tiles store the game mode,
 * and theme tiles store the theme, switch the input map and open the editor in create mode. Tiles
 * marked coming soon ignore clicks and disable their EventTrigger.
 */
using Events;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.UI;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Per-tile data: the carousel item's ID becomes the selection value, and its title, description
/// and sprite fill the view.
/// </summary>
[System.Serializable]
public struct LevelEditorCreateElementData
{
	public LevelEditorElementType elementType;

	public bool comingSoon;

	public FraggleCommonManager.CarouselItemData carouselItemData;

	/// <summary>
	/// Tiles built through this constructor are never marked coming soon.
	/// </summary>
	public LevelEditorCreateElementData(FraggleCommonManager.CarouselItemData carouselItemData, LevelEditorElementType type)
		: this()
	{
		this.carouselItemData = carouselItemData;
		elementType = type;
		comingSoon = false;
	}
}

public class LevelEditorModeElementViewModel : ViewModel
{
	[SerializeField]
	private Toggle _toggle;

	/// <summary>
	/// Holds the carousel item ID; OnClicked stores it as the game mode or theme ID.
	/// </summary>
	public string _selectionType;

	private bool _active;

	private string _title;

	private LevelEditorElementType _elementType;

	private string _imageId;

	private Sprite _sprite;

	private bool _comingSoon;

	private string _description = null;

	[SerializeField]
	private DlcImageViewModel _dlcImageVM = null;

	public bool Active
	{
		get
		{
			return _active;
		}
		set
		{
			_active = value;
			RaisePropertyChanged("Active");
		}
	}

	public string Title
	{
		get
		{
			return _title;
		}
		set
		{
			_title = value;
			RaisePropertyChanged("Title");
		}
	}

	public string ImageId
	{
		get
		{
			return _imageId;
		}
		set
		{
			_imageId = value;
			RaisePropertyChanged("ImageId");
		}
	}

	public Sprite Sprite
	{
		get
		{
			return _sprite;
		}
		set
		{
			_sprite = value;
			RaisePropertyChanged("Sprite");
		}
	}

	public bool ComingSoon
	{
		get
		{
			return _comingSoon;
		}
		// Interactable is derived from ComingSoon, so its change notification must go out here
		// too, or bound views would keep a stale value.
		set
		{
			_comingSoon = value;
			RaisePropertyChanged("ComingSoon");
			RaisePropertyChanged("Interactable");
		}
	}

	public bool Interactable => !ComingSoon;

	public bool IsOn => _toggle != null && _toggle.isOn;

	/// <summary>
	/// Other data types are ignored, leaving the tile unfilled.
	/// </summary>
	public override void SetData(object data)
	{
		base.SetData(data);
		if (data is LevelEditorCreateElementData)
		{
			LevelEditorCreateElementData modeElementData = (LevelEditorCreateElementData)data;
			_elementType = modeElementData.elementType;
			_selectionType = modeElementData.carouselItemData.ID;
			SetModeElementData(modeElementData);
		}
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Removes the listener that SetModeElementData added to the toggle.
	/// </summary>
	private void OnDestroy()
	{
		_toggle.onValueChanged.RemoveListener(OnOptionHighlighted);
		base.OnDestroy();
	}

	public void SetModeElementData(LevelEditorCreateElementData elementData)
	{
		Title = elementData.carouselItemData.Title;
		base.gameObject.name = Title;
		_description = elementData.carouselItemData.Description;
		Sprite = elementData.carouselItemData.sprite;
		ComingSoon = elementData.comingSoon;
		// The EventTrigger is disabled for coming-soon tiles, which blocks their clicks alongside
		// the Interactable check in OnClicked.
		base.gameObject.GetComponent<EventTrigger>().enabled = !ComingSoon;
		// Joining the parent's ToggleGroup makes the tiles mutually exclusive, so only one raises
		// description text at a time.
		_toggle.group = GetComponentInParent<ToggleGroup>();
		_toggle.onValueChanged.AddListener(OnOptionHighlighted);
	}

	/// <summary>
	/// Turning off raises no description event, so the text stays until another tile turns on; IsOn
	/// is re-announced in both cases.
	/// </summary>
	private void OnOptionHighlighted(bool isOn)
	{
		if (isOn)
		{
			Broadcaster.Instance.RaiseEvent(new LevelEditorMenuUpdateDescriptionTextEvent(Title, _description));
		}
		RaisePropertyChanged("IsOn");
	}

	/// <summary>
	/// The select event goes out for every element type before the switch, so listeners hear about
	/// Complexity and LoadPub picks as well, which change nothing else here.
	/// </summary>
	public void OnClicked(BaseEventData eventData)
	{
		if (!Interactable) return;
		AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
		GDbg.DebugLog(_elementType.ToString() + " " + _selectionType);
		string selectionType = _selectionType;
		LevelEditorElementType elementType = _elementType;
		Broadcaster.Instance.RaiseEvent(new LevelEditorSelectEvent(selectionType, elementType));
		switch (elementType)
		{
		// Choosing a mode only records it; the editor opens later from a theme pick.
		case LevelEditorElementType.Mode:
			Singleton<LevelEditorOptionsSingleton>.Instance.GameModeID = selectionType;
			break;
		case LevelEditorElementType.Theme:
			Singleton<LevelEditorOptionsSingleton>.Instance.ThemeID = selectionType;
			// Switches the Rewired input map before entering the editor in create mode with this
			// theme.
			Singleton<RewiredManager>.Instance.SetActiveMap(5, 0, false, false);
			GoToLevelEditorCreateNew(selectionType, elementType);
			break;
		case LevelEditorElementType.Complexity:
			break;
		case LevelEditorElementType.LoadPub:
			break;
		}
	}

	private void GoToLevelEditorCreateNew(string selection, LevelEditorElementType elementType)
	{
		LevelEditorScreenViewModel.GoToLevelEditor(LevelEditorOptionsSingleton.StartModeType.Create, selection, elementType);
	}
}
