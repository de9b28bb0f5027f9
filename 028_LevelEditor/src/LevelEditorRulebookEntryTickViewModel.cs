/*
 * Checkbox-style rulebook entry that can belong to an exclusive group. Ticking a grouped entry
 * broadcasts a private TickClickedEvent, and every other ticked entry of the same group unticks
 * itself on receiving it, so at most one stays ticked. In the Music group, selecting an entry
 * starts a delayed preview of its music and ticking it broadcasts a music-changed event. The
 * preview coroutine and the last previewed audio instance are static, so all tick entries share
 * one preview slot.
 */
using FG.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;
using MIVAREX.Utility;

using Events;

using FMOD.Studio;

public class LevelEditorRulebookEntryTickViewModel : LevelEditorRulebookEntryBaseViewModel<RulebookMenuContentTick>
{
	[SerializeField]
	private float _secondsToPlayMusic = .5f;
	
	private bool _ticked = false;
	private string _musicEvent;

	private RulebookMenuContentTick.RulebookTickExclusiveGroup _exclusiveGroup = RulebookMenuContentTick.RulebookTickExclusiveGroup.None;
	/// <summary>
	/// Static and shared, so starting a preview on one entry first stops whichever preview another
	/// entry started.
	/// </summary>
	private static Coroutine _previewMusicCoroutine;

	private static EventInstance _lastPreviewedMusic;

	public bool Ticked
	{
		get { return _ticked; }
		set
		{
			_ticked = value;
			GDbg.DebugLog("Music tick changed");
			RaisePropertyChanged(nameof(Ticked));
		}
	}

	public static Coroutine PreviewMusicCoroutine => _previewMusicCoroutine;

	protected override void SetOptionElementData(RulebookMenuContentTick elementData)
	{
		base.SetOptionElementData(elementData);

		Ticked = elementData.Ticked;
		_exclusiveGroup = elementData.ExclusiveGroup;
		_musicEvent = elementData.MusicEvent;
	}

	protected void OnEnable()
	{
		Broadcaster.Instance.Register<TickClickedEvent>(OnTickEvent);
	}

	protected void OnDisable()
	{
		Broadcaster.Instance.Deregister<TickClickedEvent>(OnTickEvent);

		StopPreviewCoroutine();
	}

	public override void OnSelect(BaseEventData data)
	{
		base.OnSelect(data);

		if (_exclusiveGroup == RulebookMenuContentTick.RulebookTickExclusiveGroup.Music)
		{
			// Clears any pending or playing preview before queuing a new one, keeping one preview
			// at a time.
			StopPreviewCoroutine();
			_previewMusicCoroutine = this.StartCoroutine(PreviewMusicEventCoroutine());
		}
	}

	public override void OnDeselect(BaseEventData data)
	{
		base.OnDeselect(data);

		StopPreviewCoroutine();
	}

	public override void OnClick()
	{
		// A ticked entry in a group cannot be unticked by clicking it; only ticking another member
		// clears it. An entry with no group toggles freely.
		if (_exclusiveGroup == RulebookMenuContentTick.RulebookTickExclusiveGroup.None || Ticked == false)
		{
			base.OnClick();

			Ticked = !Ticked;

			RaisePropertyChanged(nameof(Ticked));

			if (Ticked)
			{
				// Sent only when turning on, so other members drop their tick only when a new one
				// is chosen.
				Broadcaster.Instance.Broadcast(new TickClickedEvent(_exclusiveGroup, this));

				if (_exclusiveGroup == RulebookMenuContentTick.RulebookTickExclusiveGroup.Music)
				{
					Broadcaster.Instance.Broadcast(new LevelEditorMusicChangedEvent(_musicEvent));
				}
			}
		}
	}

	private void OnTickEvent(TickClickedEvent evt)
	{
		// Ignored by ungrouped entries, by the sender itself, by other groups, and by entries that
		// are already unticked.
		if (_exclusiveGroup == RulebookMenuContentTick.RulebookTickExclusiveGroup.None 
			|| evt.ViewModel == this 
			|| evt.ExclusiveGroup != _exclusiveGroup
			|| Ticked == false)
		{
			return;
		}

		// Only logs the missing-override message, since OnClick is not called here.
		base.OnClick();

		Ticked = !Ticked;

		RaisePropertyChanged(nameof(Ticked));
		Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}

	private IEnumerator PreviewMusicEventCoroutine()
	{
		// Waits so that quickly moving the selection across entries does not start every track.
		yield return new WaitForSeconds(_secondsToPlayMusic);
		// Cleared before playback so a later StopPreviewCoroutine does not try to stop a finished
		// coroutine, while still stopping the audio.
		_previewMusicCoroutine = null;

		EventInstance? evtNullable = AudioManager.CreateAudioEvent2D(AudioConsts.MusicEvents.MusicToPreviewString(_musicEvent));

		if (evtNullable != null)
		{
			_lastPreviewedMusic = evtNullable.Value;
			_lastPreviewedMusic.start();
		}
	}

	private void StopPreviewCoroutine()
	{
		if (_previewMusicCoroutine != null)
		{
			StopCoroutine(_previewMusicCoroutine);
			_previewMusicCoroutine = null;
		}

		// Runs even with no pending coroutine, so a preview that is already playing is stopped
		// too.
		AudioManager.StopAudioEvent(ref _lastPreviewedMusic);
	}

	private class TickClickedEvent : IEvent
	{
		public readonly LevelEditorRulebookEntryTickViewModel ViewModel;
		public readonly RulebookMenuContentTick.RulebookTickExclusiveGroup ExclusiveGroup;

		public TickClickedEvent(RulebookMenuContentTick.RulebookTickExclusiveGroup group, LevelEditorRulebookEntryTickViewModel viewModel)
		{
			ExclusiveGroup = group;
			ViewModel = viewModel;
		}
	}
}
