/*
 * Runs a scripted single-player tutorial level and wires its UI, input, audio and onboarding
 * analytics together. Start reads the "tutorial_01" settings from CMS data, keeps only the scene
 * steps and message triggers that are enabled there, and builds one step handler per enabled
 * control prompt before the intro cameras and countdown play. When the countdown finishes, input
 * is turned on and the move step is entered. From then on Update polls analytic triggers, the
 * current step handler and an idle timer. Handlers report progress only by broadcasting
 * PlayerLeaveTutorialStep, which the manager uses to exit and discard them. Defining FMOD_ENABLED
 * here keeps the [Conditional("FMOD_ENABLED")] audio methods below compiled in.
 */
#define FMOD_ENABLED

using Events;
using FG.Common;
using FG.Common.CMS;
using FMOD.Studio;
using FMODUnity;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Rewired;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TMPro;
using UnityEngine;

namespace BrisaRa.Tutorial
{
	/// <summary>
	/// Scene component that owns every handler, trigger and counter below; the nested classes reach
	/// back into its private fields through the reference they are given.
	/// </summary>
	public class TutorialManager : MonoBehaviour
	{
		/// <summary>
		/// Repeating countdown: each time the remaining time reaches zero it raises Timeout and
		/// reloads the full delay, so it keeps firing every delay seconds for as long as Update is
		/// called without Reset.
		/// </summary>
		private class IdleTimer
		{
			private float _delay;

			private float _timer;

			public event Action Timeout;

			public IdleTimer(float delay)
			{
				// Both fields start at the delay, so the first timeout needs a full delay. For
				// example, with delay 30 and 0.5 s per Update it fires on the 60th call.
				_delay = (_timer = delay);
			}

			public void Update(float deltaTime)
			{
				_timer -= deltaTime;
				// The <= test fires even when a frame overshoots zero; Reset then discards the
				// overshoot instead of carrying it into the next period.
				if (_timer <= 0f)
				{
					this.Timeout?.Invoke();
					Reset();
				}
			}

			public void Reset()
			{
				_timer = _delay;
			}
		}

		/// <summary>
		/// Shared timing for one control prompt. _instructionsDelayTimer counts down once to reveal
		/// the instruction, _autoExitTimer counts down to a forced exit, and _activeTimer counts up
		/// from the handler's first Update; subclasses decide what input completes the step.
		/// </summary>
		private abstract class BaseStepHandler
		{
			protected string _enterHint;

			protected TutorialManager _tutorialManager;

			protected TutorialPromptViewModel _prompt;

			private float _autoExitDelay;

			private float _autoExitTimer;

			protected float _instructionsDelayTimer;

			protected float _delayBetweenInstructions;

			protected float _activeTimer;

			public BaseStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionsDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint = null)
			{
				_tutorialManager = tutorialManager;
				_autoExitDelay = autoExitDelay;
				_autoExitTimer = autoExitDelay;
				_instructionsDelayTimer = instructionsDelayTimer;
				_delayBetweenInstructions = delayBetweenInstructions;
				_prompt = prompt;
				// The enter hint is localised once, at construction; the camera handler is built
				// without one.
				_enterHint = tutorialManager._localisedStrings.GetString(enterHint);
				// The instruction is revealed by the moment this timer crosses from above zero to
				// zero or below, so a configured delay of zero or less is raised to Epsilon; the
				// instruction then shows on the first Update instead of never.
				if (_instructionsDelayTimer <= 0f)
				{
					_instructionsDelayTimer = Mathf.Epsilon;
				}
				if (controlsInstructions != null)
				{
					// A length mismatch only warns: the shorter length wins, so with 3 pages and 2
					// instructions pages 0 and 1 get text and page 2 keeps whatever it had.
					if (controlsInstructions.Length != prompt.Pages.Length)
					{
						GDbg.DebugLogWarning("Binding error of the controls instructions");
					}
					int pageCount = Mathf.Min(prompt.Pages.Length, controlsInstructions.Length);
					for (int i = 0; i < pageCount; i++)
					{
						prompt.Pages[i].Message.text = tutorialManager._localisedStrings.GetString(controlsInstructions[i]);
					}
				}
				else
				{
					GDbg.DebugLogWarning("Controls instructions null");
				}
			}

			public abstract void OnStepEnter();

			public abstract void OnStepExit();

			public abstract void Update();

			/// <summary>
			/// Invoked by the manager's idle timeout on the most recently entered handler; it
			/// lights the joystick highlight whatever the step is, and the manager's Update clears
			/// it on the next movement input.
			/// </summary>
			public void OnTimeout()
			{
				_tutorialManager._controlsViewModel.JoystickHighlightActive = true;
			}

			protected void ShowHintMessage(string message, Sprite emote = null)
			{
				_tutorialManager._tutorialViewModel.DropDownMessage.Message = message;
				_tutorialManager._tutorialViewModel.DropDownMessage.Emote = emote;
				_tutorialManager._tutorialViewModel.DropDownMessage.Show();
			}

			/// <summary>
			/// Adds the between-instructions delay so the forced exit comes later than the camera
			/// step's completion grace period. With autoExitDelay 5 and delay 2, auto exit is 7 s
			/// away while completion comes after 2 s.
			/// </summary>
			protected void ResetAutoExitTimer()
			{
				_autoExitTimer = _autoExitDelay + _delayBetweenInstructions;
			}

			/// <summary>
			/// Called at the top of each subclass Update. Once the instruction timer reaches zero
			/// it never runs again, so ShowInstruction happens exactly once per handler, right
			/// after triggers from the previous prompt that are marked RemoveOnNextPrompt are
			/// dropped. The auto-exit countdown starts with the first Update, not with the
			/// instruction. With a 1 s instruction delay and 5 s auto exit, the prompt shows at 1 s
			/// and the step is forced out at 5 s.
			/// </summary>
			protected void UpdateTimer()
			{
				if (_instructionsDelayTimer > 0f)
				{
					_instructionsDelayTimer -= Time.deltaTime;
					if (_instructionsDelayTimer <= 0f)
					{
						_tutorialManager.CleanUpAnalyticTriggers();
						ShowInstruction();
					}
				}
				_autoExitTimer -= Time.deltaTime;
				_activeTimer += Time.deltaTime;
			}

			/// <summary>
			/// A prompt with an animation never auto-exits, whatever the timer says; only the
			/// user's action can end it.
			/// </summary>
			protected bool IsAutoExit()
			{
				if (_prompt.HasAnimation)
				{
					return false;
				}
				return _autoExitTimer <= 0f;
			}

			protected abstract void ShowInstruction();
		}

		/// <summary>
		/// First step. Entering it enables the joystick hot zone and exiting disables it again, on
		/// top of showing and hiding the prompt.
		/// </summary>
		private sealed class MoveStepHandler : BaseStepHandler
		{
			private bool _moveDone;

			public MoveStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint)
				: base(tutorialManager, prompt, autoExitDelay, instructionDelayTimer, delayBetweenInstructions, controlsInstructions, enterHint)
			{
			}

			public override void OnStepEnter()
			{
				ShowHintMessage(_enterHint, _tutorialManager._emotes.happyFace);
				_tutorialManager._controlsViewModel.JoystickHotZoneActive = true;
			}

			public override void OnStepExit()
			{
				_prompt.SetActive(enabled: false);
				_tutorialManager._controlsViewModel.JoystickHotZoneActive = false;
			}

			/// <summary>
			/// Auto exit is tested first each frame. Either broadcast makes the manager's leave
			/// handler clear the current handler and remove this one from the dictionary. _moveDone
			/// also stops a second completed broadcast.
			/// </summary>
			public override void Update()
			{
				UpdateTimer();
				if (IsAutoExit())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("move_prompt"));
				}
				else if (!_moveDone && _activeTimer > _instructionsDelayTimer && IsUserMove())
				{
					_moveDone = true;
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("move_prompt", completed: true));
				}
			}

			/// <summary>
			/// Any non-zero value on either of the two axes read counts as movement; no dead zone
			/// is applied here.
			/// </summary>
			private bool IsUserMove()
			{
				if (_tutorialManager._rewiredPlayer.GetAxis(1) == 0f)
				{
					return _tutorialManager._rewiredPlayer.GetAxis(0) != 0f;
				}
				return true;
			}

			/// <summary>
			/// Reveals the joystick and prompt, records the prompt view, and registers a one-shot
			/// trigger for the first move. This trigger is not marked RemoveOnNextPrompt, so it
			/// stays in the list until the user actually moves, even after later prompts.
			/// </summary>
			protected override void ShowInstruction()
			{
				_tutorialManager._controlsViewModel.JoystickActive = true;
				_prompt.SetActive(enabled: true);
				_tutorialManager.TrackAnalyticStep("ftue_greenroom_prompt_move");
				AnalyticTrigger item = new AnalyticTrigger(IsUserMove, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_user_move");
				});
				_tutorialManager._analyticTriggers.Add(item);
			}
		}
		/// <summary>
		/// Completes on a button press; GetButtonDown is true only in the frame of the press, so a
		/// held button does not complete the step again on later frames.
		/// </summary>
		private sealed class JumpStepHandler : BaseStepHandler
		{
			private bool _jumpDone;

			public JumpStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint = null)
				: base(tutorialManager, prompt, autoExitDelay, instructionDelayTimer, delayBetweenInstructions, controlsInstructions, enterHint)
			{
			}

			public override void OnStepEnter()
			{
				ShowHintMessage(_enterHint, _tutorialManager._emotes.happyFace);
			}

			public override void OnStepExit()
			{
				_prompt.SetActive(enabled: false);
			}

			public override void Update()
			{
				UpdateTimer();
				if (IsAutoExit())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("jump_prompt"));
				}
				else if (!_jumpDone && IsUserJump())
				{
					_jumpDone = true;
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("jump_prompt", completed: true));
				}
			}

			private bool IsUserJump()
			{
				return _tutorialManager._rewiredPlayer.GetButtonDown(2);
			}

			protected override void ShowInstruction()
			{
				_tutorialManager._controlsViewModel.JumpButtonActive = true;
				_prompt.SetActive(enabled: true);
				_tutorialManager.TrackAnalyticStep("ftue_greenroom_prompt_jump");
				AnalyticTrigger item = new AnalyticTrigger(IsUserJump, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_user_jump");
				});
				_tutorialManager._analyticTriggers.Add(item);
			}
		}
		/// <summary>
		/// Same flow as the jump step, on a different button and with the red-face emote on entry.
		/// </summary>
		private sealed class DiveStepHandler : BaseStepHandler
		{
			private bool _diveDone;

			public DiveStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint = null)
				: base(tutorialManager, prompt, autoExitDelay, instructionDelayTimer, delayBetweenInstructions, controlsInstructions, enterHint)
			{
			}

			public override void OnStepEnter()
			{
				ShowHintMessage(_enterHint, _tutorialManager._emotes.redFace);
			}

			public override void OnStepExit()
			{
				_prompt.SetActive(enabled: false);
			}

			public override void Update()
			{
				UpdateTimer();
				if (IsAutoExit())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("dive_prompt"));
				}
				else if (!_diveDone && IsUserDive())
				{
					_diveDone = true;
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("dive_prompt", completed: true));
				}
			}

			private bool IsUserDive()
			{
				return _tutorialManager._rewiredPlayer.GetButtonDown(3);
			}

			protected override void ShowInstruction()
			{
				_tutorialManager._controlsViewModel.DiveButtonActive = true;
				_prompt.SetActive(enabled: true);
				_tutorialManager.TrackAnalyticStep("ftue_greenroom_prompt_dive");
				AnalyticTrigger item = new AnalyticTrigger(IsUserDive, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_user_dive");
				});
				_tutorialManager._analyticTriggers.Add(item);
			}
		}
		/// <summary>
		/// Completes on a button press. Its instruction also registers the egg pickup and drop
		/// analytics.
		/// </summary>
		private sealed class GrabStepHandler : BaseStepHandler
		{
			public GrabStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint = null)
				: base(tutorialManager, prompt, autoExitDelay, instructionDelayTimer, delayBetweenInstructions, controlsInstructions, enterHint)
			{
			}

			public override void OnStepEnter()
			{
				ShowHintMessage(_enterHint, _tutorialManager._emotes.egg);
			}

			public override void OnStepExit()
			{
				_prompt.SetActive(enabled: false);
			}

			public override void Update()
			{
				UpdateTimer();
				if (IsAutoExit())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("grab_prompt"));
				}
				else if (IsUserGrab())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("grab_prompt", completed: true));
				}
			}

			private bool IsUserGrab()
			{
				return _tutorialManager._rewiredPlayer.GetButtonDown(4);
			}

			/// <summary>
			/// All three triggers are marked RemoveOnNextPrompt, so any that have not fired are
			/// dropped when the next handler reveals its instruction. The egg predicates read the
			/// manager's counters: the grab count is 1 after the first pickup and the drop count is
			/// 1 after the first drop.
			/// </summary>
			protected override void ShowInstruction()
			{
				_tutorialManager._controlsViewModel.GrabButtonActive = true;
				_prompt.SetActive(enabled: true);
				_tutorialManager.TrackAnalyticStep("ftue_greenroom_prompt_grab");
				AnalyticTrigger grabTrigger = new AnalyticTrigger(IsUserGrab, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_user_grab");
				}, removeOnNextPrompt: true);
				AnalyticTrigger grabEggTrigger = new AnalyticTrigger(_tutorialManager.IsUserFirstTimeGrabEgg, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_grab_egg");
				}, removeOnNextPrompt: true);
				AnalyticTrigger dropEggTrigger = new AnalyticTrigger(_tutorialManager.IsUserFirstTimeDropEgg, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_drop_egg");
				}, removeOnNextPrompt: true);
				_tutorialManager._analyticTriggers.Add(grabTrigger);
				_tutorialManager._analyticTriggers.Add(grabEggTrigger);
				_tutorialManager._analyticTriggers.Add(dropEggTrigger);
			}
		}

		/// <summary>
		/// Two-phase completion. The first camera pan closes the prompt page and resets the auto
		/// exit. Completion is broadcast once _delayBetweenInstructions more seconds have passed.
		/// Entering hides the drop-down message instead of showing a hint.
		/// </summary>
		private sealed class CameraStepHandler : BaseStepHandler
		{
			private bool _cameraMoveDone;

			private float _completePromptTime;

			public CameraStepHandler(TutorialManager tutorialManager, TutorialPromptViewModel prompt, float autoExitDelay, float instructionDelayTimer, float delayBetweenInstructions, string[] controlsInstructions, string enterHint = null)
				: base(tutorialManager, prompt, autoExitDelay, instructionDelayTimer, delayBetweenInstructions, controlsInstructions, enterHint)
			{
			}

			public override void OnStepEnter()
			{
				_tutorialManager._tutorialViewModel.DropDownMessage.Hide();
			}

			public override void OnStepExit()
			{
				SetButtonsEnabled(enabled: true);
				_prompt.SetActive(enabled: false);
			}

			public override void Update()
			{
				UpdateTimer();
				if (IsAutoExit())
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("camera_prompt"));
					// After an auto exit, the completion checks are skipped for this frame.
					return;
				}
				if (!_cameraMoveDone && IsUserPanCam())
				{
					_cameraMoveDone = true;
					// Example: a pan at 3 s with a 2 s delay records 3, so the completed broadcast
					// comes once _activeTimer passes 5. The reset auto exit is 5 + 2 = 7 s away,
					// so it cannot come first.
					_completePromptTime = _activeTimer;
					_prompt.CloseCurrentPage();
					ResetAutoExitTimer();
				}
				// Stays true on every frame after the grace period until the manager clears the
				// current handler.
				if (_cameraMoveDone && _activeTimer > _completePromptTime + _delayBetweenInstructions)
				{
					Broadcaster.Instance.Broadcast(new PlayerLeaveTutorialStep("camera_prompt", completed: true));
				}
			}

			private bool IsUserPanCam()
			{
				if (_tutorialManager._rewiredPlayer.GetAxis(5) == 0f)
				{
					return _tutorialManager._rewiredPlayer.GetAxis(6) != 0f;
				}
				return true;
			}

			private bool IsUserResetCam()
			{
				return _tutorialManager._rewiredPlayer.GetButtonDown(40);
			}

			/// <summary>
			/// The jump button is hidden for the camera lesson and turned back on in OnStepExit.
			/// Turning LookPanelActive on is what makes the manager's Update start driving camera
			/// controls.
			/// </summary>
			protected override void ShowInstruction()
			{
				SetButtonsEnabled(enabled: false);
				_tutorialManager._controlsViewModel.LookPanelActive = true;
				_prompt.SetActive(enabled: true);
				_tutorialManager.TrackAnalyticStep("ftue_greenroom_prompt_pan_cam");
				AnalyticTrigger item = new AnalyticTrigger(IsUserPanCam, delegate
				{
					_tutorialManager.TrackAnalyticStep("ftue_greenroom_user_pan_cam");
				}, removeOnNextPrompt: true);
				_tutorialManager._analyticTriggers.Add(item);
			}

			private void SetButtonsEnabled(bool enabled)
			{
				_tutorialManager._controlsViewModel.JumpButtonActive = enabled;
			}
		}

		/// <summary>
		/// One-shot analytic hook polled every frame by the manager. The action runs the first
		/// frame the predicate is true, and the trigger is then marked completed so the manager
		/// drops it. RemoveOnNextPrompt lets CleanUpAnalyticTriggers discard it before it fires.
		/// </summary>
		private class AnalyticTrigger
		{
			public Func<bool> Predicate { get; private set; }

			public Action AnalyticAction { get; private set; }

			public bool IsCompleted { get; private set; }

			public bool RemoveOnNextPrompt { get; private set; }

			public AnalyticTrigger(Func<bool> predicate, Action analyticAction, bool removeOnNextPrompt = false)
			{
				Predicate = predicate;
				AnalyticAction = analyticAction;
				RemoveOnNextPrompt = removeOnNextPrompt;
			}

			public void Update()
			{
				if (!IsCompleted && Predicate())
				{
					AnalyticAction();
					IsCompleted = true;
				}
			}
		}

		/// <summary>
		/// Holds the event id and version that derived counters send with each tracked event.
		/// </summary>
		private abstract class BaseAnalyticEventCounter
		{
			protected string _Id;

			protected string _version;

			protected int count;

			public BaseAnalyticEventCounter(string id, string version)
			{
				_Id = id;
				_version = version;
			}
		}

		/// <summary>
		/// Reports an onboarding event when the character hits one of its target colliders, with a
		/// real-time cooldown between reports. Real time is used, so the time scale does not affect
		/// the cooldown.
		/// </summary>
		private class CharacterCollisionCounter : BaseAnalyticEventCounter
		{
			private float _lastCollisionTime;

			private float _collisionDelay;

			private Collider[] _targets;

			public CharacterCollisionCounter(string id, string version, Collider[] targets, float collisionDelay)
				: base(id, version)
			{
				_targets = targets;
				_collisionDelay = collisionDelay;
				// Starting at minus the delay lets the first hit count at any time. With delay
				// 0.25 the start value is -0.25 and the check becomes realtime > 0.
				_lastCollisionTime = 0f - collisionDelay;
			}

			public void OnCharacterCollision(Collision collision)
			{
				// CanApplyCollision is evaluated before IsTarget, so any override sees every
				// collider the character touches, target or not. The cooldown timestamp moves only
				// when both checks pass.
				if (CanApplyCollision(collision.collider) && IsTarget(collision.collider))
				{
					_lastCollisionTime = Time.realtimeSinceStartup;
					CatapultAnalyticsClient.Onboarding.OnboardingEvent.TrackEvent(_Id, _version);
				}
			}

			private bool IsTarget(Collider collider)
			{
				return Array.IndexOf(_targets, collider) >= 0;
			}

			protected virtual bool CanApplyCollision(Collider collider)
			{
				// Strictly greater: a hit exactly at the cooldown boundary is still ignored.
				return Time.realtimeSinceStartup > _lastCollisionTime + _collisionDelay;
			}
		}

		/// <summary>
		/// Counts travelator entries by collider change instead of time. Because CanApplyCollision
		/// sees every collider first, going from travelator A onto any other collider and back onto
		/// A counts A again; staying on A does not.
		/// </summary>
		private sealed class EnteredTravelatorsCounter : CharacterCollisionCounter
		{
			private Collider _lastCollider;

			public EnteredTravelatorsCounter(string id, string version, Collider[] targets, float collisionDelay)
				: base(id, version, targets, collisionDelay)
			{
			}

			/// <summary>
			/// _lastCollider is updated even when the result is false, so each call compares
			/// against the collider of the previous call.
			/// </summary>
			protected override bool CanApplyCollision(Collider collider)
			{
				if (base.CanApplyCollision(collider))
				{
					bool result = collider != _lastCollider;
					_lastCollider = collider;
					return result;
				}
				return false;
			}
		}

		[SerializeField]
		private TutorialTouchControlsViewModel _controlsViewModel;

		[SerializeField]
		private TutorialViewModel _tutorialViewModel;

		[SerializeField]
		private FallGuysCharacterController _fallGuysCharacter;

		[SerializeField]
		private CameraDirector _cameraDirector;

		[SerializeField]
		private Emotes _emotes;

		[SerializeField]
		private BaseTutorialStep[] _tutorialSteps;

		[SerializeField]
		private TutorialMessageTrigger[] _messageTriggers;

		[SerializeField]
		[DefaultToFirstInstance(typeof(LocalisedStrings))]
		private LocalisedStrings _localisedStrings;

		/// <summary>
		/// Cooldown shared by every collision counter except the travelator one, which is built
		/// with 0.
		/// </summary>
		[SerializeField]
		private float _collisionDelay = 0.25f;

		[SerializeField]
		private Transform _pickUpEggPointer;

		[SerializeField]
		private Transform _dropDownEggPointer;

		/// <summary>
		/// Appended after the common level banks in Awake; an empty value only logs a warning.
		/// </summary>
		[SerializeField]
		private string _levelMusicSoundBank = "BNK_Music_GP_Final";

		[SerializeField]
		private string _levelMusicEvent = "MUS_InGame_Round_Final";

		/// <summary>
		/// Target collider sets for the collision counters built in Start; each array feeds exactly
		/// one counter.
		/// </summary>
		[SerializeField]
		private Collider[] _travelators;

		[SerializeField]
		private Collider[] _pendulumball;

		[SerializeField]
		private Collider[] _big_yeetus;

		[SerializeField]
		private Collider[] _hammers;

		[SerializeField]
		private Collider[] _noodles;

		[SerializeField]
		private Collider[] _softPillars;

		[SerializeField]
		private Collider[] _jumpSpinner;

		/// <summary>
		/// Filled by step handlers when they reveal an instruction, polled in Update, and pruned
		/// when triggers complete or by CleanUpAnalyticTriggers.
		/// </summary>
		private List<AnalyticTrigger> _analyticTriggers = new List<AnalyticTrigger>();

		private CharacterCollisionCounter[] _analyticCharacterCollisionCounters;

		/// <summary>
		/// Keyed by prompt id. Entries are removed when their step is left, so each step runs at
		/// most once, and reaching an id that has already been removed does nothing.
		/// </summary>
		private Dictionary<string, BaseStepHandler> _stepHandlers = new Dictionary<string, BaseStepHandler>();

		/// <summary>
		/// Cleared whenever any step is left; _lastStepHandler keeps the most recently entered
		/// handler so the idle timeout still has a target between steps.
		/// </summary>
		private BaseStepHandler _currentStepHandler;

		private BaseStepHandler _lastStepHandler;

		private FallGuysCharacterControllerInput _playerInput;

		private Player _rewiredPlayer;

		private CustomController _customController;

		/// <summary>
		/// Stays null until the countdown finishes, so idle tracking does not run during the intro.
		/// </summary>
		private IdleTimer _idleHandler;

		private float _idleTriggerDelay;

		/// <summary>
		/// Id of the most recently completed step, sent with the skip event; stays empty if no step
		/// was completed.
		/// </summary>
		private string _lastStepId = string.Empty;

		private float _dropEggMessageDelay;

		private float _niceDropMessageDelay;

		/// <summary>
		/// Nullable because NiceEggDrop deregisters it and clears it after the first nice drop.
		/// </summary>
		private EventSystem.Handle? _playerDropEventHandle;

		private bool _eggInsideDropZone;

		/// <summary>
		/// Grab and drop counters increase on every carry start and stop; the one-time behaviour
		/// keys off the values 0 and 1.
		/// </summary>
		private int _userGrabEggCounter;

		private int _userDropEggCounter;

		private int _userNiceDropEggCounter;

		private string[] _levelSoundBanks;

		private EventInstance _musicInstance;

		private EventInstance _ambienceInstance;

		private LevelArchetype _levelArchetype;

		private ClientPlayerUpdateManager _playerUpdateManager;

		public static TutorialManager Instance { get; private set; }

		/// <summary>
		/// Set once the intro cameras finish.
		/// </summary>
		public bool IsGamePlaying { get; private set; }

		/// <summary>
		/// Marks the character as a local tutorial player. It then builds the sound-bank list as
		/// the common banks plus one slot for the level music. With 4 common banks the array has 5
		/// entries and index 4 holds the music bank. If that name is empty the last slot is left
		/// null.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			_fallGuysCharacter.IsControlledLocally = true;
			_fallGuysCharacter.IsTutorialMode = true;
			_fallGuysCharacter.IsLocalPlayer = true;
			_levelSoundBanks = new string[AudioManager.EventMasterData.CommonLevelSoundBanks.Length + 1];
			AudioManager.EventMasterData.CommonLevelSoundBanks.CopyTo(_levelSoundBanks, 0);
			if (!string.IsNullOrEmpty(_levelMusicSoundBank))
			{
				_levelSoundBanks[AudioManager.EventMasterData.CommonLevelSoundBanks.Length] = _levelMusicSoundBank;
			}
			else
			{
				GDbg.DebugLogWarning("Invalid level music SoundBank: " + _levelMusicSoundBank);
			}
			Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_levelSoundBanks, true));
			// Created here rather than in Start so that Start can register the character with it.
			CreatePlayerUpdateManager();
		}

		private void CreatePlayerUpdateManager()
		{
			GameObject gameObject = new GameObject("ClientPlayerUpdateManager");
			_playerUpdateManager = gameObject.AddComponent<ClientPlayerUpdateManager>();
		}

		private void OnEnable()
		{
			Broadcaster.Instance.Register<PlayerReachTutorialStep>(OnPlayerReachTutorialStep);
			Broadcaster.Instance.Register<PlayerLeaveTutorialStep>(OnPlayerLeaveTutorialStep);
			Broadcaster.Instance.Register<PlayerReachMessageTrigger>(OnPlayerReachMessageTrigger);
			// The handle is kept because NiceEggDrop deregisters this one subscription by itself,
			// before OnDisable runs.
			_playerDropEventHandle = Broadcaster.Instance.Register<EggDropZoneUpdate>(OnEggDropZoneUpdate);
			_fallGuysCharacter.OnStartCarrying += OnCharacterStartCarrying;
			_fallGuysCharacter.OnStopCarrying += OnCharacterStopCarrying;
			_fallGuysCharacter.OnCollision += OnCharacterCollision;
		}

		/// <summary>
		/// Undoes every OnEnable subscription, then shuts down audio and unloads the banks loaded
		/// in Awake.
		/// </summary>
		private void OnDisable()
		{
			Broadcaster.Instance.Deregister<PlayerReachTutorialStep>(OnPlayerReachTutorialStep);
			Broadcaster.Instance.Deregister<PlayerLeaveTutorialStep>(OnPlayerLeaveTutorialStep);
			Broadcaster.Instance.Deregister<PlayerReachMessageTrigger>(OnPlayerReachMessageTrigger);
			Broadcaster.Instance.Deregister(_playerDropEventHandle);
			_fallGuysCharacter.OnStartCarrying -= OnCharacterStartCarrying;
			_fallGuysCharacter.OnStopCarrying -= OnCharacterStopCarrying;
			_fallGuysCharacter.OnCollision -= OnCharacterCollision;
			ShutdownAudio();
			Singleton<RewiredManager>.Instance.SetActiveMap(1, 0, false, false);
		}

		/// <summary>
		/// _rewiredPlayer must be set here before any step handler runs, because handlers and
		/// IsAnyInput read it. Character input stays off and the controls stay hidden until the
		/// countdown finishes.
		/// </summary>
		private void Start()
		{
			_rewiredPlayer = ReInput.players.GetPlayer(0);
			_customController = _rewiredPlayer.controllers.CustomControllers[0];
			_tutorialViewModel.ObjectiveText = _localisedStrings.GetString("tutorial_objective");
			_tutorialViewModel.ReminderText = _localisedStrings.GetString("tutorial_objective");
			_tutorialViewModel.ShowObjective = false;
			_tutorialViewModel.ShowReminder = false;
			_tutorialViewModel.SkipButtonActive = false;
			_playerInput = _fallGuysCharacter.GetComponentInChildren<FallGuysCharacterControllerInput>();
			_playerInput.AcceptInput = false;
			_controlsViewModel.HidePrompts();
			_controlsViewModel.JoystickHotZoneActive = false;
			ResetHighlights();
			SetControlsVisible(active: false);
			ApplyOutfit();
			_dropDownEggPointer.gameObject.SetActive(value: false);
			_playerUpdateManager.RegisterPlayer(_fallGuysCharacter, isLocalPlayer: true);
			// The idle and egg-message delays are written straight into fields. If no CMS data is
			// found, no handlers are built and the scene steps and message triggers are left as
			// authored, so reaching a step does nothing.
			if (GetTutorialData(out var enabledControlsPrompts, out var enabledMessagePrompts, out var autoExitDelay, out var autoCloseMessageDelay, out _idleTriggerDelay, out _dropEggMessageDelay, out _niceDropMessageDelay))
			{
				string[] enabledStepsIds = enabledControlsPrompts.Select((CMSTutorialControlPromptSchema x) => x.Id).ToArray();
				InitTutorialSteps(enabledStepsIds);
				CreateStepHandlers(enabledControlsPrompts, autoExitDelay);
				InitMessageTriggers(enabledMessagePrompts);
				_tutorialViewModel.DropDownMessage.AutoCloseDelay = autoCloseMessageDelay;
			}
			else
			{
				UnityEngine.Debug.LogError("Can't get tutorial data from CMS");
			}
			// Built after the possible CMS failure, so collision analytics work either way. The
			// travelator counter uses a cooldown of 0 and relies on its same-collider check
			// instead.
			_analyticCharacterCollisionCounters = new CharacterCollisionCounter[7]
			{
				new EnteredTravelatorsCounter("ftue_greenroom_entered_travelators", "tutorial_01", _travelators, 0f),
				new CharacterCollisionCounter("ftue_greenroom_hit_pendulumball", "tutorial_01", _pendulumball, _collisionDelay),
				new CharacterCollisionCounter("ftue_greenroom_big_yeetus", "tutorial_01", _big_yeetus, _collisionDelay),
				new CharacterCollisionCounter("ftue_greenroom_hammers", "tutorial_01", _hammers, _collisionDelay),
				new CharacterCollisionCounter("ftue_greenroom_noodle", "tutorial_01", _noodles, _collisionDelay),
				new CharacterCollisionCounter("ftue_greenroom_soft_pillar", "tutorial_01", _softPillars, _collisionDelay),
				new CharacterCollisionCounter("ftue_greenroom_jump_spinner", "tutorial_01", _jumpSpinner, _collisionDelay)
			};
			StartPreparationPhaseAudio();
			// The rest of the start-up flow continues in OnIntroCamerasComplete, which is passed
			// as the completion callback.
			_cameraDirector.UseIntroCameras(OnIntroCamerasComplete);
			TrackAnalyticStep("ftue_greenroom_level_loaded");
		}

		/// <summary>
		/// Order matters. Triggers are polled before the step handler, so a trigger added by
		/// ShowInstruction during the handler's Update is first checked next frame. Completed
		/// triggers are removed after the loop rather than during it.
		/// </summary>
		private void Update()
		{
			if (_controlsViewModel.LookPanelActive)
			{
				_cameraDirector.HandlePlayerCameraControls();
			}
			if (_analyticTriggers.Count > 0)
			{
				for (int i = 0; i < _analyticTriggers.Count; i++)
				{
					_analyticTriggers[i].Update();
				}
				_analyticTriggers.RemoveAll((AnalyticTrigger x) => x.IsCompleted);
			}
			if (_currentStepHandler != null)
			{
				_currentStepHandler.Update();
			}
			if (_idleHandler != null)
			{
				// Only the two movement axes count as activity; presses that IsAnyInput does not
				// read leave the idle timer running.
				if (IsAnyInput())
				{
					_idleHandler.Reset();
					if (_controlsViewModel.AnyHighlightActive)
					{
						ResetHighlights();
					}
					if (_tutorialViewModel.ShowReminder)
					{
						_tutorialViewModel.ShowReminder = false;
					}
				}
				else
				{
					_idleHandler.Update(Time.deltaTime);
				}
			}
		}

		/// <summary>
		/// Every onboarding step, from this class and from the handlers, is tagged with the
		/// "tutorial_01" version.
		/// </summary>
		public void TrackAnalyticStep(string step)
		{
			CatapultAnalyticsClient.Onboarding.OnboardingStep.TrackEvent(step, "tutorial_01");
		}

		/// <summary>
		/// With the Conditional attribute, calls to these audio methods are compiled only while
		/// FMOD_ENABLED is defined, which the top of the file does.
		/// </summary>
		[Conditional("FMOD_ENABLED")]
		private void StartPreparationPhaseAudio()
		{
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 1f);
			// CreateAudioEvent returns a nullable; when it has no value the stored instance is
			// left as is and nothing is started.
			EventInstance? eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.PreparationPhaseFallbackMusic);
			if (eventInstance.HasValue)
			{
				_musicInstance = eventInstance.Value;
				_musicInstance.start();
			}
			eventInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.AmbiencesLoopEvent);
			if (eventInstance.HasValue)
			{
				_ambienceInstance = eventInstance.Value;
				_ambienceInstance.start();
			}
		}

		/// <summary>
		/// Stops only the preparation music, immediately; the ambience started with it keeps
		/// playing into the round.
		/// </summary>
		[Conditional("FMOD_ENABLED")]
		private void FinishPreparationPhaseAudio()
		{
			AudioManager.StopAudioEvent(ref _musicInstance, immediate: true);
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 0f);
		}

		/// <summary>
		/// Overwrites _musicInstance, whose preparation music FinishPreparationPhaseAudio already
		/// stopped when the intro ended.
		/// </summary>
		[Conditional("FMOD_ENABLED")]
		private void StartRoundAudio()
		{
			if (!string.IsNullOrEmpty(_levelMusicEvent))
			{
				EventInstance? eventInstance = AudioManager.CreateAudioEvent(_levelMusicEvent);
				if (eventInstance.HasValue)
				{
					_musicInstance = eventInstance.Value;
					_musicInstance.start();
				}
			}
		}

		[Conditional("FMOD_ENABLED")]
		private void StopAudio()
		{
			AudioManager.StopAudioEvent(ref _musicInstance, immediate: true);
			AudioManager.StopAudioEvent(ref _ambienceInstance, immediate: true);
		}

		[Conditional("FMOD_ENABLED")]
		private void ShutdownAudio()
		{
			StopAudio();
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 0f);
			Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_levelSoundBanks));
		}

		/// <summary>
		/// Walks backwards so that RemoveAt does not shift unvisited entries. Called from
		/// UpdateTimer just before a new instruction is shown.
		/// </summary>
		private void CleanUpAnalyticTriggers()
		{
			for (int index = _analyticTriggers.Count - 1; index >= 0; index--)
			{
				if (_analyticTriggers[index].RemoveOnNextPrompt)
				{
					_analyticTriggers.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Reads the same two axes as the move step's IsUserMove.
		/// </summary>
		private bool IsAnyInput()
		{
			if (_rewiredPlayer.GetAxis(1) == 0f)
			{
				return _rewiredPlayer.GetAxis(0) != 0f;
			}
			return true;
		}

		/// <summary>
		/// Hands the camera to the character, announces the end of the intro, and starts the
		/// countdown. Its two events are subscribed here and removed again in OnCountdownFinished.
		/// </summary>
		private void OnIntroCamerasComplete()
		{
			_cameraDirector.SetDesiredCloseTarget(_fallGuysCharacter.CachedGameObject);
			_cameraDirector.UseCloseShot();
			Broadcaster.Instance.Broadcast(new GameStateEvents.IntroCameraSequenceEndedEvent());
			IsGamePlaying = true;
			_tutorialViewModel.ShowObjective = true;
			_tutorialViewModel.Countdown += OnCountdown;
			_tutorialViewModel.CountdownFinished += OnCountdownFinished;
			_tutorialViewModel.StartCountdown();
			FinishPreparationPhaseAudio();
			TrackAnalyticStep("ftue_greenroom_countdown_started");
		}

		/// <summary>
		/// Plays the stinger for 3, 2, 1 and 0. At 1 the Go sound is also handed to PerformAction
		/// with a 1-second argument; any other number only logs a warning.
		/// </summary>
		private void OnCountdown(int number)
		{
			switch (number)
			{
			case 3:
				AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownStinger);
				AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownThree);
				break;
			case 2:
				AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownTwo);
				break;
			case 1:
				AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownOne);
				this.PerformAction(1f, delegate
				{
					AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownGo);
				});
				break;
			case 0:
				AudioManager.PlayOneShot(AudioManager.EventMasterData.StartPlay);
				break;
			default:
				GDbg.DebugLogWarning("Unknown countdown number: " + number);
				break;
			}
		}

		/// <summary>
		/// Unsubscribes the countdown events so they act once. ExitTutorial is registered only now,
		/// so exit requests before play starts are not handled.
		/// </summary>
		private void OnCountdownFinished()
		{
			_tutorialViewModel.Countdown -= OnCountdown;
			_tutorialViewModel.CountdownFinished -= OnCountdownFinished;
			Broadcaster.Instance.Register<ExitTutorial>(OnExitTutorial);
			Singleton<RewiredManager>.Instance.SetActiveMap(0);
			_playerInput.SetPlayerIndex(0);
			_playerInput.AcceptInput = true;
			_tutorialViewModel.SkipButtonActive = true;
			_idleHandler = new IdleTimer(_idleTriggerDelay);
			_idleHandler.Timeout += OnIdleTimeout;
			TrackAnalyticStep("ftue_greenroom_countdown_go");
			CatapultAnalyticsClient.Onboarding.OnboardingStart.TrackEvent("tutorial_01");
			// Enters the first step by calling the handler method directly, so entry does not go
			// through a broadcast.
			OnPlayerReachTutorialStep(new PlayerReachTutorialStep("move_prompt"));
			StartRoundAudio();
			_playerUpdateManager.GameIsStarting();
		}

		/// <summary>
		/// Deregisters first so that a second exit event is ignored. A qualified exit plays victory
		/// audio and shows the qualified screen, which calls CompleteTutorial when it finishes. A
		/// skip reports the last completed step id and completes at once.
		/// </summary>
		private void OnExitTutorial(ExitTutorial e)
		{
			Broadcaster.Instance.Deregister<ExitTutorial>(OnExitTutorial);
			if (e.Qualified)
			{
				AudioManager.PlayGameplayEndAudio(isVictory: true);
				CatapultAnalyticsClient.Onboarding.OnboardingComplete.TrackEvent("tutorial_01");
			}
			else
			{
				CatapultAnalyticsClient.Onboarding.OnboardingSkip.TrackEvent(_lastStepId, "tutorial_01");
			}
			_playerUpdateManager.UnregisterAllPlayers();
			SetControlsVisible(active: false);
			_playerInput.DisableInput();
			ClearLookInput();
			Singleton<GlobalGameStateClient>.Instance.SkipSplashScreen = true;
			if (e.Qualified)
			{
				StopAudio();
				BrisaRa.UI.QualifiedScreenViewModel.Show("qualified", CompleteTutorial);
				TrackAnalyticStep("ftue_greenroom_user_qualified");
			}
			else
			{
				CompleteTutorial();
			}
		}

		/// <summary>
		/// Unknown ids, and ids already removed on leave, are ignored. The previous handler is
		/// exited before the new one is entered, and both the current and last references point to
		/// the new handler.
		/// </summary>
		private void OnPlayerReachTutorialStep(PlayerReachTutorialStep e)
		{
			if (_stepHandlers.TryGetValue(e.stepId, out var value))
			{
				if (_currentStepHandler != null)
				{
					_currentStepHandler.OnStepExit();
				}
				value.OnStepEnter();
				_lastStepHandler = (_currentStepHandler = value);
			}
		}

		/// <summary>
		/// OnStepExit runs only while the id is still registered; the current handler is cleared
		/// and the id removed in every case. Example: completing "move_prompt" records it as the
		/// last step id and removes it, so a later PlayerReachTutorialStep("move_prompt") does
		/// nothing.
		/// </summary>
		private void OnPlayerLeaveTutorialStep(PlayerLeaveTutorialStep e)
		{
			if (_stepHandlers.TryGetValue(e.stepId, out var value))
			{
				if (e.completed)
				{
					_lastStepId = e.stepId;
				}
				value.OnStepExit();
			}
			_currentStepHandler = null;
			_stepHandlers.Remove(e.stepId);
		}

		/// <summary>
		/// Shows the reminder and asks the last entered handler to highlight the joystick; the next
		/// movement input in Update hides both again.
		/// </summary>
		private void OnIdleTimeout()
		{
			_tutorialViewModel.ShowReminder = true;
			if (_lastStepHandler != null)
			{
				_lastStepHandler.OnTimeout();
			}
		}

		private void ResetHighlights()
		{
			_controlsViewModel.JoystickHighlightActive = false;
		}

		private void OnPlayerReachMessageTrigger(PlayerReachMessageTrigger e)
		{
			_tutorialViewModel.DropDownMessage.Message = e.message;
			_tutorialViewModel.DropDownMessage.Emote = e.sprite;
			_tutorialViewModel.DropDownMessage.Show();
		}

		/// <summary>
		/// Used for the egg messages, which show no emote.
		/// </summary>
		private void ShowDropDownMessage(string text)
		{
			_tutorialViewModel.DropDownMessage.Message = text;
			_tutorialViewModel.DropDownMessage.Emote = null;
			_tutorialViewModel.DropDownMessage.Show();
		}

		private void SetControlsVisible(bool active)
		{
			_controlsViewModel.JoystickActive = active;
			_controlsViewModel.LookPanelActive = active;
			_controlsViewModel.JumpButtonActive = active;
			_controlsViewModel.GrabButtonActive = active;
			_controlsViewModel.DiveButtonActive = active;
		}

		private void CompleteTutorial()
		{
			Broadcaster.Instance.Broadcast(new TutorialFinished());
		}

		private void ApplyOutfit()
		{
			Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(_fallGuysCharacter.CachedGameObject, Singleton<GlobalGameStateClient>.Instance.PlayerProfile.CustomisationSelections);
		}

		/// <summary>
		/// Besides broadcasting a camera input reset, it clears the values held on the custom
		/// controller for axes 5 and 6, the ids the camera step reads through the player.
		/// </summary>
		private void ClearLookInput()
		{
			Broadcaster.Instance.Broadcast(new ResetPlayerCameraInput());
			_customController.ClearAxisValue(5);
			_customController.ClearAxisValue(6);
		}

		/// <summary>
		/// Defaults are written first so every out value is valid even when false is returned: 5 s
		/// prompt auto exit, 5 s message auto close, 30 s idle, and 1 s for each egg message. True
		/// means the "tutorial_01" schema exists; if the selected setup entry is null, the prompt
		/// arrays stay empty. Null and disabled prompts are filtered out.
		/// </summary>
		private bool GetTutorialData(out CMSTutorialControlPromptSchema[] enabledControlsPrompts, out CMSTutorialMessagePromptSchema[] enabledMessagePrompts, out float autoExitDelay, out float autoCloseMessageDelay, out float idleTriggerDelay, out float dropEggMessageDelay, out float niceDropMessageDelay)
		{
			enabledControlsPrompts = new CMSTutorialControlPromptSchema[0];
			enabledMessagePrompts = new CMSTutorialMessagePromptSchema[0];
			autoExitDelay = 5f;
			autoCloseMessageDelay = 5f;
			idleTriggerDelay = 30f;
			dropEggMessageDelay = 1f;
			niceDropMessageDelay = 1f;
			Dictionary<string, CMSTutorialSchema> tutorialSchemas = CMSLoader.Instance?.CMSData?.Tutorial;
			if (tutorialSchemas != null && tutorialSchemas.TryGetValue("tutorial_01", out var tutorialSchema))
			{
				autoExitDelay = tutorialSchema.secondsAutoClosePromptDelay;
				autoCloseMessageDelay = tutorialSchema.secondsAutoCloseMessageDelay;
				idleTriggerDelay = tutorialSchema.secondsIdleDelay;
				dropEggMessageDelay = tutorialSchema.secondsDropEggMsgDelay;
				niceDropMessageDelay = tutorialSchema.secondsNiceDropMsgDelay;
				CMSTutorialSetupSchema setupSchema = tutorialSchema.Settings[tutorialSchema.tutorialSetupIndex];
				if (setupSchema != null)
				{
					enabledControlsPrompts = setupSchema.ControlPrompts.Where((CMSTutorialControlPromptSchema x) => x != null && x.Enabled).ToArray();
					enabledMessagePrompts = setupSchema.MessagePrompts.Where((CMSTutorialMessagePromptSchema x) => x != null && x.Enabled).ToArray();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Scene steps whose id is empty or not among the enabled prompts are cleared; the others
		/// are enabled.
		/// </summary>
		private void InitTutorialSteps(string[] enabledStepsIds)
		{
			HashSet<string> hash = new HashSet<string>(enabledStepsIds);
			BaseTutorialStep[] tutorialSteps = _tutorialSteps;
			foreach (BaseTutorialStep baseTutorialStep in tutorialSteps)
			{
				if (string.IsNullOrEmpty(baseTutorialStep.Id) || !hash.Contains(baseTutorialStep.Id))
				{
					baseTutorialStep.Clear();
				}
				else
				{
					baseTutorialStep.enabled = true;
				}
			}
		}

		/// <summary>
		/// A message trigger is destroyed when its id is empty or not enabled, or when its prompt
		/// has no message text. Survivors get their text localised from the prompt's message key.
		/// </summary>
		private void InitMessageTriggers(CMSTutorialMessagePromptSchema[] enabledPrompts)
		{
			string[] source = enabledPrompts.Where((CMSTutorialMessagePromptSchema x) => x != null).Select((CMSTutorialMessagePromptSchema x) => x.Id).ToArray();
			HashSet<string> hash = new HashSet<string>(source);
			TutorialMessageTrigger[] messageTriggers = _messageTriggers;
			foreach (TutorialMessageTrigger messageTrigger in messageTriggers)
			{
				if (string.IsNullOrEmpty(messageTrigger.Id) || !hash.Contains(messageTrigger.Id))
				{
					UnityEngine.Object.Destroy(messageTrigger.gameObject);
					continue;
				}
				CMSTutorialMessagePromptSchema promptSchema = enabledPrompts.Where((CMSTutorialMessagePromptSchema x) => x.Id == messageTrigger.Id).FirstOrDefault();
				if (promptSchema != null)
				{
					if (string.IsNullOrEmpty(promptSchema.Message))
					{
						GDbg.DebugLogWarning("Can't find in CMS message for: " + messageTrigger.Id);
						UnityEngine.Object.Destroy(messageTrigger.gameObject);
					}
					else
					{
						messageTrigger.Message = _localisedStrings.GetString(promptSchema.Message);
					}
				}
				else
				{
					GDbg.DebugLogWarning("Can't prompt with Id : " + messageTrigger.Id);
					UnityEngine.Object.Destroy(messageTrigger.gameObject);
				}
			}
		}

		/// <summary>
		/// Builds one handler per enabled prompt that has a view, passing each prompt's duration as
		/// the between-instructions delay. A prompt id that appears twice makes Dictionary.Add
		/// throw an ArgumentException. The camera handler gets no enter message.
		/// </summary>
		private void CreateStepHandlers(CMSTutorialControlPromptSchema[] enabledPrompts, float autoExitDelay)
		{
			TutorialPromptViewModel prompt = null;
			foreach (CMSTutorialControlPromptSchema promptSchema in enabledPrompts)
			{
				if (!_controlsViewModel.TryGetPrompt(promptSchema.Id, out prompt))
				{
					GDbg.DebugLogWarning("Can't find view for " + promptSchema.Id + ".");
					continue;
				}
				switch (promptSchema.Id)
				{
				case "move_prompt":
					_stepHandlers.Add("move_prompt", new MoveStepHandler(this, prompt, autoExitDelay, promptSchema.secondsInstructionsAppearDelay, promptSchema.secondsInstructionsDuration, promptSchema.ControlInstructions, promptSchema.EnterMessage));
					break;
				case "jump_prompt":
					_stepHandlers.Add("jump_prompt", new JumpStepHandler(this, prompt, autoExitDelay, promptSchema.secondsInstructionsAppearDelay, promptSchema.secondsInstructionsDuration, promptSchema.ControlInstructions, promptSchema.EnterMessage));
					break;
				case "dive_prompt":
					_stepHandlers.Add("dive_prompt", new DiveStepHandler(this, prompt, autoExitDelay, promptSchema.secondsInstructionsAppearDelay, promptSchema.secondsInstructionsDuration, promptSchema.ControlInstructions, promptSchema.EnterMessage));
					break;
				case "grab_prompt":
					_stepHandlers.Add("grab_prompt", new GrabStepHandler(this, prompt, autoExitDelay, promptSchema.secondsInstructionsAppearDelay, promptSchema.secondsInstructionsDuration, promptSchema.ControlInstructions, promptSchema.EnterMessage));
					break;
				case "camera_prompt":
					_stepHandlers.Add("camera_prompt", new CameraStepHandler(this, prompt, autoExitDelay, promptSchema.secondsInstructionsAppearDelay, promptSchema.secondsInstructionsDuration, promptSchema.ControlInstructions));
					break;
				default:
					GDbg.DebugLogWarning("Enabled unknown step " + promptSchema.Id);
					break;
				}
			}
		}

		/// <summary>
		/// Both helpers are checked against counters that are increased after the check. The
		/// "never" test is therefore true during the first pickup, and the "first time" test is
		/// true from then until the second pickup.
		/// </summary>
		private bool IsUserNeverGrabEgg()
		{
			return _userGrabEggCounter == 0;
		}

		private bool IsUserFirstTimeGrabEgg()
		{
			return _userGrabEggCounter == 1;
		}

		/// <summary>
		/// Only on the first pickup: swaps the pickup pointer for the drop pointer, hides the
		/// current message and schedules the drop-egg message after _dropEggMessageDelay.
		/// </summary>
		private void OnCharacterStartCarrying(CarryObject carryObject)
		{
			if (IsUserNeverGrabEgg())
			{
				_pickUpEggPointer.gameObject.SetActive(value: false);
				_dropDownEggPointer.gameObject.SetActive(value: true);
				_tutorialViewModel.DropDownMessage.Hide();
				this.PerformAction(_dropEggMessageDelay, PostMessageDropEgg);
			}
			_userGrabEggCounter++;
		}

		/// <summary>
		/// Until the first nice drop, each drop is judged by the last drop-zone state received:
		/// inside counts as a nice drop, outside sends a fail event.
		/// </summary>
		private void OnCharacterStopCarrying(CarryObject carryObject, FallGuysCharacterController.StopCarryingReason stopCarryingReason)
		{
			if (IsUserNeverNiceDrop())
			{
				if (_eggInsideDropZone)
				{
					NiceEggDrop();
				}
				else
				{
					CatapultAnalyticsClient.Onboarding.OnboardingEvent.TrackEvent("ftue_greenroom_eggdrop_fail", "tutorial_01");
				}
			}
			_userDropEggCounter++;
		}

		private void OnCharacterCollision(Collision collision)
		{
			// Collision events are subscribed in OnEnable, which runs before Start builds the
			// counters, so early collisions find the array null.
			if (_analyticCharacterCollisionCounters != null)
			{
				for (int i = 0; i < _analyticCharacterCollisionCounters.Length; i++)
				{
					_analyticCharacterCollisionCounters[i].OnCharacterCollision(collision);
				}
			}
		}

		private bool IsUserFirstTimeDropEgg()
		{
			return _userDropEggCounter == 1;
		}

		private bool IsUserNeverNiceDrop()
		{
			return _userNiceDropEggCounter == 0;
		}

		/// <summary>
		/// Also counts a nice drop when the egg is reported inside the zone while the character is
		/// carrying nothing.
		/// </summary>
		private void OnEggDropZoneUpdate(EggDropZoneUpdate e)
		{
			_eggInsideDropZone = e.IsEggInside;
			if (e.IsEggInside && _fallGuysCharacter.CarryObject == null)
			{
				NiceEggDrop();
			}
		}

		/// <summary>
		/// Increasing the counter stops later drops from being judged, and deregistering and
		/// clearing the handle stops further zone updates. The drop pointer is hidden and the
		/// congratulation message is scheduled after _niceDropMessageDelay.
		/// </summary>
		private void NiceEggDrop()
		{
			_userNiceDropEggCounter++;
			Broadcaster.Instance.Deregister(_playerDropEventHandle);
			_playerDropEventHandle = null;
			_dropDownEggPointer.gameObject.SetActive(value: false);
			this.PerformAction(_niceDropMessageDelay, PostMessageNiceDrop);
			TrackAnalyticStep("ftue_greenroom_drop_egg_in_nest");
		}

		private void PostMessageDropEgg()
		{
			ShowDropDownMessage(_localisedStrings.GetString("tutorial_drop_egg_msg"));
		}

		private void PostMessageNiceDrop()
		{
			ShowDropDownMessage(_localisedStrings.GetString("tutorial_drop_egg_nice_msg"));
		}
	}
}
