/*
 * Generic base view model for one level-editor rulebook entry, bound to a content type T. SetData
 * forwards data to SetOptionElementData only when it is a T, and subclasses extend that hook to
 * read their own settings. Selecting the entry subscribes once to RulebookMenuUIEvent, shows the
 * screen prompts for its screen mode and marks it Active. Deselecting or destroying it
 * unsubscribes. Increment, decrement and change-value events go to virtual handlers, and their
 * base versions only log that no override exists.
 */
using System.Diagnostics;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;

public abstract class LevelEditorRulebookEntryBaseViewModel<T> : ViewModel, IDeselectHandler, IEventSystemHandler, ISelectHandler, IPointerEnterHandler, IPointerClickHandler, IRulebookNodeFlow where T : RulebookMenuContentBase
{
	/// <summary>
	/// Keeps OnSelect from registering the same handler twice when the entry is reselected without
	/// a deselect in between.
	/// </summary>
	private bool _eventRegistered = false;
	private string _entryName = null;
	private int _index = 0;
	private bool _active = false;
	private LE_ScreenMode _screenMode;

	[DefaultToFirstInstance(typeof(LocalisedStrings))]
	[SerializeField] protected LocalisedStrings _localisedStrings;

	public string EntryName
	{
		get { return _entryName; }
		set
		{
			this._entryName = value;
			RaisePropertyChanged(nameof(EntryName));
		}
	}
	public bool Active
	{
		get { return _active; }
		set
		{
			_active = value;
			RaisePropertyChanged(nameof(Active));
		}
	}

	public sealed override void SetData(object data)
	{
		base.SetData(data);

		// Data of any other type still reaches the base view model but is otherwise ignored, so
		// the entry keeps its previous name and screen mode.
		if (data is T elementData)
		{
			SetOptionElementData(elementData);
		}
	}

	protected virtual void SetOptionElementData(T elementData)
	{
		// When LocaliseName is set, EntryName is treated as a key into _localisedStrings;
		// otherwise it is shown as given.
		EntryName = elementData.LocaliseName ? LocaliseString(elementData.EntryName) : elementData.EntryName;
		_screenMode = elementData.ScreenMode;
	}

	protected void OnRulebookMenuUIEvent(RulebookMenuUIEvent e)
	{
		switch (e.EventType)
		{
			case RulebookMenuUIEvent.UIEventType.Increment:
				OnIncrement();
				break;
			case RulebookMenuUIEvent.UIEventType.Decrement:
				OnDecrement();
				break;
			// A change-value event is handled as a click, so subclasses only need to override
			// OnClick.
			case RulebookMenuUIEvent.UIEventType.ChangeValue:
				OnClick();
				break;
		}
	}

	public virtual void OnClick() => HandleBaseCallToUIInteraction();
	public virtual void OnIncrement() => HandleBaseCallToUIInteraction();
	public virtual void OnDecrement() => HandleBaseCallToUIInteraction();

	private void HandleBaseCallToUIInteraction()
	{
		// Frame 0 is this helper, so frame 1 names the virtual handler that fell through to it,
		// for example OnIncrement.
		var method = new StackTrace().GetFrame(1).GetMethod();
		var methodName = method.Name;
		var type = GetType().UnderlyingSystemType;
		var typename = type.Name;

		GDbg.DebugLog($"No override for {methodName} in {typename}");
	}

	public virtual void OnDeselect(BaseEventData data)
	{
		DisableRulebookEventListener();
		Active = false;
	}

	public virtual void OnSelect(BaseEventData data)
	{
		if (!_eventRegistered)
		{
			Events.Broadcaster.Instance.Register<RulebookMenuUIEvent>(OnRulebookMenuUIEvent);
			_eventRegistered = true;
		}

		LevelEditorNavigationUIController.Instance.ShowScreenPrompts(_screenMode);

		Active = true;
	}

	private void DisableRulebookEventListener()
	{
		if (_eventRegistered)
		{
			Events.Broadcaster.Instance.Deregister<RulebookMenuUIEvent>(OnRulebookMenuUIEvent);
			_eventRegistered = false;
		}
	}

	protected override void OnDestroy()
	{
		DisableRulebookEventListener();
		base.OnDestroy();
	}

	protected string LocaliseString(string val)
	{
		return _localisedStrings.GetString(val);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Selection only follows a pointer that actually moved, so UI sliding under a still cursor
		// does not pull the selection.
		if (eventData.delta.magnitude > float.Epsilon)
		{
			Events.Broadcaster.Instance.RaiseEvent(new LevelEditorRulebookSelectNodeEvent(gameObject));
		}
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		OnClick();
	}

	public virtual void OnGainFocus()
	{
		// Prompts are only restored for the entry that is currently selected.
		if (Active)
		{
			LevelEditorNavigationUIController.Instance.ShowScreenPrompts(_screenMode);
		}
	}

	public virtual void OnLoseFocus()
	{
	}
}
