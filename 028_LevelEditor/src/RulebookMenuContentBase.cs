/*
 * An abstract asset that describes one rulebook menu row. Each subclass constructor fixes the node
 * type, and whether the row can be selected is derived from that type.
 */
using UnityEngine;
using UnityEngine.Serialization;
using MIVAREX.Utility;


public abstract class RulebookMenuContentBase : ScriptableObject
{
	#region Serialized Fields
	[SerializeField, ReadOnly] 	
	private RulebookNodeType			_nodeType;

	[SerializeField, ReadOnly]
	private bool						_selectable		= false;

	/// <summary>
	/// Keeps values that were saved under the older field name when existing assets load.
	/// </summary>
	[FormerlySerializedAs("_name")]
	[SerializeField]
	private string						_entryName;
	[SerializeField]
	private bool						_localiseName 	= true;
	[SerializeField]
	private LE_ScreenMode				_screenMode		= LE_ScreenMode.Submenu;
	[SerializeField]
	private RulebookChangeEvent.ChangeReason[]	_listenTypes;
	#endregion

	#region Properties
	public					RulebookNodeType	NodeType		=> _nodeType;
	public bool	Selectable
	{
		get => _selectable;
		set { _selectable = value; }
	}

	public string EntryName
	{
		get => _entryName;
		set { _entryName = value; }
	}

	public bool LocaliseName
	{
		get => _localiseName;
		set { _localiseName = value; }
	}

	public LE_ScreenMode ScreenMode
	{
		get => _screenMode;
		set { _screenMode = value; }
	}

	public RulebookChangeEvent.ChangeReason[]	ListenTypes => _listenTypes;
#endregion


#region Initialisation
	protected RulebookMenuContentBase(RulebookNodeType type)
	{
		_nodeType 	= type;
		SetSelectableByType();
	}

	private void OnEnable()
	{
		// Recomputed on every enable, so a value set through Selectable or loaded from
		// serialization is replaced by the rule for this type.
		SetSelectableByType();
	}
#endregion

#region Selectable by RulebookNodeType
	private void SetSelectableByType()
	{
		switch(_nodeType)
		{
			case RulebookNodeType.SubheadingScreen:
			case RulebookNodeType.Slider:
			case RulebookNodeType.HorizontalList:
			case RulebookNodeType.BasicNavigationButton:
			case RulebookNodeType.PublishPopup:
			case RulebookNodeType.EditString:
			case RulebookNodeType.TickBox:
			// Types not listed here, such as SliderWithEvents, fall into default and are
			// selectable; only Header and Invalid are not.
			default:
				_selectable	= true;
				break;
			case RulebookNodeType.Header:
			case RulebookNodeType.Invalid:
				_selectable	= false;
				break;
		}
	}
#endregion
}
