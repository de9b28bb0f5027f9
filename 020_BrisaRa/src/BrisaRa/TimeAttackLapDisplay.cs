/*
 * Drives the time-attack HUD. Init subscribes to broadcasts for lap state, splits, ranking and
 * reset input, and each Update reads the focused player's stats to format and pulse the running
 * lap time and to advance the hold-to-reset counter. Values reach the view through write-only
 * properties that raise property-changed notifications. A split event freezes the lap text on the
 * split time by setting a countdown, which blocks the per-frame lap text until the pulse coroutine
 * runs it down. Init must run before Update, which calls into the client game manager, and
 * OnDestroy deregisters every handle Init registered.
 */
using FG.Common;
using FG.Common.Audio;
using FG.Common.CMS;
using Levels.TimeAttack;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using static BrisaRa.TimeAttackUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
	public class TimeAttackLapDisplay : ViewModel
	{
		private const string SplitTimeEqualAnim = "UI_HUD_TimeAttack_Split_Equal";
		private const string SplitTimeFasterAnim = "UI_HUD_TimeAttack_Split_Faster";
		private const string SplitTimeSlowerAnim = "UI_HUD_TimeAttack_Split_Slower";
		private const string LapTimeBaseAnim = "UI_HUD_TimeAttack_LapTime_Base";
		private const string LapTimePulseAnim = "UI_HUD_TimeAttack_LapTime_Pulse";

		[SerializeField] private float _timeAttackLapTimeTextPulseSpeed = 2;
		[SerializeField] private Color _timeAttackLapTimeTextPulseColor = Color.white;
		[SerializeField] private Color _timeAttackCheckpointTimeFasterColour = Color.white;
		[SerializeField] private Color _timeAttackCheckpointTimeFasterColourOutline = Color.white;
		[SerializeField] private Color _timeAttackCheckpointTimeSlowerColour = Color.white;
		[SerializeField] private Color _timeAttackCheckpointTimeSlowerColourOutline = Color.white;
		[SerializeField] private TextMeshProUGUI _timeAttackLapTimeText = null;
		[SerializeField] private TextMeshProUGUI _splitTimeText = null;
		[SerializeField] private Animation _timeAttackLapTimeAnimation = null;
		[SerializeField] private Animation _timeAttackSplitTimeAnimation = null;
		private Color _timeAttackLapTimeTextOriginalColor = Color.white;

		/// <summary>
		/// Seconds that the lap text stays frozen on a split time after each split event.
		/// </summary>
		private const float TimeAttackCheckpointPulseDuration = 3.0f;
		private float _timeAttackCheckpointPulseTimer = 0;
		private bool _timeAttackIsTimerPaused = false;
		private Coroutine _timeAttackLapTimePulseRoutine = null;
		private TimeAttackLapState _currentLocalTimeAttackLapState = TimeAttackLapState.NotStarted;
		/// <summary>
		/// Seconds the reset input has been held, compared against _timeAttackResetTime, which
		/// defaults to one second unless Init reads a round-specific value.
		/// </summary>
		private float _timeAttackResetCount = 0;
		private float _timeAttackResetTime = 1.0f;
		/// <summary>
		/// Set by the input event and cleared at the end of every UpdateResetTimer, so the count
		/// only grows while the event keeps arriving between Updates; any gap drops it back to
		/// zero.
		/// </summary>
		private bool _inputHeld = false;
		private readonly int _outlineColor = Shader.PropertyToID("_OutlineColor");
		private readonly int _faceColor = Shader.PropertyToID("_FaceColor");
		public string TimeAttackLapText { set { RaisePropertyChanged(nameof(TimeAttackLapText), value, true); } }
		public string TimeAttackSplitText { set { RaisePropertyChanged(nameof(TimeAttackSplitText), value); } }
		public bool ShowTimeAttackSplit { set { RaisePropertyChanged(nameof(ShowTimeAttackSplit), value); } }
		public bool TimeAttackEliminatedPosition { set { RaisePropertyChanged(nameof(TimeAttackEliminatedPosition), value, true); } }
		public bool ShouldShowTimeAttackResetInput { set { RaisePropertyChanged(nameof(ShouldShowTimeAttackResetInput), value); } }
		public float TimeAttackResetButtonProgress { set { RaisePropertyChanged(nameof(TimeAttackResetButtonProgress), value); } }

		private ClientGameManager _clientGameManager = null;

		private LinkedList<Events.EventSystem.Handle> _broadcastHandles = null;

		public void Init(ClientGameManager clientGameManager)
		{
			_clientGameManager = clientGameManager;

			TimeAttackLapText = "--:--.--";

			// If the current round has time-attack spawn settings, its reset time replaces the
			// one-second default.
			Round round = ((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Rounds[NetworkGameData.currentGameOptions_._roundID];
			if (round?.TimeAttackSpawns != null)
			{
				_timeAttackResetTime = round.TimeAttackSpawns.ResetTime.Value;
			}

			_broadcastHandles = new LinkedList<Events.EventSystem.Handle>();
			// Handles are kept so that OnDestroy can deregister each subscription.
			_broadcastHandles.AddLast(Events.Broadcaster.Instance.Register<TimeAttackLapStateUpdated>(HandleTimeAttackLapStateUpdated));
			_broadcastHandles.AddLast(Events.Broadcaster.Instance.Register<TimeAttackLocalSplitUpdated>(HandleTimeAttackLocalSplitUpdated));
			_broadcastHandles.AddLast(Events.Broadcaster.Instance.Register<TimeAttackRankingUpdated>(HandleTimeAttackRankingUpdated));
			_broadcastHandles.AddLast(Events.Broadcaster.Instance.Register<OnTimeAttackResetInputPressed>(HandleOnTimeAttackResetInputPressed));
		}

		protected override void OnDestroy()
		{
			if (_broadcastHandles != null)
			{
				foreach (var handle in _broadcastHandles)
				{
					Events.Broadcaster.Instance.Deregister(handle);
				}
				_broadcastHandles.Clear();
			}

			base.OnDestroy();
		}

		private void Update()
		{
			TimeAttackPlayerStats stats = _clientGameManager.GetFocusedTimeAttackStats();
			if (stats != null)
			{
				TryTimeAttackPulseTimer(stats);

				UpdateTimeAttackLapTime(stats);
			}

			UpdateResetTimer();
		}

		private void HandleTimeAttackLocalSplitUpdated(TimeAttackLocalSplitUpdated evt)
		{
			ShowTimeAttackSplit = true;

			string preFixSign = "=";
			string time = "";
			string animation = SplitTimeEqualAnim;

			// A difference is shown only from lap 2 onward and only when one exists; otherwise the
			// text is empty, but the equal animation still plays and the lap text still freezes.
			if (evt.Lap > 1 && evt.SplitDif.HasValue)
			{
				// A difference that counts as zero keeps the "=" prefix with an empty time, so the
				// text reads just "=".
				if (!TimeAttackManager.IsTimeZero(evt.SplitDif.Value))
				{
					// Postive time, slower.
					if (evt.SplitDif.Value > 0)
					{
						preFixSign = "+";
						animation = SplitTimeSlowerAnim;
						_splitTimeText.fontMaterial.SetColor(_faceColor, _timeAttackCheckpointTimeSlowerColour);
						_splitTimeText.fontMaterial.SetColor(_outlineColor, _timeAttackCheckpointTimeSlowerColourOutline);
					}
					else
					{
						// Negative time, faster.
						preFixSign = "";
						animation = SplitTimeFasterAnim;
						_splitTimeText.fontMaterial.SetColor(_faceColor, _timeAttackCheckpointTimeFasterColour);
						_splitTimeText.fontMaterial.SetColor(_outlineColor, _timeAttackCheckpointTimeFasterColourOutline);

					}

					time = UIUtils.CreateTimeText(evt.SplitDif.Value, true);
				}
				else
				{
					_splitTimeText.fontMaterial.SetColor(_outlineColor, Color.white);
				}

				TimeAttackSplitText = preFixSign + time;
			}
			else
			{
				TimeAttackSplitText = string.Empty;
			}

			if (_timeAttackSplitTimeAnimation != null)
			{
				_timeAttackSplitTimeAnimation.Play(animation);
				// Sample applies the animation's first frame at once rather than on the next
				// animation update.
				_timeAttackSplitTimeAnimation.Sample();

				// Setting this timer blocks UpdateTimeAttackLapTime and makes the next
				// TryTimeAttackPulseTimer start the pulse coroutine. It is only set when a split
				// animation is assigned.
				_timeAttackCheckpointPulseTimer = TimeAttackCheckpointPulseDuration;

				// Stop the timer, display the split time.
				TimeAttackLapText = UIUtils.CreateTimeText(evt.CurrentSplit, true, true);
			}
		}

		private void HandleTimeAttackLapStateUpdated(TimeAttackLapStateUpdated evt)
		{
			_currentLocalTimeAttackLapState = evt.LapState;

			// Only have the time attack reset input prompt active when being able to do it.
			ShouldShowTimeAttackResetInput = _currentLocalTimeAttackLapState == TimeAttackLapState.InProgress;
		}

		private void HandleTimeAttackRankingUpdated(TimeAttackRankingUpdated obj)
		{
			// A focused player with no score entry is treated as being in the danger position.
			TimeAttackEntryUI localEntryUI = _clientGameManager.GetTimeAttackScoreEntryUI(_clientGameManager.GetFocusedRemoteId());

			if (localEntryUI != null)
			{
				TimeAttackEliminatedPosition = localEntryUI.isInDangerPosition;
			}
			else
			{
				TimeAttackEliminatedPosition = true;
			}
		}

		private void UpdateTimeAttackLapTime(TimeAttackPlayerStats stats)
		{
			// While a split is frozen on screen, the running lap time is not written.
			if (_timeAttackCheckpointPulseTimer > 0)
			{
				return;
			}

			if (stats == null)
			{
				return;
			}

			string preFix = "";
			// Example: -75.437 gives prefix "-", minute 1, seconds 15, hundredths floor(43.7)=43,
			// shown as "-01:15.43". The mspace tags keep the digits at fixed widths so the text
			// does not jitter.
			float time = stats.GetCurrentLap.CurrentLapTime;
			if (time < 0)
			{
				time = Mathf.Abs(time);
				preFix = "-";
			}

			int minute = Mathf.FloorToInt(time / 60f);
			int seconds = Mathf.FloorToInt(time - minute * 60);
			int hundredths = Mathf.FloorToInt((time - minute * 60 - seconds) * 100.0f);

			TimeAttackLapText = String.Format(
				$"{String.Format("<mspace=33>{0}{1:00}</mspace>", preFix, minute)}{"<mspace=15>:</mspace>"}" +
				$"{String.Format("<mspace=33>{0:00}</mspace>", seconds)}{"<mspace=15>.</mspace>"}" +
				$"{String.Format("<size=70%><mspace=23.5>{0:00}</mspace></size>", hundredths)}");
		}

		private void TryTimeAttackPulseTimer(TimeAttackPlayerStats stats)
		{
			//Pulse the lap time on the split.
			if (_timeAttackLapTimeText != null && _timeAttackLapTimePulseRoutine == null && _timeAttackCheckpointPulseTimer > 0)
			{
				_timeAttackLapTimeTextOriginalColor = _timeAttackLapTimeText.color;
				// Passing false holds the pulse colour solid for the whole freeze instead of
				// lerping back and forth.
				_timeAttackLapTimePulseRoutine = StartCoroutine(TimeAttackPulseTimerRoutine(false));
			}

			// Should the timer be pulsing?
			if (_timeAttackLapTimeAnimation != null)
			{
				if (stats != null)
				{
					// The timer counts as paused before the lap starts or while pause time
					// remains. The IsPlaying checks stop either animation from restarting every
					// frame.
					if (stats.GetCurrentLap.LapState == TimeAttackLapState.NotStarted || stats.GetCurrentLap.PauseTime > 0)
					{
						_timeAttackIsTimerPaused = true;
					}
					else
					{
						_timeAttackIsTimerPaused = false;
					}
				}

				if (_timeAttackIsTimerPaused && !_timeAttackLapTimeAnimation.IsPlaying(LapTimePulseAnim))
				{
					_timeAttackLapTimeAnimation.Play(LapTimePulseAnim);
				}
				else if (!_timeAttackIsTimerPaused && !_timeAttackLapTimeAnimation.IsPlaying(LapTimeBaseAnim))
				{
					_timeAttackLapTimeAnimation.Play(LapTimeBaseAnim);
				}
			}
		}

		private IEnumerator TimeAttackPulseTimerRoutine(bool isPulsing = true)
		{
			if (!isPulsing)
			{
				_timeAttackLapTimeText.color = _timeAttackLapTimeTextPulseColor;
			}

			float counter = 0;

			// Counts the freeze down in frame time. With pulsing enabled, PingPong moves the lerp
			// factor between 0 and 1 at _timeAttackLapTimeTextPulseSpeed.
			while (_timeAttackCheckpointPulseTimer > 0)
			{
				if (isPulsing)
				{
					Color newColor = Color.Lerp(_timeAttackLapTimeTextOriginalColor, _timeAttackLapTimeTextPulseColor, Mathf.PingPong(counter, 1));

					_timeAttackLapTimeText.color = newColor;

					counter += (Time.deltaTime * _timeAttackLapTimeTextPulseSpeed);
				}

				_timeAttackCheckpointPulseTimer -= Time.deltaTime;

				yield return null;
			}

			// Clearing the handle inside TimeAttackStopPulseTimer lets the next split start a new
			// routine.
			TimeAttackStopPulseTimer();
		}

		private void TimeAttackStopPulseTimer()
		{
			if (_timeAttackLapTimePulseRoutine != null)
			{
				StopCoroutine(_timeAttackLapTimePulseRoutine);
				_timeAttackIsTimerPaused = false;
				_timeAttackLapTimeAnimation.Play(LapTimeBaseAnim);
				// Zeroing the timer also ends a freeze cut short by a reset, so the live lap time
				// resumes on the next Update.
				_timeAttackCheckpointPulseTimer = 0;
				_timeAttackLapTimeText.color = _timeAttackLapTimeTextOriginalColor;
				_timeAttackLapTimePulseRoutine = null;
			}
		}

		private void UpdateResetTimer()
		{
			//If Wait, don't allow resetting.
			if (_inputHeld && _currentLocalTimeAttackLapState != TimeAttackLapState.NotStarted)
			{
				// Example: with a 1.0 s reset time at 60 fps, the count passes 1.0 after about 61
				// held frames. It then raises the reset request, zeroes the count and ends any
				// split freeze.
				_timeAttackResetCount += Time.deltaTime;

				if (_timeAttackResetCount > _timeAttackResetTime)
				{
					AudioMixing.Instance.StartTimeAttackSnapshot();
					Events.Broadcaster.Instance.RaiseEvent(new OnLocalPlayerTimeAttackResetRequest());

					_timeAttackResetCount = 0;

					TimeAttackStopPulseTimer();
				}
			}
			else
			{
				_timeAttackResetCount = 0;
			}

			// This sends a fill fraction for the button, for example 0.5 after half a second with
			// a one-second reset time.
			TimeAttackResetButtonProgress = _timeAttackResetCount / _timeAttackResetTime;

			_inputHeld = false;
		}

		private void HandleOnTimeAttackResetInputPressed(OnTimeAttackResetInputPressed obj)
		{
			// Only sets the flag. UpdateResetTimer uses it and clears it on the same frame.
			_inputHeld = true;
		}
	}
}
