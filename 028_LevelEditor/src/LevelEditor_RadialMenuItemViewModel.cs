/*
 * Shows one radial-menu button built from an ItemData, which pairs a button definition with its
 * index, and responds to the radial input controller and to the pointer. SetData must run first.
 * It fills in the localised name, the description, the sprite and the colours, then raises a
 * change on every property. Selecting the button turns its toggle on and restarts a delayed
 * fade-in of the info panel. Cursor selection and submit are broadcast as events that carry
 * ButtonIndex.
 */
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Albenia.Framework;

public class LevelEditor_RadialMenuItemViewModel : ViewModel, IRadialInputControllerOption
{
	 // --------------------------------------------------------------- 
	// Fields and Properties
	
	#region Fields & Properties

	[DefaultToFirstInstance(typeof(LocalisedStrings))]
	[SerializeField] LocalisedStrings 				_localisedStrings = null;

	// Properties
	public Sprite 									Sprite				{ get; private set; }
	public string									Name				{ get; private set; }
	public Color									SelectedColor		{ get; private set; }
	public Color									DeselectedColor		{ get; private set; }
	public string									ButtonDescription	{ get; private set; }

	// SerialisedFields	
	[SerializeField] UICustomToggle 				_toggle				= null;
	[SerializeField] TweenFade						_infoFader			= null;
	/// <summary>
	/// Holds the pending delay-then-fade coroutine, so a new selection can stop it before it shows
	/// info for a button that is no longer selected.
	/// </summary>
	private IEnumerator								_fadeInfoRoutine	= null;
	[SerializeField] float							_fadeWaitSeconds	= 1.0f;

	// Variables
	private ItemData								_itemData;
	private LevelEditor_RadialMenuButtonDefinition _definition;

	// Inspector
	[SerializeField] Color							_toggleInactiveColor;
	[SerializeField] Color							_defaultDeselectedColor;
	[SerializeField] Color							_defaultSelectedColor;

	#endregion

	 // --------------------------------------------------------------- 
	// SetData
	
	#region SetData

	public override void SetData(object data)
	{
		base.SetData(data);

		// On data of the wrong type the method returns after the base call, so the earlier
		// properties and _itemData are kept.
		if(!(data is ItemData))
		{
			GDbg.DebugLogError("LevelEditor_RadialMenuItemViewModel data was not ItemData");
			return;
		}
		else
		{
			_itemData = (ItemData)data;
			_definition = _itemData.ButtonDefinition;
		}

		// Toggle related
		bool isToggle		= _definition.ButtonType == RadialButtonType.Toggle;
		bool isToggledOn	= _definition.IsToggleOn();
		// Only toggle buttons get a suffix: a toggle that is on becomes the name plus ": " and the
		// on-suffix text, an off toggle uses the off-suffix, and plain buttons get an empty
		// string.
		string toggleSuffix = isToggle ? isToggledOn ? ": " + _localisedStrings.GetString(_definition.ToggleOnSuffixKey) : ": " + _localisedStrings.GetString(_definition.ToggleOffSuffixKey) : "";

		// Properties
		Sprite = _definition.Sprite; // Get sprite from CMS
		Name = _localisedStrings.GetString(_definition.NameKey) + toggleSuffix; // Get text from localised strings
		// An off toggle uses _toggleInactiveColor both selected and deselected; buttons that are
		// toggled on, and non-toggles, use the default pair.
		DeselectedColor = isToggle && !isToggledOn ? _toggleInactiveColor : _defaultDeselectedColor; // Set color based on if toggle or not, and its state
		SelectedColor = isToggle && !isToggledOn ? _toggleInactiveColor : _defaultSelectedColor; // Set color based on if toggle or not, and its state
		ButtonDescription = _localisedStrings.GetString(_definition.DescriptionKey); // Get text from localised strings

		// Update screen
		RaiseAllPropertiesChanged();
	}
	#endregion

	public void OnRadialSelect()
	{
		// StartCoroutine needs an active GameObject, and a toggle that is already on is left
		// alone, so navigating to it again does not restart the fade.
		if(!_toggle.isOn && gameObject.activeInHierarchy)
		{
			_toggle.isOn = true;
			ResetFadeRoutine(true);
		}
	}

	private void ResetFadeRoutine(bool restart = false)
	{
		if(_fadeInfoRoutine.IsNotNull())
		{
			StopCoroutine(_fadeInfoRoutine);
			_fadeInfoRoutine = null;
		}

		// Hides the info at once, so every reset starts from invisible; when restart is false the
		// info simply stays hidden.
		_infoFader.FadeOutInstantly();

		if(restart)
		{
			_fadeInfoRoutine = FadeRoutine();
			StartCoroutine(_fadeInfoRoutine);
		}
	}

	private IEnumerator FadeRoutine()
	{
		// The info appears only once the button has stayed selected for _fadeWaitSeconds, which is
		// 1 second by default.
		yield return CoroutineUtils.WaitForSeconds.Get(_fadeWaitSeconds);

		_infoFader.FadeIn(() => { });
	}

	public void OnRadialSubmit()
	{
		OnButtonClick();
	}

	// ---------------------------------------------------------------
	// IPointerOption

	#region IPointerOption
	// Methods
	public void OnCursorSelect()
	{
		ResetFadeRoutine(true);
		// The radial input controller listens for this event and navigates to ButtonIndex, which
		// calls OnRadialSelect on this item.
		Events.Broadcaster.Instance.Broadcast(new LevelEditor_RadialMenuButtonSelectEvent(true, _itemData.ButtonIndex));
	}

	public void OnCursorDeselect()
	{
		Events.Broadcaster.Instance.Broadcast(new LevelEditor_RadialMenuButtonSelectEvent(false, _itemData.ButtonIndex));
	}
	#endregion

	// ---------------------------------------------------------------
	// IKeyboardOption

	#region IKeyboardOption
	public void DeselectAll()
	{
		// Disable all toggles in this item's group
		if(_toggle.IsNotNull())
		{
			// The controller calls DeselectAll on every option when its index is unselected, so
			// each call clears the shared toggle group.
			_toggle.group.SetAllTogglesOff();
		}

		ResetFadeRoutine(false);
	}
	#endregion

	 // --------------------------------------------------------------- 
	// Button events
	public void OnButtonClick()
	{
		Events.Broadcaster.Instance.Broadcast(new LevelEditor_RadialMenuButtonEvent(_definition.RadialAction, _itemData.ButtonIndex, _definition));
	}

	#region ItemData
	public struct ItemData
	{
		public LevelEditor_RadialMenuButtonDefinition	ButtonDefinition;
		public int										ButtonIndex;

		public void SetData(LevelEditor_RadialMenuButtonDefinition definition, int index)
		{
			ButtonDefinition = definition;
			ButtonIndex = index;
		}
	}
	#endregion
}
