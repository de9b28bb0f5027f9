/*
 * Collects debug information about one character controller into small data objects and raises an
 * event for each group when its data changes. StartTrackingData stores the controller, player id
 * and policy, then defers setup to OnFGCCInitialized. That callback caches the controller's
 * components, fills the static data, creates fresh data objects and registers handlers. Speed,
 * motor functions, animation, desired move, modifiers and speed boost are polled every LateUpdate.
 * Carry, grab, mantle, collision and slide data come from event handlers that are registered only
 * for a locally controlled character under FullData. StopTrackingData removes every registration
 * and raises OnStopTrackingData; round end, this player's progress message, disconnects,
 * finishing, offline playground load or a destroyed character all trigger it.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using Events;
using BrisaRa;
using LiveOps.Challenges;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using CarryObject = FG.Common.CarryObject;
using MotorSystem = FG.Common.Character.MotorSystem;

namespace FG.Common
{
	public class CharacterDataTracker : MonoBehaviour
	{
		/// <summary>
		/// FullData adds the animator parameter listing, per-frame CanMantle polling and the
		/// local-player event handlers; BasicData gets only the polled basic, modifier and speed
		/// boost data plus the stop triggers.
		/// </summary>
		public enum TrackingPolicy
		{
			BasicData,
			FullData,
		}

		public class CharacterStaticData
		{
			public string PlayerName;
			public string PlayerType;
		}
		/// <summary>
		/// Refreshed on every LateUpdate and handed to OnBasicDataUpdated; most values are stored
		/// as ready-formatted text.
		/// </summary>
		public class CharacterBasicData
		{
			/// <summary>
			/// Formatted as "(max) current", e.g. a running maximum of 4.2 and a current speed of
			/// 3.1 give "(4.20) 3.10 m/s".
			/// </summary>
			public string RigidbodySpeed;
			public string RigidbodyAngularSpeed;
			public string CurrentMotorFunctions;
			public string CurrentAnimationClip;
			public string CurrentAnimationParameters;
			public string LodData;
			public Vector3 DesiredMoveWorld;
			public Vector3 DesiredMoveLocal;
		}
		/// <summary>
		/// Filled only by the carry event handlers, so it keeps its initial null fields unless the
		/// character is local and tracked with FullData.
		/// </summary>
		public class CharacterCarryData
		{
			public string LastCarryObject;
			public string DropReason;
			public string LastReleaseForce;
		}
		public class CharacterCollisionData
		{
			public bool CollisionsEnabled;
			public string LastCollisionImpulse;
			public string LastCollisionRelativeVelocity;
			public string LastCollisionType;
			public string LastCollisionObjectName;
		}
		public class CharacterMantleData
		{
			public bool CanMantle;
			public string LastMantledObject;
			public string LastFailedReason;
		}
		public class CharacterGrabData
		{
			public string LastGrabbedObject;
			public string LastGrabbedPlayer;
		}
		public class CharacterModifierData
		{
			public string ModifierStatus;
		}
		public class CharacterSpeedBoostData
		{
			public string SpeedBoostStatus;
		}

		public class CharacterSlideData
		{
			public string LastAngle;

			public string LastSlideSlopeFactor;
			public string LastSlideSpeed;
			public string LastSlideMaxSpeed;
			public string LastSlideSpeedModifierName;
			public string LastSlideDownhillBool;
			public string LastSlideForwardFactor;
			public string LastSlideSidewaysFactor;
		}

		/// <summary>
		/// All data properties stay null until OnFGCCInitialized runs, and each initialisation
		/// replaces them with new instances.
		/// </summary>
		public CharacterStaticData StaticData { get; private set; }
		public CharacterBasicData BasicData { get; private set; }
		public CharacterCollisionData CollisionData { get; private set; }
		public CharacterCarryData CarryData { get; private set; }
		public CharacterMantleData MantleData { get; private set; }
		public CharacterGrabData GrabData { get; private set; }
		public CharacterModifierData ModifierData { get; private set; }
		public CharacterSpeedBoostData SpeedBoostData { get; private set; }

		public CharacterSlideData SlideData { get; private set; }

		/// <summary>
		/// The same data instance is passed on every raise and then mutated in place, so a
		/// subscriber that keeps the reference will see later values.
		/// </summary>
		public event Action<CharacterBasicData> OnBasicDataUpdated;
		public event Action<CharacterCollisionData> OnCollisionDataUpdated;
		public event Action<CharacterCarryData> OnCarryDataUpdated;
		public event Action<CharacterMantleData> OnMantleDataUpdated; 
		public event Action<CharacterGrabData> OnGrabDataUpdated;
		public event Action<CharacterDataTracker> OnStopTrackingData;
		public event Action<CharacterModifierData> OnModifierDataUpdated;
		public event Action<CharacterSpeedBoostData> OnSpeedBoostDataUpdated;

		public event Action<CharacterSlideData> OnSlideDataUpdated;

		private TrackingPolicy _trackingPolicy;
		private FallGuysCharacterController _fallGuysCharacterController;
		private Transform _characterTransform;
		private Rigidbody _characterRigidbody;
		private Animator _characterAnimator;
		private MotorSystem.MotorFunction[] _motorFunctions;
		/// <summary>
		/// Parameter list read once at initialisation; each entry's default value is the baseline
		/// that current animator values are compared against.
		/// </summary>
		private AnimatorControllerParameter[] _initialParametersState;
		private MotorFunctionMantle _mantleMotorFunction;
		/// <summary>
		/// Set by OnLocalPlayerGrab and read again by OnLocalPlayerStopGrab to name the released
		/// player.
		/// </summary>
		private FallGuysCharacterController _lastGrabbedPlayer;
		private MotorTaskGrab _grabMotorTask;
		private MotorFunctionGrab _grabMotorFunction;
		/// <summary>
		/// Remembered from the last carried event so the drop handler can print the carried type
		/// after the carry ends.
		/// </summary>
		private CarryType _carryType;

		/// <summary>
		/// Reused every frame and cleared before each build, so the per-frame text does not
		/// allocate a new builder.
		/// </summary>
		private readonly StringBuilder _motorFunctionsStrBuilder = new StringBuilder(75);
		private readonly StringBuilder _animationParamsStrBuilder = new StringBuilder(150);

		/// <summary>
		/// Running maxima below are only ever raised; nothing in this class resets them, so they
		/// persist across stop and restart.
		/// </summary>
		private float _currentSpeed;
		private float _maxSpeed;
		private float _currentAngularSpeed;
		private float _maxAngularSpeed;
		/// <summary>
		/// Summed over carried events and set back to zero when the object is dropped.
		/// </summary>
		private float _carrySeconds;
		private float _maxCarryReleaseForce;
		private float _lastCollisionImpactForce;
		private float _maxCollisionImpactForce;
		private float _lastCollisionRelativeVelocity;
		private float _maxCollisionRelativeVelocity;

		private const string PlayerTypeLocalString = "Local";
		private const string PlayerTypeBotString = "Bot";
		private const string PlayerTypeRemoteString = "Remote";
		private const string PlayerTypeSpectatorString = "Spectator";
		private const string PlayerTypeAutomatedString = "Automated";
		private const string PlayerTypeOfflineLocalString = "OfflineLocal";

		private uint _playerID;
		public uint PlayerID => _playerID;

		/// <summary>
		/// Holds handles from both the global Broadcaster and the controller's character event
		/// system; StopTrackingData routes each one back by its event type.
		/// </summary>
		private readonly List<Events.EventSystem.Handle> _trackingHandles = new List<Events.EventSystem.Handle>();
		/// <summary>
		/// Becomes true only inside OnFGCCInitialized and false in StopTrackingData; it gates
		/// LateUpdate and makes stopping idempotent.
		/// </summary>
		private bool _isTrackingData;

		/// <summary>
		/// A call while already tracking with the same policy returns without storing the new
		/// controller or id; a different policy first stops tracking, raising OnStopTrackingData,
		/// then starts again.
		/// </summary>
		public void StartTrackingData(FallGuysCharacterController fgcc, uint playerId, TrackingPolicy trackingPolicy)
		{
			if (_isTrackingData)
			{
				if (trackingPolicy != _trackingPolicy)
				{
					StopTrackingData();
				}
				else
				{
					return;
				}
			}

			_fallGuysCharacterController = fgcc;
			_playerID = playerId;
			_trackingPolicy = trackingPolicy;

			// Setup is handed to OnFGCCInitialized through the controller, with this tracker
			// passed alongside the callback; the callback unsubscribes itself when it finishes.
			_fallGuysCharacterController.ExecuteWhenInitialised(OnFGCCInitialized, this);
		}

		/// <summary>
		/// Caches the references the per-frame updates read, builds the static data, allocates
		/// fresh data objects and registers handlers, in that order.
		/// </summary>
		private void OnFGCCInitialized()
		{
			_isTrackingData = true;

			_characterTransform = _fallGuysCharacterController.CachedTransform;
			_characterRigidbody = _fallGuysCharacterController.RigidBody;
			_characterAnimator = _fallGuysCharacterController.Animator;
			_motorFunctions = _fallGuysCharacterController.MotorAgent.MotorFunctions;
			_initialParametersState = _fallGuysCharacterController.Animator.parameters;
			_mantleMotorFunction = _fallGuysCharacterController.MantleMotorFunction;
			_grabMotorTask = _fallGuysCharacterController.MotorAgent.GetTask<MotorTaskGrab>();
			_grabMotorFunction = _fallGuysCharacterController.GrabMotorFunction;

			// Networked characters take name and type from the client player data for their net
			// id; without a network object the name is empty and the type is Local or OfflineLocal
			// by offline config.
			if (_fallGuysCharacterController.NetObject != null)
			{
				NetworkPlayerDataClient dataClient = GlobalGameStateClient.Instance.GetClientPlayerDataForNetId(_fallGuysCharacterController.NetObject.NetID);

				StaticData = new CharacterStaticData()
				{
					PlayerName = dataClient.ToNameLogString(),
					PlayerType = GetPrintablePlayerType(dataClient),
				};
			}
			else
			{
				StaticData = new CharacterStaticData()
				{
					PlayerName = String.Empty,
					PlayerType = _fallGuysCharacterController.MotorAgent.IsUsingOfflineConfig ? PlayerTypeOfflineLocalString : PlayerTypeLocalString,
				};
			}

			BasicData = new CharacterBasicData();
			CollisionData = new CharacterCollisionData();
			CarryData = new CharacterCarryData();
			MantleData = new CharacterMantleData();
			CollisionData = new CharacterCollisionData();
			GrabData = new CharacterGrabData();
			ModifierData = new CharacterModifierData();
			SpeedBoostData = new CharacterSpeedBoostData();
			SlideData = new CharacterSlideData();

			// Registration comes after the data objects exist because every handler writes into
			// them.
			RegisterEvents();

			_fallGuysCharacterController.UnsubscribeInitialised(OnFGCCInitialized);
		}

		/// <summary>
		/// Triggers only for a locally controlled character; other characters keep tracking past
		/// the local finish.
		/// </summary>
		private void OnLocalPlayerFinished(OnLocalPlayersFinished eventData)
		{
			if (_fallGuysCharacterController.IsControlledLocally)
			{
				StopTrackingData();
			}
		}
		private void HandleServerEndRound(GameMessageServerEndRound msg)
		{
			StopTrackingData();
		}
		/// <summary>
		/// Progress messages for other player ids are ignored, so each tracker stops only for its
		/// own player.
		/// </summary>
		private void HandleServerPlayerProgress(GameMessageServerPlayerProgress progressMessage)
		{
			if (progressMessage.playerId == _playerID)
			{
				StopTrackingData();
			}
		}
		private void OnDisconnectFromServer(OnDisconnectFromServer evt)
		{
			StopTrackingData();
		}
		private void HandleServerForceClientDisconnect(EnumDisconnectReasonForced disconnectParam)
		{
			StopTrackingData();
		}

		private void OnOfflinePlaygroundUnloaded(FGDebug.GlobalDebug.DebugLoadOfflinePlayground evt)
		{
			StopTrackingData();
		}

		/// <summary>
		/// Local FullData characters also get the detailed handlers; every tracker gets the
		/// disconnect handler and the three CGMDespatcher delegates, which are removed directly in
		/// StopTrackingData rather than through handles.
		/// </summary>
		private void RegisterEvents()
		{
			if (_fallGuysCharacterController.IsControlledLocally && _trackingPolicy == TrackingPolicy.FullData)
			{
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayersFinished>(OnLocalPlayerFinished));
				_trackingHandles.Add(Broadcaster.Instance.Register<LocalPlayerCarriedEvent>(OnLocalPlayerCarriedEvent));
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerGrab>(OnLocalPlayerGrab));
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalObjectGrab>(OnLocalObjectGrab));
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerStopGrab>(OnLocalPlayerStopGrab));
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerMantleEvent>(OnLocalPlayerMantleEvent));
				_trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerMantleFailedEvent>(OnLocalPlayerMantleFailedEvent));
				_trackingHandles.Add(Broadcaster.Instance.Register<CarryObject.OnLocalPlayerCarryDropImpulseApplied>(OnLocalPlayerCarryDropImpulseApplied));
				_trackingHandles.Add(Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugLoadOfflinePlayground>(OnOfflinePlaygroundUnloaded));
				// These three go to the controller's own CharacterEventSystem, not the
				// Broadcaster, so they must be deregistered there.
				_trackingHandles.Add(_fallGuysCharacterController.CharacterEventSystem.Register<VfxDropCarryObjectEvent>(OnFGCDropCarryObjectEvent));
				_trackingHandles.Add(_fallGuysCharacterController.CharacterEventSystem.Register<VfxImpactEvent>(OnFGCImpactEvent));
				_trackingHandles.Add(_fallGuysCharacterController.CharacterEventSystem.Register<OnLocalPlayerSlideUpdated>(OnLocalPlayerSlideUpdated));
				
			}
			_trackingHandles.Add(Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnectFromServer));
			CGMDespatcher.m_onGameServerEndRound += HandleServerEndRound;
			CGMDespatcher.m_onGameServerPlayerProgress += HandleServerPlayerProgress;
			CGMDespatcher.OnForceClientDisconnect += HandleServerForceClientDisconnect;
		}

		/// <summary>
		/// Does nothing when not tracking, so a second trigger such as a disconnect after round end
		/// raises OnStopTrackingData only once.
		/// </summary>
		public void StopTrackingData()
		{
			if (_isTrackingData)
			{
				_isTrackingData = false;

				// With a null controller the handles are not deregistered, but the list is still
				// cleared below.
				if (_fallGuysCharacterController != null && _trackingHandles.Count > 0)
				{
					foreach (var registered in _trackingHandles)
					{
						// Handles whose type implements IFallGuysCharacterEvent belong to the
						// character event system; all others are returned to the Broadcaster.
						if (typeof(IFallGuysCharacterEvent).IsAssignableFrom(registered.Type))
						{
							_fallGuysCharacterController.CharacterEventSystem.Deregister(registered);
						}
						else
						{
							Broadcaster.Instance.Deregister(registered);
						}
					}
				}
				_trackingHandles.Clear();
				CGMDespatcher.m_onGameServerEndRound -= HandleServerEndRound;
				CGMDespatcher.m_onGameServerPlayerProgress -= HandleServerPlayerProgress;
				CGMDespatcher.OnForceClientDisconnect -= HandleServerForceClientDisconnect;

				// Raised last, after every handler and delegate has been removed.
				OnStopTrackingData?.Invoke(this);
			}
		}

		private void LateUpdate()
		{
			if (!_isTrackingData)
				return;

			// Unity's overloaded null check is true for a destroyed transform, so tracking stops
			// before any update touches the destroyed components.
			if (_characterTransform == null) //Destroyed Character
			{
				StopTrackingData();
				return;
			}

			// UpdateCanMantleState raises OnMantleDataUpdated itself; the basic data event waits
			// until all five basic updates have written their fields.
			UpdateCurrentAnimationStateText();
			UpdateCanMantleState();
			UpdateMotorFunctionsText();
			UpdateRigidBodyTexts();
			UpdateDesiredMove();

			OnBasicDataUpdated?.Invoke(BasicData);

			UpdateModifierText();
			UpdateSpeedBoostText();
			OnModifierDataUpdated?.Invoke(ModifierData);
			OnSpeedBoostDataUpdated?.Invoke(SpeedBoostData);
		}

		/// <summary>
		/// Speeds are velocity magnitudes; e.g. readings of 3.1 then 2.0 produce "(3.10) 2.00 m/s"
		/// on the second frame because the maximum stays 3.1.
		/// </summary>
		private void UpdateRigidBodyTexts()
		{
			_currentSpeed = _characterRigidbody.velocity.magnitude;
			_currentAngularSpeed = _characterRigidbody.angularVelocity.magnitude;
			if (_currentSpeed > _maxSpeed)
			{
				_maxSpeed = _currentSpeed;
			}
			if (_currentAngularSpeed > _maxAngularSpeed)
			{
				_maxAngularSpeed = _currentAngularSpeed;
			}

			BasicData.RigidbodySpeed = $"({_maxSpeed:0.00}) {_currentSpeed:0.00} m/s";
			BasicData.RigidbodyAngularSpeed = $"({_maxAngularSpeed:0.00}) {_currentAngularSpeed:0.00} m/s";
			BasicData.LodData = $"{_fallGuysCharacterController.Lod_ReadOnly} / {_fallGuysCharacterController.LogicLod}";
		}
		/// <summary>
		/// Writes one line per active motor function as "name : state (seconds s)"; inactive
		/// functions are skipped and an empty string results if none are active.
		/// </summary>
		private void UpdateMotorFunctionsText()
		{
			_motorFunctionsStrBuilder.Clear();
			foreach (MotorSystem.MotorFunction motorFunction in _motorFunctions)
			{
				if (motorFunction.IsActive)
				{
					MotorFunctionState currentState = motorFunction.CurrentState();
					// When CurrentState returns null, the null-conditional calls yield null, which
					// concatenates as empty text, leaving only the function name and brackets.
					_motorFunctionsStrBuilder.AppendLine(motorFunction.ShortName + " : " + currentState?.ShortName + " (" + currentState?.TimeActiveLocal.ToString("F") + "s)");
				}
			}
			
			BasicData.CurrentMotorFunctions = _motorFunctionsStrBuilder.ToString();
		}

		/// <summary>
		/// The local value uses InverseTransformDirection, so it rotates the world-space move into
		/// the controller's frame without applying position or scale.
		/// </summary>
		private void UpdateDesiredMove()
		{
			BasicData.DesiredMoveWorld = _fallGuysCharacterController.MoveMotorTask.DesiredMove;
			BasicData.DesiredMoveLocal = _fallGuysCharacterController.transform.InverseTransformDirection(_fallGuysCharacterController.MoveMotorTask.DesiredMove);
		}

		/// <summary>
		/// Without an animator nothing is updated, including the parameter text.
		/// </summary>
		private void UpdateCurrentAnimationStateText()
		{
			if (!_characterAnimator)
				return;

			AnimatorClipInfo[] infos = _characterAnimator.GetCurrentAnimatorClipInfo(0);

			// Reads only layer 0's first clip; when no clip is playing, the previous clip name is
			// left in place.
			if (infos != null && infos.Length > 0)
			{
				string clipName = infos[0].clip.name;
				BasicData.CurrentAnimationClip = clipName;
			}

			// Lists only parameters that differ from their defaults, e.g. a float with default 0
			// now at 1.5 adds "name = 1.500"; triggers are never listed.
			if (_trackingPolicy == TrackingPolicy.FullData)
			{
				_animationParamsStrBuilder.Clear();

				foreach (AnimatorControllerParameter parameter in _initialParametersState)
				{
					switch (parameter.type)
					{
						case AnimatorControllerParameterType.Trigger:
							break;
						case AnimatorControllerParameterType.Float:
							float currectFloat = _characterAnimator.GetFloat(parameter.nameHash);
							float defaultFloat = parameter.defaultFloat;
							// Floats use Mathf.Approximately so tiny rounding differences from the
							// default are not reported.
							if (!Mathf.Approximately(currectFloat, defaultFloat))
							{
								_animationParamsStrBuilder.AppendLine($"{parameter.name} = {currectFloat:0.000}");
							}
							break;
						case AnimatorControllerParameterType.Int:
							int currectInt = _characterAnimator.GetInteger(parameter.nameHash);
							int defaultInt = parameter.defaultInt;
							if (currectInt != defaultInt)
							{
								_animationParamsStrBuilder.AppendLine($"{parameter.name} = {currectInt}");
							}
							break;
						case AnimatorControllerParameterType.Bool:
							bool currectBool = _characterAnimator.GetBool(parameter.nameHash);
							bool defaultBool = parameter.defaultBool;
							if (currectBool != defaultBool)
							{
								_animationParamsStrBuilder.AppendLine($"{parameter.name} = {currectBool}");
							}
							break;
					}
				}

				BasicData.CurrentAnimationParameters = _animationParamsStrBuilder.ToString();
			}
		}

		/// <summary>
		/// Checks run in order and the first match wins, so a non-participant is Spectator even if
		/// it is also the local player or a bot.
		/// </summary>
		public string GetPrintablePlayerType(NetworkPlayerDataClient dataClient)
		{
			if (dataClient.isParticipant == false)
			{
				return PlayerTypeSpectatorString;
			}
			else if (dataClient.isLocalPlayer)
			{
				return PlayerTypeLocalString;
			}
			else if (dataClient.isBot)
			{
				return PlayerTypeBotString;
			}
			else if (dataClient.isAutomatedClient)
			{
				return PlayerTypeAutomatedString;
			}
			else
			{
				return PlayerTypeRemoteString;
			}
		}

		/// <summary>
		/// CanMantle is true only while a grab is requested, the grab action is allowed, the
		/// character is off the ground and the mantle function reports it can hang; the event fires
		/// every frame under FullData.
		/// </summary>
		private void UpdateCanMantleState()
		{
			if (_trackingPolicy == TrackingPolicy.FullData)
			{
				bool canMantle = _grabMotorTask.isRequested && _grabMotorFunction.CanPerformGrabAction && 
								!_fallGuysCharacterController.IsTouchingGround 
								&& _mantleMotorFunction.CanHang(out var _);

				MantleData.CanMantle = canMantle;
				OnMantleDataUpdated?.Invoke(MantleData);
			}
		}

		/// <summary>
		/// Counted only while the controller holds a carry object; seconds add up across events,
		/// e.g. 0.5 and 1.0 give "(True, 1.50)" followed by the type name.
		/// </summary>
		private void OnLocalPlayerCarriedEvent(LocalPlayerCarriedEvent eventData)
		{
			if(_fallGuysCharacterController.CarryObject != null)
			{
				_carryType = eventData.carryType;
				_carrySeconds += eventData.seconds;
				CarryData.LastCarryObject = $"(True, {_carrySeconds:0.00}) {Enum.GetName(typeof(CarryType), eventData.carryType)}";
				OnCarryDataUpdated?.Invoke(CarryData);
			}
		}
		
		/// <summary>
		/// Prints the remembered type and total carry time, then zeroes the timer so the next carry
		/// starts counting from zero.
		/// </summary>
		private void OnFGCDropCarryObjectEvent(VfxDropCarryObjectEvent eventData)
		{
			CarryData.DropReason = eventData.CarryEndedByBeingGrabbed ? "Grabbed" : "Dropped";
			CarryData.LastCarryObject = $"(False, {_carrySeconds:0.00}) {_carryType}";
			_carrySeconds = 0f;
			OnCarryDataUpdated?.Invoke(CarryData);
		}
		
		/// <summary>
		/// Release force is the impulse magnitude, shown as "(max) last N" with the maximum kept
		/// across drops.
		/// </summary>
		private void OnLocalPlayerCarryDropImpulseApplied(CarryObject.OnLocalPlayerCarryDropImpulseApplied eventData)
		{
			float lastCarryReleaseForce = eventData.Impulse.magnitude;
			if (lastCarryReleaseForce > _maxCarryReleaseForce)
			{
				_maxCarryReleaseForce = lastCarryReleaseForce;
			}
			CarryData.LastReleaseForce = $"({_maxCarryReleaseForce:0.00}) {lastCarryReleaseForce:0.00} N";
			OnCarryDataUpdated?.Invoke(CarryData);
		}

		/// <summary>
		/// Ignores events without a target; the bracketed flag is true only when the grabbed
		/// player's own grab target is the grabbing character.
		/// </summary>
		private void OnLocalPlayerGrab(OnLocalPlayerGrab eventData)
		{
			var self = eventData.Self;
			var target = eventData.Target;

			var cookedProperly = false;

			if (target != null)
			{
				var motorFunctionGrab = target.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
				if (motorFunctionGrab.grabTarget.TargetGameObject != null && 
					motorFunctionGrab.grabTarget.TargetGameObject.GetComponent<FallGuysCharacterController>() == self)
				{
					cookedProperly = true;
				}
				
				_lastGrabbedPlayer = target;
				GrabData.LastGrabbedPlayer = $"({cookedProperly}) {_lastGrabbedPlayer.transform.name}";
				GrabData.LastGrabbedObject = _lastGrabbedPlayer.transform.name;
				OnGrabDataUpdated?.Invoke(GrabData);
			}
		}
		
		private void OnLocalObjectGrab(OnLocalObjectGrab eventData)
		{
			GrabData.LastGrabbedObject = eventData.Target.name;
			OnGrabDataUpdated?.Invoke(GrabData);
		}
		
		private void OnLocalPlayerStopGrab(OnLocalPlayerStopGrab eventData)
		{
			GrabData.LastGrabbedPlayer = "(False) " + _lastGrabbedPlayer.transform.name;
			OnGrabDataUpdated?.Invoke(GrabData);
		}
		
		private void OnLocalPlayerMantleEvent(OnLocalPlayerMantleEvent eventData)
		{
			MantleData.LastMantledObject = eventData.Target.TargetGameObject.name;
			OnMantleDataUpdated?.Invoke(MantleData);
		}
		private void OnLocalPlayerMantleFailedEvent(OnLocalPlayerMantleFailedEvent eventData)
		{
			MantleData.LastFailedReason = Enum.GetName(typeof(MotorFunctionMantle.MantleTargetFailed), eventData.Reason);
			OnMantleDataUpdated?.Invoke(MantleData);
		}
		/// <summary>
		/// Impact strength and relative speed each keep their own running maximum, shown as "(max)
		/// last".
		/// </summary>
		private void OnFGCImpactEvent(VfxImpactEvent eventData)
		{
			_lastCollisionImpactForce = eventData.ImpactStrength;
			if(_lastCollisionImpactForce > _maxCollisionImpactForce)
			{
				_maxCollisionImpactForce = _lastCollisionImpactForce;
			}
			CollisionData.LastCollisionImpulse = $"({_maxCollisionImpactForce:0.00}) {_lastCollisionImpactForce:0.00} N";

			_lastCollisionRelativeVelocity = eventData.RelativeVelocity.magnitude;
			if (_lastCollisionRelativeVelocity > _maxCollisionRelativeVelocity)
			{
				_maxCollisionRelativeVelocity = _lastCollisionRelativeVelocity;
			}
			CollisionData.LastCollisionRelativeVelocity = $"({_maxCollisionRelativeVelocity:0.00}) {_lastCollisionRelativeVelocity:0.00} m/s";

			CollisionData.LastCollisionType = Enum.GetName(typeof(VfxImpactEvent.ImpactType), eventData.Type);
			CollisionData.LastCollisionObjectName = eventData.ImpactObject.name;
			OnCollisionDataUpdated?.Invoke(CollisionData);
		}

		/// <summary>
		/// Walks from the controller's modifier manager up through its Parent chain, writing a
		/// header per scope and one line per active modifier.
		/// </summary>
		private void UpdateModifierText()
		{
			float time = _fallGuysCharacterController.GameState.SimulationTime;
			ModifierData.ModifierStatus = "";
			CharacterModifierManager modifierManager = _fallGuysCharacterController.ModifierManager;
			do
			{
				var modifiers = modifierManager.GetActiveModifierInstances();
				ModifierData.ModifierStatus += "---Modifiers at scope : " + modifierManager.Scope.ToString() + "\n";
				for (int i = 0; i < modifiers.Length; i++)
				{
					CharacterModifierInstance modifier = modifiers[i];
					if (modifier.GetApplicationType() == CharacterModifierType.Timed)
					{
						// Timed modifiers show remaining time with at most one decimal, e.g. end
						// time 12.5 at simulation time 10 gives "(2.5)"; untimed ones show
						// "(Global)".
						float remainingTime = modifiers[i].GetEndTime() - time;
						ModifierData.ModifierStatus += $"({remainingTime:0.#}){modifier}\n";
					}
					else
					{
						ModifierData.ModifierStatus += $"(Global){modifier}\n";
					}
				}
				modifierManager = modifierManager.Parent;
			} while (modifierManager != null);
		}

		/// <summary>
		/// Queries the boost active at the current simulation time; the header and the boost's
		/// remaining time and text end up on one line.
		/// </summary>
		private void UpdateSpeedBoostText()
		{
			float time = _fallGuysCharacterController.GameState.SimulationTime;
			SpeedBoostData.SpeedBoostStatus = "";
			SpeedBoostManager sbManager = _fallGuysCharacterController.SpeedBoostManager;
			sbManager.GetCurrentActiveSpeedBoost(time, out var activeSpeedBoost);
			SpeedBoostData.SpeedBoostStatus += $"---Speed Boost";
			float remainingTime = activeSpeedBoost.GetRemainingTime(time);
			SpeedBoostData.SpeedBoostStatus += $"({remainingTime:0.#}){activeSpeedBoost}\n";
		}

		/// <summary>
		/// Copies the slide event's values as text: angle with two decimals, slope and direction
		/// factors with three, speeds with one.
		/// </summary>
		private void OnLocalPlayerSlideUpdated(OnLocalPlayerSlideUpdated eventData)
		{
			SlideData.LastAngle = eventData.Angle.ToString("F2");
			SlideData.LastSlideDownhillBool = eventData.IsSlidingDownhill.ToString();
			SlideData.LastSlideSlopeFactor = eventData.SlopeFactor.ToString("F3");
			SlideData.LastSlideForwardFactor = eventData.SlideForwardFactor.ToString("F3");
			SlideData.LastSlideSidewaysFactor = eventData.SlideSidewaysFactor.ToString("F3");
			SlideData.LastSlideSpeedModifierName = eventData.CurrentSurfaceModifierName;
			SlideData.LastSlideSpeed = eventData.SlideSpeed.ToString("F1");
			SlideData.LastSlideMaxSpeed = eventData.SlideMaxSpeed.ToString("F1");
			
			OnSlideDataUpdated?.Invoke(SlideData);
		}		
	}
}
