/*
 * Shows one tracked character's debug data as text and desired-move overlays, filled in from a
 * CharacterDataTracker. SetDataTracker writes the player name and type once and subscribes one
 * handler per data group (basic, collision, grab, carry, mantle, modifier, speed boost, slide).
 * The tracker then pushes each group separately, so every handler only touches its own fields.
 * When the tracker raises its stop event, the handlers are detached from the stored tracker. The
 * labels keep their last values.
 */
using FGDebug;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FG.Common
{
	public class CharacterDebugDataUI : MonoBehaviour
	{
		[Header("Player")]
		[SerializeField]
		private TextMeshProUGUI _playerNameText;
		[SerializeField]
		private TextMeshProUGUI _playerTypeText;

		[Header("Velocities")]
		[SerializeField]
		private TextMeshProUGUI _velocityText;
		[SerializeField]
		private TextMeshProUGUI _angularVelocityText;

		[Header("LOD")]
		[SerializeField]
		private TextMeshProUGUI _lodText;

		[Header("Motor functions")]
		[SerializeField]
		private TextMeshProUGUI _currentMotorFunctionsStateText;

		[Header("Animation")]
		[SerializeField]
		private TextMeshProUGUI _currentAnimationStateText;
		[SerializeField]
		private TextMeshProUGUI _animationParametersStateText;

		[Header("Carry")]
		[SerializeField]
		private TextMeshProUGUI _lastCarryObjectText;
		[SerializeField]
		private TextMeshProUGUI _carryObjectDroppedReason;
		[SerializeField]
		private TextMeshProUGUI _lastReleaseForceOnCarryObjectText;

		[Header("Grab")]
		[SerializeField]
		private TextMeshProUGUI _lastGrabbedObjectText;
		[SerializeField]
		private TextMeshProUGUI _lastGrabbedPlayerText;

		[Header("Mantle")]
		[SerializeField]
		private TextMeshProUGUI _canMantleText;
		[SerializeField]
		private TextMeshProUGUI _lastMantledObject;
		[SerializeField]
		private TextMeshProUGUI _lastMantleFailedReasonText;

		[Header("Collisions")]
		[SerializeField]
		private TextMeshProUGUI _characterCollisionsOnOffText;
		[SerializeField]
		private TextMeshProUGUI _characterCollisionImpulseText;
		[SerializeField]
		private TextMeshProUGUI _characterCollisionRelativeVelocityText;
		[SerializeField]
		private TextMeshProUGUI _characterCollisionTypeText;
		[SerializeField]
		private TextMeshProUGUI _characterCollisionObjectNameText;

		[Header("Slide")]
		[SerializeField]
		private TextMeshProUGUI _lastSlideSpeed;
		[SerializeField]
		private TextMeshProUGUI _lastSlideMaxSpeed;
		[SerializeField]
		private TextMeshProUGUI _lastSlideAngle;
		[SerializeField]
		private TextMeshProUGUI _lastSlopeDeclineFactor;
		[SerializeField]
		private TextMeshProUGUI _lastSlideSpeedModifierName;
		[SerializeField]
		private TextMeshProUGUI _lastSlideDownhillBool;
		[SerializeField]
		private TextMeshProUGUI _lastSlideForwardFactor;
		[SerializeField]
		private TextMeshProUGUI _lastSlideSidewaysFactor;

		[Header("Modifiers")]
		[SerializeField]
		private TextMeshProUGUI _modifierText;

        [Header("SpeedBoost")]
        [SerializeField]
		private TextMeshProUGUI _speedBoostText;

		[Header("DesiredMove")]
		[SerializeField]
		private DesiredMoveDebugOverlay _localDesiredMoveOverlay;
		[SerializeField]
		private DesiredMoveDebugOverlay _worldDesiredMoveOverlay;

		/// <summary>
		/// Kept so OnStopTrackingData can unsubscribe from the same tracker that SetDataTracker
		/// subscribed to.
		/// </summary>
		private CharacterDataTracker _dataTracker;

		/// <summary>
		/// Handlers added here stay attached until the tracker raises OnStopTrackingData. The
		/// overlay calls this each time it starts tracking the local player.
		/// </summary>
		public void SetDataTracker(CharacterDataTracker dataTracker)
		{
			_dataTracker = dataTracker;

			// With no StaticData the null-conditional yields null, so both labels are set to null
			// rather than keeping old text.
			_playerNameText.text = dataTracker.StaticData?.PlayerName;
			_playerTypeText.text = dataTracker.StaticData?.PlayerType;

			_dataTracker.OnBasicDataUpdated += OnBasicDataUpdated;
			_dataTracker.OnCollisionDataUpdated += OnCollisionDataUpdated;
			_dataTracker.OnGrabDataUpdated += OnGrabDataUpdated;
			_dataTracker.OnCarryDataUpdated += OnCarryDataUpdated;
			_dataTracker.OnMantleDataUpdated += OnMantleDataUpdated;
			_dataTracker.OnStopTrackingData += OnStopTrackingData;
			_dataTracker.OnModifierDataUpdated += OnModifierDataUpdated;
			_dataTracker.OnSpeedBoostDataUpdated += OnSpeedBoostDataUpdated;
			_dataTracker.OnSlideDataUpdated += OnSlideDataUpdated;
		}

		/// <summary>
		/// Every field here arrives as preformatted text, except the two desired-move values, which
		/// go to the overlays in local and world space.
		/// </summary>
		private void OnBasicDataUpdated(CharacterDataTracker.CharacterBasicData basicData)
		{
			_velocityText.text = basicData.RigidbodySpeed;
			_angularVelocityText.text = basicData.RigidbodyAngularSpeed;
			_currentAnimationStateText.text = basicData.CurrentAnimationClip;
			_currentMotorFunctionsStateText.text = basicData.CurrentMotorFunctions;
			_animationParametersStateText.text = basicData.CurrentAnimationParameters;
			_lodText.text = basicData.LodData;
			_localDesiredMoveOverlay.UpdateDesiredMove(basicData.DesiredMoveLocal);
			_worldDesiredMoveOverlay.UpdateDesiredMove(basicData.DesiredMoveWorld);
		}

		/// <summary>
		/// The collision-enabled flag is not a string, so it is shown through ToString; the other
		/// fields are copied as given.
		/// </summary>
		private void OnCollisionDataUpdated(CharacterDataTracker.CharacterCollisionData collisionData)
		{
			_characterCollisionObjectNameText.text = collisionData.LastCollisionObjectName;
			_characterCollisionTypeText.text = collisionData.LastCollisionType;
			_characterCollisionImpulseText.text = collisionData.LastCollisionImpulse;
			_characterCollisionRelativeVelocityText.text = collisionData.LastCollisionRelativeVelocity;
			_characterCollisionsOnOffText.text = collisionData.CollisionsEnabled.ToString();
		}

		private void OnGrabDataUpdated(CharacterDataTracker.CharacterGrabData grabData)
		{
			_lastGrabbedObjectText.text = grabData.LastGrabbedObject;
			_lastGrabbedPlayerText.text = grabData.LastGrabbedPlayer;
		}

		private void OnCarryDataUpdated(CharacterDataTracker.CharacterCarryData carryData)
		{
			_lastCarryObjectText.text = carryData.LastCarryObject;
			_carryObjectDroppedReason.text = carryData.DropReason;
			_lastReleaseForceOnCarryObjectText.text = carryData.LastReleaseForce;
		}

		/// <summary>
		/// CanMantle is converted with ToString, while the object name and failure reason are
		/// copied as given.
		/// </summary>
		private void OnMantleDataUpdated(CharacterDataTracker.CharacterMantleData mantleData)
		{
			_lastMantledObject.text = mantleData.LastMantledObject;
			_canMantleText.text = mantleData.CanMantle.ToString();
			_lastMantleFailedReasonText.text = mantleData.LastFailedReason;
		}

		/// <summary>
		/// Unsubscribes from the stored _dataTracker, not from the dataTracker argument. Removing
		/// itself from OnStopTrackingData as well means later stops of that tracker no longer reach
		/// this UI.
		/// </summary>
		private void OnStopTrackingData(CharacterDataTracker dataTracker)
		{
			// Every handler attached in SetDataTracker is detached here when tracking stops.
			_dataTracker.OnBasicDataUpdated -= OnBasicDataUpdated;
			_dataTracker.OnCollisionDataUpdated -= OnCollisionDataUpdated;
			_dataTracker.OnGrabDataUpdated -= OnGrabDataUpdated;
			_dataTracker.OnCarryDataUpdated -= OnCarryDataUpdated;
			_dataTracker.OnMantleDataUpdated -= OnMantleDataUpdated;
			_dataTracker.OnSlideDataUpdated -= OnSlideDataUpdated;
			_dataTracker.OnStopTrackingData -= OnStopTrackingData;
			_dataTracker.OnModifierDataUpdated -= OnModifierDataUpdated;
			_dataTracker.OnSpeedBoostDataUpdated -= OnSpeedBoostDataUpdated; 
		}

		private void OnModifierDataUpdated(CharacterDataTracker.CharacterModifierData data)
		{
			_modifierText.text = data.ModifierStatus;
		}

        private void OnSpeedBoostDataUpdated(CharacterDataTracker.CharacterSpeedBoostData data)
        {
			_speedBoostText.text = data.SpeedBoostStatus;
        }

		/// <summary>
		/// Each slide value is copied into its own label. The order of assignments does not matter,
		/// because no label depends on another.
		/// </summary>
		private void OnSlideDataUpdated(CharacterDataTracker.CharacterSlideData slideData)
		{
			_lastSlideAngle.text = slideData.LastAngle;
			_lastSlideDownhillBool.text = slideData.LastSlideDownhillBool;
			_lastSlopeDeclineFactor.text = slideData.LastSlideSlopeFactor;
			_lastSlideSpeedModifierName.text = slideData.LastSlideSpeedModifierName;
			_lastSlideForwardFactor.text = slideData.LastSlideForwardFactor;
			_lastSlideSidewaysFactor.text = slideData.LastSlideSidewaysFactor;
			_lastSlideSpeed.text = slideData.LastSlideSpeed;
			_lastSlideMaxSpeed.text = slideData.LastSlideMaxSpeed;
		}
	}
}
