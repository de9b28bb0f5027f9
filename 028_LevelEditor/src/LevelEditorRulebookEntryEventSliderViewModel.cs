/*
 * Slider entry that also refreshes itself when a RulebookChangeEvent arrives whose reason is in
 * the content's ListenTypes. It also shows a different HUD message when the soft-lock limit is
 * hit.
 */
using FG.Common;
using LevelOptionsDataParsers;
using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;
using Albenia.Framework;
using UnityEngine;

public class LevelEditorRulebookEntryEventSliderViewModel : LevelEditorRulebookEntrySliderViewModel
{
	private RulebookChangeEvent.ChangeReason[] _reasons;
	
	protected override void OnDisable() 
	{
		base.OnDisable();
		DeregisterEvent();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RegisterEvent();
	}

	private void RegisterEvent()
	{
		Events.Broadcaster.Instance.Register<RulebookChangeEvent>(OnChangeEvent);
	}

	private void DeregisterEvent()
	{
		Events.Broadcaster.Instance.Deregister<RulebookChangeEvent>(OnChangeEvent);
	}

	protected override void SetOptionElementData(RulebookMenuContentSlider elementData)
	{
		base.SetOptionElementData(elementData);

		// OnEnable may already have registered, so deregistering first keeps exactly one
		// subscription.
		DeregisterEvent();
		RegisterEvent();

		_reasons = elementData.ListenTypes;
	}

	private void OnChangeEvent(RulebookChangeEvent changeEvent)
	{
		// With no reasons set, every change event is ignored.
		if (Helpers.IsNull(_reasons)) { return; }
		foreach (var changeReason in _reasons)
		{
			if (changeReason == changeEvent.Reason)
			{
				UpdateValues();
				break;
			}
		}
	}

	protected override void CheckSoftlockLimit(float currentPercent, bool isIncrement)
	{
		var onLimit = Mathf.Approximately(_parsedChoiceSet.SoftLockSliderPercent, currentPercent);
		var overflowedLimit = _parsedChoiceSet.SoftLockSliderPercent < currentPercent;

		// Same test as the base slider, but it reports the winner limit. For example, with a soft
		// lock of 0.5, an increment at exactly 0.5 or a release above 0.5 shows the message, while
		// a soft lock of 1 never does.
		if (_parsedChoiceSet.SoftLockSliderPercent < 1 && ((isIncrement && onLimit) || (!isIncrement && overflowedLimit)))
		{
			LevelEditorManager.Instance.UI.DisplayHudMessage("NoOfWinnersReached", true);
		}
	}
}
