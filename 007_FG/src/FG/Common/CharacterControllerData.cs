/*
 * Stores the tuning values of a physics-driven character controller as a Unity ScriptableObject
 * asset: speeds, turn rates, forces, timings, layer masks, bounds and AnimationCurves for walking,
 * jumping, diving, grabbing, carrying, mantling, swinging, bracing, hit reactions, stuns, getting
 * up, sliding and a rolling-ball mode. Nearly every member is a public serialized field, so each
 * asset file keeps its own copy of every value, and the field initializers only act as defaults
 * for newly created assets. The only behaviour lives in the nested AngleBounds struct, whose two
 * methods test an angle against a Low–High range and pick the nearer end. The nested
 * RollingBallData and RollingBallBounceData classes are serialized inline inside the same asset
 * rather than as separate files.
 */
using System;
using UnityEngine;
using Levels.Tag;

namespace FG.Common
{
	/// <summary>
	/// Registers a Create-menu entry so new instances are made as asset files with the default file
	/// name given here; the order value only positions the entry within its menu.
	/// </summary>
	[CreateAssetMenu(fileName = "CharacterControllerData", menuName = "Fall Guys/CharacterControllerData", order = 1)]
	public class CharacterControllerData : ScriptableObject
	{
		/// <summary>
		/// As a const, this 2.5 is compiled into every place that reads it and is not serialized,
		/// so unlike the fields below it cannot differ between assets or be tuned in the Inspector.
		/// </summary>
		public const float ApproximateCharacterHeight = 2.5f;

		/// <summary>
		/// Unity does not serialize a System.Action field, so subscribers exist only in memory
		/// while the asset is loaded and are never written to the asset file. Invoking it directly
		/// with no subscribers throws a NullReferenceException, so callers need a null check or the
		/// ?. operator.
		/// </summary>
		public Action OnCharacterDataChanged;
		
		/// <summary>
		/// None of the movement speeds and turn rates here has an initializer, so a newly created
		/// asset starts with all of them at 0 until they are set in the Inspector. Renaming any
		/// serialized field in this class drops the value stored under the old name in existing
		/// assets, unless the old name is kept with FormerlySerializedAs.
		/// </summary>
		[Header("Movement")]
		public float normalMaxSpeed;
		public float getUpMaxSpeed;
		public float rollingMaxSpeed;
		public float rollingInAirMaxSpeed;
		public float grabbingMaxSpeed;
		public float grabbingAttemptMaxSpeed;
		public float grabbingObjectMaxSpeed;
		public float carryMaxSpeed;
		public float normalTurnSpeed;
		public float normalMaxTurnSpeed;
		public float aerialTurnSpeed;
		public float diveTurnSpeed;
		public float rollingTurnSpeed;
		public float rollingInAirTurnSpeed;
		public float grabbingTurnSpeed;
		public float grabbingAttemptTurnSpeed;
		public float grabbedTurnSpeed;
		public float grabbingObjectTurnSpeed;
		/// <summary>
		/// Unlike the LayerMask struct fields below, this is a reference to a separate asset. It
		/// reads as null until one is assigned, and every asset that points at the same object
		/// shares its mask.
		/// </summary>
		public LayerMaskScriptableObject groundCheckLayers;

		/// <summary>
		/// Carries the same tooltip text as getUpRotateToInAirSpeed further down; the two are
		/// independent values and each must be set on its own.
		/// </summary>
		[Tooltip("What speed to rotate from prone to upright?")]
		public float diveRotateToInAirSpeed;

		/// <summary>
		/// A LayerMask is a bitfield with one bit per layer, so selecting layers 8 and 9 gives the
		/// value 256 + 512 = 768. A mask left at 0, the default on a new asset, selects no layer,
		/// and a physics query filtered by it hits nothing.
		/// </summary>
		public LayerMask grabbableLayers;

		[Tooltip("We will perform a raycast against collision on these layers to see if it blocks grabs")]
		public LayerMask grabBlockingLayers;

		[Tooltip("Layers to check against when predicting dropped position on the server")]
		public LayerMask carryCheckDropCollisionMask;

		[Tooltip("We will perform a raycast against collision on these layers to see if it blocks carry")]
		public LayerMask carryBlockingLayers;

		[Tooltip("Mask for checking characters in trigger area")]
		public LayerMask playerTriggerMask; 
		
		/// <summary>
		/// Per their tooltips, the four masks below answer separate questions: what can be climbed,
		/// what lies between the character and the ledge, what occupies the space on top, and what
		/// lies below. A layer can therefore be mantleable and still count as blocking in another
		/// mask.
		/// </summary>
		[Header("Mantle")]
		[Tooltip("Only objects on these layers can be mantled")]
		public LayerMask mantleableLayers;

		[Tooltip("We check whether objects on these layers are between us and the object we want to mantle")]
		public LayerMask mantleBlockingLayers;

		[Tooltip("We check whether there is any object in the area on top where we want to climb up to")]
		public LayerMask mantleTopClearSpaceBlockingLayers;
		
		[Tooltip("We check whether objects on these layers are below us to check for clearance")]
		public LayerMask mantleDownwardBlockingLayers;

		/// <summary>
		/// Vector3 is a struct, so these positions default to (0, 0, 0) on a new asset rather than
		/// to null.
		/// </summary>
		[Tooltip("Position to check for the mantle")]
		public Vector3 mantleCheckPosition;
		
		[Tooltip("Mantle position on character local space as the origin for the mantle raycast")]
		public Vector3 mantleDirectionCheckPosition;
		
		[Tooltip("Raycast max distance when checking for a ledge to mantle")]
		public float mantleCheckDistance;

		/// <summary>
		/// Each mantle check has a dive variant: this distance, plus
		/// mantleDirectionCheckPositionDive and mantleTopCheckForwardDistanceDive further down.
		/// Tuning one case leaves the other untouched.
		/// </summary>
		[Tooltip("Raycast max distance when checking for a ledge to mantle, when the character is diving")]
		public float mantleCheckDistanceDive;

		[Tooltip("Mantle height to check that we have not hit the floor")]
		public float mantleCheckHeight;

		public Vector3 mantleGrabOffset;

		/// <summary>
		/// Only swingAvailableLayers and swingBreakForceCurve sit under this header. The remaining
		/// swing values are declared much later, after the Player Grab header, and appear there in
		/// the Inspector.
		/// </summary>
		[Header("Swing")]
		[Tooltip("Only objects on these layers can be swinged")]
		public LayerMask swingAvailableLayers;
		
		[Tooltip("Scale the break force based on the point of the swing")]
		public AnimationCurve swingBreakForceCurve;
		
		/// <summary>
		/// Per the tooltips, the look-ahead distance runs from braceMinCheckDistance when standing
		/// still up to braceMaxCheckDistance at maximum speed. Neither has an initializer, so both
		/// start at 0 on a new asset.
		/// </summary>
		[Header("Brace")]
		[Tooltip("From where do we start the raycast to check for an obstacle (relative to character space)")]
		public Vector3 braceCheckPositionOffset;

		[Tooltip("The minimum distance that we will check ahead (if standing still)")]
		public float braceMinCheckDistance;

		[Tooltip("The maximum distance that we will check ahead (if moving at maximum speed)")]
		public float braceMaxCheckDistance;

		[Tooltip("Which layers do we raycast against to check for obstacles")]
		public LayerMask braceCheckLayers;

		[Tooltip("How much force to apply to the rigidbody we are pushing up against while bracing")]
		public float bracePushForce;

		/// <summary>
		/// Declared under the Brace header although its tooltip ties it to stuns, because a Header
		/// only marks where it is placed in the Inspector; the reference is null until a material
		/// is assigned.
		/// </summary>
		[Tooltip("Physics material to use when stunned")]
		public PhysicMaterial stunnedMaterial;

		[Tooltip("What speed to rotate from prone to upright?")]
		public float getUpRotateToInAirSpeed;

		/// <summary>
		/// Per the tooltips, the x axis of these slide curves is a fraction of the maximum slide
		/// velocity. A character at half that velocity is evaluated at 0.5, and one at full
		/// velocity at 1.
		/// </summary>
		[Tooltip("Scaling curve for sliding acceleration based on current velocity. 0 is 0 velocity, 1 is slideMaxVelocity")]
		public AnimationCurve slideAccelerationCurve;

		[Tooltip("Scaling curve for sliding sideways acceleration based on current velocity. 0 is 0 velocity, 1 is slideMaxVelocity")]
		public AnimationCurve slideSidewaysAccelerationCurve;

		[Tooltip("Scaling curve for reducing speed when going uphill based on current velocity.")]
		public AnimationCurve slideUphillSpeedReductionCurve;

		[Tooltip("Scaling curve for turning speed based on angle distance. 0 is no angle, 1 is slideMaxTurnCurveAngle")]
		public AnimationCurve slideTurnCurve;

		[Tooltip("Scaling curve for deceleration with input based on current velocity. 0 is 0 velocity, 1 is slideMaxVelocity")]
		public AnimationCurve slideDecelerationDragCurve;

		[Tooltip("Scaling curve for deceleration when slowing to stop, based on current velocity. 0 is 0 velocity, 1 is slideMaxVelocity")]
		public AnimationCurve slideSlowToStopCurve;

		[Tooltip("Scaling curve for sliding vibration based on initial velocity")]
		public AnimationCurve slideVibrationCurve;

		/// <summary>
		/// LandingFXMinForce and the three impact thresholds have no defaults. Nothing here keeps
		/// Small below Medium below Large, so the Inspector accepts them in any order.
		/// </summary>
		public float LandingFXMinForce; 
	
		[Space]
		public float SmallImpactMinForceThreshold;
		public float MediumImpactMinForceThreshold;
		public float LargeImpactMinForceThreshold;
		
		[Header("Accessory Data")]
		public TagAccessoryData TailTagAccessoryData;
		public TagAccessoryData InfectedAccessoryData;
		public TagAccessoryData InvisibeansAccessoryData;

		/// <summary>
		/// From here down to mantleCheckMaxFallSpeed, the fields follow the Accessory Data header
		/// and are listed under it in the Inspector, although their tooltips describe slopes,
		/// gravity, velocity limits and collisions.
		/// </summary>
		public float speedBoostMultiplierSecondSpeedThreshold = 2.5f;

		/// <summary>
		/// Each of these curves starts with no keys, so a new asset needs keys added in the
		/// Inspector before the curves shape anything; existing assets keep whatever curves they
		/// were saved with.
		/// </summary>
		public AnimationCurve normalVelocityScalingCurve = new AnimationCurve();
		public AnimationCurve aerialVelocityScalingCurve = new AnimationCurve();
		public AnimationCurve normalDragScalingCurve = new AnimationCurve();
		public AnimationCurve aerialDragScalingCurve = new AnimationCurve();
		public AnimationCurve ragdollGroundDragScalingCurve = new AnimationCurve();
		public AnimationCurve ragdollAerialDragScalingCurve = new AnimationCurve();
		public AnimationCurve forwardAccCurve = new AnimationCurve();
		public AnimationCurve turnModCurve = new AnimationCurve();

		/// <summary>
		/// Range only limits what the Inspector slider allows; a value written from script is not
		/// clamped to 0–90.
		/// </summary>
		[Range(0f, 90f)]
		[Tooltip("Normalised value of how steep of a slope a fall guy can climb in degrees")]
		public float maxSlopeIncline = 45f;

		/// <summary>
		/// With the default of 30, a 30-degree slope yields 1 per the tooltip. This value is
		/// separate from maxSlopeIncline, so changing one leaves the other as it is.
		/// </summary>
		[Tooltip("When driving the SlopeAngle animation parameter, what angle should yield a value of 1")]
		public float maxSlopeInclineForAnim = 30f;

		[Tooltip("Multiplier on normal gravity. Values larger than 1 will make the character feel heavier, and less than 1 lighter.")]
		public float gravityScale = 1f;
		
		/// <summary>
		/// The default fall cap of 30 is below the overall maxVelocity of 50. Per the tooltips, one
		/// limits only vertical speed gained from falling and the other limits every speed.
		/// </summary>
		[Tooltip("The maximum vertical speed the fall guy can achieve as a result of falling.")]
		public float maxGravityVelocity = 30f; // m/s
		[Tooltip("The maximum speed the fall guy can ever move at, whether from collision or whatever")]
		public float maxVelocity = 50f;

		[Tooltip("If a character's speed goes above this value when not intentionally moving, then its move animation will kick in.")]
		public float unintentionalMoveSpeedThreshold = 0.15f;
		
		/// <summary>
		/// Both thresholds default to 0.15, so the emote case only differs once an asset gives this
		/// field a larger value.
		/// </summary>
		[Tooltip("We have a higher threshold during emotes")]
		public float unintentionalMoveSpeedThresholdDuringEmote = 0.15f;

		/// <summary>
		/// Holding the square lets the check compare against a squared speed without taking a
		/// square root. The default 30 * 30 = 900 stands for speed 30: a velocity of (20, 0, 25)
		/// squares to 400 + 625 = 1025, above 900, while (20, 0, 20) gives 800, below it.
		/// </summary>
		[Tooltip("If our speed (squared) goes above this threshold, switch to continuous dynamic collision detection")]
		public float collisionDetectionSpeedThresholdSqd = 30f * 30f;
		
		[Tooltip("Max velocity from resolving a collision")]
		public float collisionMaxDepenetrationVelocity = 50f;

		/// <summary>
		/// There is no Range attribute here, so the Inspector does not enforce the 0.1–1 span named
		/// in the tooltip.
		/// </summary>
		[Tooltip("Hold to Walk Max Input Modifier: set between 0.1 and 1")]
		public float holdToWalkMaxInputModifier = 0.5f;

		[Tooltip("Max velocity an object can be going and still be valid to mantle")]
		public float mantleCheckMaxFallSpeed = 0.1f;

		/// <summary>
		/// The base jump force defaults to only (0, 1, 0), while the grabbed and object-grab
		/// variants default to (0, 10, 0) and (0, 6, 0); each is a separate value.
		/// </summary>
		[Header("Jumping")]
		public Vector3 jumpForce = new Vector3(0, 1, 0);
		[Tooltip("Jump force to use whilst being grabbed by another player")]
		public Vector3 grabbedJumpForce = new Vector3(0f, 10f, 0f);

		[Tooltip("Jump force to use whilst grabbing an object")]
		public Vector3 objectGrabJumpForce = new Vector3(0f, 6f, 0f);

		/// <summary>
		/// Per the tooltip, 0 leaves the jump direction unchanged and larger values bend it further
		/// toward the slope normal; the sliding variant below defaults lower, at 0.4.
		/// </summary>
		[Tooltip("The more we jump INTO a slope, the more we will adjust the jump direction towards the slope normal (0 - no adjustment)")]
		public float jumpSlopeFactor = 1f;

		[Tooltip("The more steep we are, the more we use the slope normal for jumping when sliding on a slope")]
		public float jumpSlopeFactorWhenSliding = 0.4f;

		/// <summary>
		/// At 60 frames per second, the default 0.05 seconds is three frames.
		/// </summary>
		[Tooltip("After becoming 'Grounded' this is how long before we can jump again.")]
		public float landingJumpDelay = 0.05f;

		/// <summary>
		/// Attribute order does not matter here: both the Tooltip and the Header attach to
		/// shouldRightCheckDistance, and the Header is drawn above it in the Inspector.
		/// </summary>
		[Tooltip("A ray is cast down this far to see if the player is on the ground")]
		[Header("Falling")]
		public float shouldRightCheckDistance = 1f;
		/// <summary>
		/// With the defaults, the slide variant casts twice as far as the normal check, 2 against
		/// 1.
		/// </summary>
		public float shouldRightCheckDistanceSlide = 2f;

		[Tooltip("How far into the fall guy should the ground check ray be fired from")]
		public float groundCheckInset = 0.3f;

		[Tooltip("Extra buffer for ground check to prevent falling animation playing for tiny jumps")]
		public float fallingBufferExtraDistanceCheck = 0.75f;

		/// <summary>
		/// Ground and air dives share the same defaults, 30 degrees and force 10, so they only
		/// differ once an asset sets them apart.
		/// </summary>
		[Header("Diving")]
		public float diveAngleInDegrees = 30f;
		public float diveForce = 10f;
		public float airDiveAngleInDegrees = 30f;
		public float airDiveForce = 10f;
		public float diveCurveTurnSpeed = 10f;
		public AnimationCurve diveRotationCurve = new AnimationCurve();

		[Tooltip("How much control does the player have to turn the character")]
		public float divePlayerSensitivity = 70f;

		/// <summary>
		/// Per the two tooltips, the dive force is applied 0.2 seconds into the dive animation, and
		/// after landing the get-up transition waits another 0.2 seconds.
		/// </summary>
		[Tooltip("How long after the dive animation starts, do we apply the actual dive force")]
		public float diveApplyForceAfterTime = 0.2f;

		[Tooltip("How long after hitting the ground after a dive, do we start the get up transition")]
		public float diveStartGetUpAfterTime = 0.2f;
		
		[Tooltip("The more we dive INTO a slope, the more we will adjust the dive direction towards the slope normal (0 - no adjustment)")]
		public float diveSlopeFactor = 1f;

		/// <summary>
		/// Both the open-air and fan timers default to 2 seconds without ground contact.
		/// </summary>
		[Tooltip("How long not touching the ground before we transition to in air state?")]
		public float timeTillDiveRagdolls = 2f;
		
		[Tooltip("How long not touching the ground in a fan before we transition to in air state?")]
		public float timeTillDiveInFanMovesToInAir = 2f;

		[Tooltip("We need our speed to be below this threshold before we can get up from the dive land")]
		public float diveGetUpSpeedThreshold = 10f;
		
		/// <summary>
		/// Defaults to false, so per the tooltip a character still faster than
		/// diveGetUpSpeedThreshold (10) when the dive land ends keeps waiting in the dive land
		/// state.
		/// </summary>
		[Tooltip("If set, it means if our speed is above the diveGetUpSpeedThreshold when dive land ends, go into ragdoll unpinned state (as opposed to waiting in the dive land state)")]
		public bool diveGetUpRagdollIfAboveSpeedThreshold = false;

		/// <summary>
		/// As a force multiplier, the default 2 turns a diveForce of 10 into 20 while the speed
		/// arch effect applies.
		/// </summary>
		[Tooltip("Force multiplier for dive when under speed arch effect")]
		public float divingSpeedArchModifier = 2f;

		[Header("Object Grab")]
		public float grabRaycastFudgeDistance = 1f;

		[Tooltip("Offset from hand trigger tracker, when checking for closest position to grabbing collider")]
		public float grabCheckForwardsOffset = 0.8f;

		/// <summary>
		/// With the default of 45, a grab point 50 degrees off the facing direction is out of
		/// reach, while one at 40 degrees qualifies.
		/// </summary>
		[Tooltip("We won't be able to grab the point if it will require us to turn more than this angle to face it")]
		public float grabCheckMaxFacingAngleDifference = 45f;
		
		[Tooltip("Character needs to have been at least this long on the ground before being able to grab an object")]
		public float grabRequiredMinTimeOnGround = 0.5f;
		public float armLength = 1.5f;
		[Tooltip("How far are the hands apart while grabbing an object (visual only, used by IK).")]
		public float grabHandsSpacing = 0.9f;
		
		[Tooltip("Offset from character where joint should be created")]
		public float grabForwardsOffset = 0.5f;

		[Tooltip("Offset from surface where joint should be created")]
		public float grabSurfaceOffset = 0.5f;

		/// <summary>
		/// With the default 0.1, a 200 kg object is dragged as if it weighed 20 kg.
		/// </summary>
		[Tooltip("What scale to apply to the mass of the object when dragging it (i.e. 0.1 will make the object act as if it has a mass 1/10th of what it actually is)")]
		public float objectDragMassScale = 0.1f;
		public float objectDragWhenGrabbed = 0.1f;

		public float objectAngularDragWhenGrabbed = 10f;
		public float armSpringDamper = 0.2f;
		public float armSpringValue = 100f;

		[Tooltip("How stretched should the arms be to break the grab immediately")]
		public float grabStretchInstantBreakThreshold = 3f;
		
		[Tooltip("If we are already grabbing, and find ourselves in the air for this amount of time, break the grab.")]
		public float grabBreakInAirThreshold = 1f;
		public float playerGrabBreakForce = 3f;
		
		/// <summary>
		/// One cooldown covers drag, player grab and carry, so ending any of them holds off a new
		/// grab for 1 second by default.
		/// </summary>
		[Tooltip("How long after a grab ended (drag, player grab, carry), can we grab again")]
		public float grabCooldown = 1f;

		/// <summary>
		/// Per this tooltip and the next, after a release the turn speed drops to 2 and is held
		/// there for a 0.3-second blend.
		/// </summary>
		[Tooltip("When we release an object grab, then we momentarily reduce our turn speed to this value")]
		public float grabReleaseTurnSpeed = 2f;

		[Tooltip("How long we momentarily reduce our turn speed after a grab release")]
		public float grabReleaseTurnSpeedBlendDuration = 0.3f;
		
		[Tooltip("How long we take to move character into final crown grab position")]
		public float grabCrownTransformBlendDuration = 0.2f;

		/// <summary>
		/// With the defaults, each pushing player adds 0.75 and at most 3 count. Five players
		/// pushing therefore gain 3 * 0.75 = 2.25, the same as three players.
		/// </summary>
		[Tooltip("Extra velocity gained by the fall guys per pushing player")]
		public float grabExtraVelocityPerGrabbingPlayer = 0.75f;

		[Tooltip("Max number of players that can increase the velocity of the grabbing object")]
		public int grabMaxNumberOfPlayerIncreasingVelocity = 3;

		[Tooltip("Strength of initial vibration when starting an object grab")]
		public float grabObjectVibration = 0.5f;
		
		[Header("Carry")]
		[Tooltip("When picking up an object, it will take this amount of time to move into its final position in our arms")]
		public float carryPickupDuration = 0.1f;

		/// <summary>
		/// The tooltip asks that this 0.2 match the animation; nothing here links the two, so a
		/// change to the animation needs this value updated by hand.
		/// </summary>
		[Tooltip("When carrying and transitioning from a plain surface to an incline one, transition duration of the offset interpolation. Should match anim.")]
		public float carryInclineTransitionDuration = 0.2f;

		[Tooltip("When carrying on an incline, how much should the character lean foward in comparison to normally.")]
		public float carryMaxLeaningFwdAnimOnInclines = 0.15f;

		[Tooltip("When carrying on an incline, angle to consider as max for the animation.")]
		public float carryMaxSlopeInclineForAnim = 55f;

		/// <summary>
		/// Unlike the float groundCheckInset used otherwise, this is a full Vector3 offset,
		/// defaulting to 1 on y and 1.25 on z.
		/// </summary>
		[Tooltip("When carrying, how far into the fall guy should the ground check ray be fired from")]
		public Vector3 carryGroundCheckOffset = new Vector3(0f, 1f, 1.25f);

		/// <summary>
		/// By default the drop forces double from one case to the next: 20 for a normal drop, 40
		/// from a dive and 80 from ragdoll.
		/// </summary>
		public float carryNormalDropForce = 20f;
		public float carryDiveDropForce = 40f;
		public float carryRagdollDropForce = 80f;

		[Tooltip("When a carry object is tussled loose, with how much for should it shoot upwards")]
		public float carryTussleReleaseForce = 60f;

		/// <summary>
		/// With the default 30, the released object leaves at a random tilt of up to 30 degrees
		/// from straight up.
		/// </summary>
		[Tooltip("When a carry object is tussled loose, at what random angle should it shoot out (0 being upright)")]
		public float carryTussleRandomAngleOffset = 30f;

		[Tooltip("When a carry object is tussled loose, for how long should the object be immune to being picked up by anyone else")]
		public float carryTussleObjectImmunityDuration = .7f;

		/// <summary>
		/// With the default 0.5, half of the player's velocity feeds into the dropped object, per
		/// the tooltip.
		/// </summary>
		[Tooltip("How much should players velocity affect the carried objects when dropped")]
		public float carryDropPlayerForceInfluence = 0.5f;

		[Tooltip("Player offset to use as an origin for the raycast to check if there's anything between the player and the carry object")]
		public Vector3 carryPlayerOffset = new Vector3(0f, 1f, 0f);

		[Tooltip("Strength of initial vibration when starting a carry")]
		public float carryVibration = 0.5f;
			
		[Header("Player Grab")]
		[Tooltip("Range in which the other needs to be for us to consider starting a grab")]
		public float playerGrabCheckDistance = 2.5f;

		[Tooltip("")]
		public float playerGrabCheckPredictionBase = 0.1f;

		[Tooltip("")]
		public float playerGrabCheckPredictionLagFactor = 5.0f;

		[Tooltip("Max angle from us to target that we would consider still valid to grab")]
		public float playerGrabAngle = 45f;

		[Tooltip("If we are this angle in front of grabbee, and they are carrying a stealable object, we will use the object as a target")]
		public float playerGrabCarryTussleAngle = 45f;

		/// <summary>
		/// Per the tooltips, the 5-second break time is affected by the grabbed character's jumps,
		/// scaled by playerGrabBreakTimeJumpInfluence.
		/// </summary>
		[Tooltip("For how long you can grab a player before it breaks out")]
		public float playerGrabBreakTime = 5f;

		[Tooltip("If the grabbed character jumps, it impacts the grab break time")]
		public float playerGrabBreakTimeJumpInfluence = 1f;

		[Tooltip("Controls pad vibration based on how close we are to breaking the grab")]
		public AnimationCurve playerGrabBreakVibrationCurve = new AnimationCurve();

		[Tooltip("Strength of initial vibration when starting a player grab")]
		public float playerGrabIntialVibration = 1f;
		
		[Tooltip("Strength of final vibration when player grab breaks")]
		public float playerGrabBreakFinalVibration = 1f;
		
		[Tooltip("Strength of force to apply on grab break")]
		public float playerGrabBreakSeparationForce = 10f;
		
		/// <summary>
		/// After being released, a character can't be grabbed by anyone for 1 second by default.
		/// </summary>
		[Tooltip("We can only be grabbed again (by anyone), after this amount of time has elapsed")]
		public float playerGrabbeeInvulnerabilityWindow = 1f;

		[Tooltip("Offset where we should grab the player (where hands should go)")]
		public Vector3 playerGrabOffset = new Vector3(1f, 0f, 0.4f);

		/// <summary>
		/// Like jostlePositionPrediction, this frame count is stored as a float, so fractional
		/// values such as 0.5 can be entered.
		/// </summary>
		[Tooltip("How many frames forward to predict the character's position when calculating forces")]
		public float playerGrabPositionPrediction = 1f;

		[Tooltip("How far in front of the grabber is the target position that the grabbee should be at")]
		public float playerGrabTargetOffset = 1.25f;

		[Tooltip("How long should it take to get from current position to target position. The smaller this is, the larger the forces applied.")]
		public float playerGrabTimeOfArrival = 0.5f;

		[Tooltip("When calculating forces for grabbeR, how much of his current velocity should be taken into consideration.")]
		public float playerGrabberVelocityComponent = 0.2f;
		
		[Tooltip("When calculating forces for grabbeE, how much of his current velocity should be taken into consideration.")]
		public float playerGrabbeeVelocityComponent = 0.8f;

		/// <summary>
		/// The grabber's default force cap of 0.5 is half the grabbee's cap of 1.
		/// </summary>
		[Tooltip("Maximum force that can be applied to move grabbeR into position")]
		public float playerGrabberMaxForce = 0.5f;

		[Tooltip("Maximum force that can be applied to move grabbeE into position")]
		public float playerGrabbeeMaxForce = 1f;

		[Tooltip("How much should the desired movement input of the grabbeR, influence the positioning of the grabbeE. The more this is, the easiest it is for the grabbeR to drag the grabbeE around, but the more jiggery and inaccurate it can become")]
		public float playerGrabberDragDirectionContribution = 0.5f;

		[Tooltip("By what factor to reduce the velocity of the character when starting a player grab or being grabbed. This helps to make the grabs feel more responsive")]
		public float playerGrabImmediateVelocityReduction = 0.5f;

		/// <summary>
		/// Per the two tooltips, the allowed height gap rises from 0.5 on flat ground to 0.75 at
		/// the maximum slope incline.
		/// </summary>
		[Tooltip("The maximum difference in height between the player grabbing and the grabbee in Min Slope Incline (horizontal). If exceeded, the grab exits")]
		public float playerGrabMaxHeightDifference = 0.5f;

		[Tooltip("The maximum difference in height between the player grabbing and the grabbee on Max Slope Incline. If exceeded, the grab exits")]
		public float playerGrabMaxHeightDifferenceOnMaxIncline = 0.75f;

		/// <summary>
		/// A client waits at most 0.5 seconds for the server's confirmation before dropping the
		/// grab.
		/// </summary>
		[Tooltip("A client will only wait this long for server to confirm the grab, before abandoning it")]
		public float playerGrabServerConfirmationWindow = 0.5f;

		[Tooltip("Offset on the target player for the raycast destination when tagging")]
		public Vector3 playerGrabTargetOffsetTag = new Vector3(0f, 0.7f, 0f);

		/// <summary>
		/// Unity's Bounds takes a center and a full size, so size (2, 2, 2) means extents of 1 in
		/// each direction. Centered at (0, 1, 1), the box spans x from -1 to 1, y from 0 to 2 and z
		/// from 0 to 2.
		/// </summary>
		[Tooltip("Bounds used for checking intersection with character and/or tail when tagging")]
		public Bounds playerTagCheckBounds = new Bounds(new Vector3(0.0f, 1.0f, 1.0f), new Vector3(2.0f, 2.0f, 2.0f));

		[Tooltip("Bounds used for checking intersection with character and/or tail when tagging, when the grabbing player is on Dive state")]
		public Bounds playerTagDiveCheckBounds = new Bounds(new Vector3(0.0f, 1.0f, 1.0f), new Vector3(2.0f, 2.0f, 2.0f));

		/// <summary>
		/// The target-diving box has the same size but is centered at (1, 1.3, 1), so it spans x
		/// from 0 to 2, y from 0.3 to 2.3 and z from 0 to 2.
		/// </summary>
		[Tooltip("Bounds used for checking intersection with character and/or tail when tagging, when the target player is on Dive state")]
		public Bounds targetPlayerTagDiveCheckBounds = new Bounds(new Vector3(1.0f, 1.3f, 1.0f), new Vector3(2.0f, 2.0f, 2.0f));

		/// <summary>
		/// Per the two tooltips, the look-back is the latency times 2, capped at 0.25 seconds. A
		/// latency of 0.1 seconds gives 0.2 seconds, while 0.2 seconds would give 0.4 and is cut to
		/// 0.25.
		/// </summary>
		[Tooltip("Multiplied by latency to determine how far back in time to get targets past position")]
		public float playerTagCheckPastTimeLagFactor = 2.0f;

		[Tooltip("The maximum amount of time we can go back into the past to get a targets position")]
		public float playerTagCheckPastTimeMaxAdjust = 0.25f;

		/// <summary>
		/// From here down to bracePushCheckOffsetLow, the mantle, swing and brace fields follow the
		/// Player Grab header, so the Inspector lists them under that heading; a Header only marks
		/// the point where it is placed.
		/// </summary>
		[Tooltip("Mantle position on character local space as the origin for the mantle raycast when the character is diving")]
		public Vector3 mantleDirectionCheckPositionDive = new Vector3(0, 1.2f, 0.1f);

		/// <summary>
		/// The tilt is stored as a Vector3, and by default only its x component, -35, is non-zero.
		/// </summary>
		[Tooltip("Angle to tilt the forward axis of the character, used for the mantle raycast when the character is diving")]
		public Vector3 mantleDirectionCheckDiveTilt = new Vector3(-35.0f, 0.0f, 0.0f);

		[Tooltip("Time to interpolate between forward axis and tilted angle for mantle when diving")]
		public float mantleDiveTiltInterpolationTime = 0.4f;

		[Tooltip("Mantle forward check sphere radius to see if there's anything on top of the ledge")]
		public float mantleCheckSphereRadius = 0.6f;

		[Tooltip("Mantle forward distance to check that both hands can grab the ledge")]
		public float mantleTopCheckForwardDistance = 0.2f;

		[Tooltip("Mantle forward distance when diving to check that both hands can grab the ledge")]
		public float mantleTopCheckForwardDistanceDive = 0.6f;

		/// <summary>
		/// With the default 0.5, the ledge position moves halfway back from the wall hit point
		/// toward the character, per the tooltip.
		/// </summary>
		[Tooltip("How much to shift the position along the ledge back towards the character from the hit point on the wall")]
		public float mantlePositionShiftFactor = 0.5f;

		[Tooltip("Radius of sphere to use for checking if there is any obstacle in the place where we want to mantle")]
		public float mantleBlockedCheckSphereRadius = 0.5f;
		
		/// <summary>
		/// This mantle hand spacing of 1.1 is separate from grabHandsSpacing (0.9), which is used
		/// for object grabs.
		/// </summary>
		[Tooltip("How far are the hands apart when hanging. This is used to check whether there is enough space to grab onto the ledge")]
		public float mantleHandsSpacing = 1.1f;
		
		[Tooltip("When grabbing a ledge that is a slope, the hands won't be at the same height. What is the max height difference we will allow.")]
		public float mantleMaxHandsHeightDifference = 0.2f;
		
		public float mantleForwardThreshold = 45f;

		public float mantleHangBlendDuration = 0.15f;

		[Tooltip("We need to spend at least this time climbing up before we can break out early to start moving")]
		public float mantleClimbUpMinDuration = 1.6f;

		[Tooltip("Strength of initial vibration when starting a mantle grab")]
		public float mantleGrabVibration = 0.3f;

		[Tooltip("Strength of vibration when mantle hang breaks out due to auto drop")]
		public float mantleAutoDropVibration = 0.3f;
		
		[Tooltip("How longer after starting the hang, do we automatically break out of it (i.e. drop)")]
		public float mantleAutoDropAfter = -1f;

		/// <summary>
		/// With these defaults, the build-up starts 0.5 seconds before the auto drop and the break
		/// VFX fires 0.1 seconds before it, that is 0.4 seconds into the build-up.
		/// </summary>
		[Tooltip("How long before the auto drop, to start building up to it via VFX and vibration")]
		public float mantleAutoDropBuildUpDuration = 0.5f;

		[Tooltip("How long before the auto drop, to trigger the grab break VFX")]
		public float mantleAutoDropBreakVFXTimeOffset = 0.1f;

		[Tooltip("Wait time before confirming climbing by server")]
		public float mantlePauseBeforeClimbDuration = 0.15f;

		/// <summary>
		/// The three swing auto-drop fields mirror the mantle ones with their own values. Their
		/// defaults match the mantle defaults, except that vibration is 0.4 instead of 0.3.
		/// </summary>
		[Tooltip("How longer after starting the hang, do we automatically break out of it (i.e. drop)")]
		public float swingAutoDropAfter = -1f;
		
		[Tooltip("How long before the auto drop, to start building up to it via VFX and vibration")]
		public float swingAutoDropBuildUpDuration = 0.5f;

		[Tooltip("Strength of vibration when mantle hang breaks out due to auto drop")]
		public float swingAutoDropVibration = 0.4f;

		[Tooltip("Character shift from local slot position to hands")]
		public Vector3 swingCharacterPositionShift = new Vector3(0.0f, -1.8f, 0.0f);
		
		[Tooltip("Character shift factor influenced by direction")]
		public float swingCharacterPositionShiftFactor = 0.65f;
		
		[Tooltip("Radius of sphere to use for checking if there is a swing around")]
		public float swingCheckSphereRadius = 1.5f;
		
		[Tooltip("Maximum distance over which the sphere cast is applied")]
		public float swingCheckMaxDistanceSphereCast = 1.5f;

		/// <summary>
		/// Per the tooltips, a release applies a base force of 20, scales the z part by 0.3 on a
		/// back swing (20 becomes 6), adds 2 upward, and keeps the y part between 0 and 10.
		/// </summary>
		[Tooltip("Normal force applied when releasing a swing")]
		public float swingBreakForce = 20.0f;
		
		[Tooltip("Normal Z force multiplier when releasing on a back swing")]
		public float swingBreakForceBackMultiplier = 0.3f;
		
		[Tooltip("Extra upwards force applied when releasing a swing")]
		public float swingUpwardsForceOnBreak = 2.0f;
		
		[Tooltip("Min clamped Y force applied when releasing a swing")]
		public float swingMinYBreakForce = 0.0f;
		
		[Tooltip("Max clamped Y force applied when releasing a swing")]
		public float swingMaxYBreakForce = 10.0f;
		
		[Tooltip("Max angle between Character and Swing")]
		public float swingMaxAngle = 90.0f;
		
		/// <summary>
		/// ForceMode.Acceleration ignores the rigidbody's mass, so the same bracePushForce changes
		/// the velocity of a light body and a heavy body by the same amount; ForceMode.Force would
		/// divide by mass instead.
		/// </summary>
		[Tooltip("How to apply the force (i.e. should we take mass into consideration, etc)")]
		public ForceMode bracePushForceMode = ForceMode.Acceleration;

		/// <summary>
		/// This curve starts with no keys, so a new asset needs keys before the distance has any
		/// effect on the scale.
		/// </summary>
		[Tooltip("Scale the force applied by this amount, based on the distance to the object")]
		public AnimationCurve bracePushDistanceScale = new AnimationCurve();

		/// <summary>
		/// The two points lie on the character's local y axis, 0.2 and 1.6 up, which places them
		/// 1.4 units apart.
		/// </summary>
		[Tooltip("Used in determining the closest point to the object. This is a position in local space to the character, and should be somewhere near the head")]
		public Vector3 bracePushCheckOffsetHigh = new Vector3(0f, 1.6f, 0f);

		[Tooltip("Used in determining the closest point to the object. This is a position in local space to the character, and should be somewhere near the feet")]
		public Vector3 bracePushCheckOffsetLow = new Vector3(0f, 0.2f, 0f);
		
		[Header("Hit Reactions")]
		public float staggerForce = 0.8f;
		public AnimationCurve staggerOverTimeCurve = new AnimationCurve();
		public AnimationCurve staggerPerAngleCurve = new AnimationCurve();

		/// <summary>
		/// Comparing squares avoids a square root: an impact of strength 4 gives 16 and is dropped,
		/// while strength 6 gives 36 and goes on to further processing.
		/// </summary>
		[Tooltip("If we receive an impact with a strength less than this (squared), then we early out and don't process it further for potential unpinning, SFX or VFX")]
		public float impactPreAdaptedThresholdSqd = 25f; // 5 * 5

		[Tooltip("We can use this to scale down the impact strength the more it is due to US rather than something else hitting us")]
		public float impactOwnVelocityContribution = 0.5f;

		[Tooltip("This scales a factor, that is based on how upright the floor is that we hit, vs how much the collision is into the floor vs along it. The higher this value, the less we will be impacted by 'skimming' a floor")]
		public float impactAlongFloorMultiplier = 0.5f;

		[Tooltip("Scales the vertical component of the impact... i.e. make vertical collision count less/more")]
		public float impactVerticalMultiplier = 0.7f;

		/// <summary>
		/// Per the tooltips, with the defaults a hit taken in the air counts 1.5 times as strong,
		/// and a hit between two characters on the ground counts half.
		/// </summary>
		[Tooltip("Scales impact by this amount if in the air")]
		public float impactInAirMultiplier = 1.5f;

		[Tooltip("If two characters collide, what scale to apply to impact")]
		public float impactAgainstPlayerMultiplier = 0.5f;

		[Tooltip("If two characters collide, what scale to apply to impact, if we are in the air")]
		public float impactAgainstPlayerInAirMultiplier = 1f;

		/// <summary>
		/// This second gate is not squared. An impact passes the first gate above strength 5 (25
		/// squared), and after the multipliers above it must still exceed 8 before any unpinning
		/// happens.
		/// </summary>
		[Tooltip("Only if the impact, after adapted by above multipliers, is above this threshold will we proceed to do some unpinning")]
		public float impactPostAdaptedThreshold = 8f;

		[Tooltip("When we get hit, we can reduce the overall pin strength temporarily based on the magnitude of the impact. The higher this scaling value, the more the OverallPinStrength will be reduced")]
		public float impactUnpinMultiplier = 0.1f;

		/// <summary>
		/// Per the tooltips, the wait is the impact magnitude times 0.05, capped at 0.5 seconds. An
		/// impact of 6 waits 0.3 seconds; one of 20 would wait 1 second and is cut to 0.5.
		/// </summary>
		[Tooltip("Once we get hit and the overall pin strength gets reduced, we wait for a while before starting to increase pin strength again. The higher this value, the longer we wait (as factor of magnitude of impact)")]
		public float ragdollRepinDelayMultiplier = 0.05f;

		[Tooltip("The maximum amount of time we will wait before starting to repin")]
		public float ragdollRepinMaxDelay = 0.5f;

		[Tooltip("By what rate do we increase the overall pin strength after the repin delay has elapsed.")]
		public float ragdollRepinSpeed = 0.66f;

		/// <summary>
		/// With the defaults, a pin strength of 0.2 stuns at once, 0.5 leads to the angle-based
		/// stumble or fall check, and 0.8 triggers neither.
		/// </summary>
		[Tooltip("If the overall pin strength drops below this value, then immediately enter ragdoll stunned state regardless of angle")]
		public float pinThresholdImmediateStun = 0.3f;
		
		[Tooltip("Only if the overall pin strength drops below this value do we consider stumbling or falling over based on character angle")]
		public float pinThresholdToReact = 0.7f;

		public float stumbleBackAngle = 85f;
		public float fallOverAngle = 30f;

		/// <summary>
		/// Applies only to remote characters, per the tooltip; each moves its pin strength toward
		/// the server's value at a rate of 3.
		/// </summary>
		[Tooltip("For remote characters, by what rate do we move the overall pin strength towards the one specified by the server")]
		public float syncPinStrengthSpeed = 3f;

		[Header("Stunned")]
		[Tooltip("The minimum time that we should stay in the stunned state, regardless if standing still")]
		public float minStunTime = 1f;

		[Tooltip("The maximum time that we should stay in the stunned state on the ground even if moving.")]
		public float maxGroundedStunTime = 5f;

		/// <summary>
		/// With the default of 80, a character tilted 85 degrees from upright counts as lying down,
		/// while one tilted 70 degrees does not.
		/// </summary>
		[Tooltip("The character needs to be at least this many degrees away from upright to be considered lying on the ground and therefore allowing roll or move on the ground while stunned")]
		public float stunnedGroundMovementMinAngle = 80f;

		/// <summary>
		/// With the default of 45, input 60 degrees from the head–feet axis makes the character
		/// roll, and input 30 degrees makes it translate.
		/// </summary>
		[Tooltip("While stunned on ground, if the angle between the input and the character head/feet axis is >= than this angle, then we will roll, otherwise we will translate")]
		public float stunnedGroundRollVsMoveAngle = 45f;

		[Tooltip("Dont allow any player controlled movement for the first X seconds of being stunned")]
		public float stunnedMovementDelay = 0.2f;

		[Tooltip("How high do we need to be off the ground to play the flail animation while stunned")]
		public float stunnedFlailAboveGroundHeight = 1f;

		[Tooltip("Dont start flailing until we've been stunned for at least this amount of time")]
		public float stunnedFlailDelay = 0.2f;

		/// <summary>
		/// Per the tooltip, the default 0.3 keeps 30 percent ragdoll and 70 percent animation while
		/// flailing.
		/// </summary>
		[Tooltip("How much ragdoll to keep mixed in with the animation (0 is all animation, 1 is all ragdoll)")]
		public float stunnedFlailRagdollBlend = 0.3f;

		[Header("Get Up")]
		public AnimationCurve getUpSpeedThresholdOverTime = new AnimationCurve();
		public AnimationCurve getUpSpeedThresholdOverTimeWhenSliding = new AnimationCurve();

		[Tooltip("Once we've stopped moving, how long should we lie still before proceeding to get up")]
		public float getUpDelay = 0.2f;

		[Tooltip("How many seconds does it take to blend out ragdoll from the start of getting up")]
		public float getUpBlendOutRagdollDuration = 0.5f;
		
		[Tooltip("Speed at which to rotate to roll over onto front")]
		public float getUpRollOverRotationSpeed = 180f;

		[Tooltip("What percentage of getUpRollOverRotationSpeed to apply over time when rolling over")]
		public AnimationCurve getUpRollOverRotationCurve = new AnimationCurve();
		
		/// <summary>
		/// Per this tooltip and the next, rolling over stops once the character is within 25
		/// degrees of facing the floor, or after 0.75 seconds, whichever comes first.
		/// </summary>
		[Tooltip("Keep rolling over until we are at least this within this angle difference from facing towards the floor")]
		public float getUpRollOverAngleThreshold = 25f;

		[Tooltip("The maximum amount of time we will allow for the rolling over to achieve the desired angle, otherwise we start the stand upright phase anyway")]
		public float getUpRollOverMaxDuration = 0.75f;

		[Tooltip("Speed at which to rotate to stand up from rolled over position to fully upright")]
		public float getUpStandUprightRotationSpeed = 180f;

		[Tooltip("What percentage of getUpStandUprightRotationSpeed to apply over time when standing upright")]
		public AnimationCurve getUpStandUprightRotationCurve = new AnimationCurve();

		[Tooltip("What percentage of max speed to apply over time when standing upright")]
		public AnimationCurve getUpStandUprightSpeedCurve = new AnimationCurve();

		[Tooltip("We consider ourselves upright and having completed the get up, once we are at most this many degrees away from fully upright orientation")]
		public float getUpStandUprightAngleThreshold = 5f;

		[Tooltip("How much of the ragdoll to display during the stand up sequence")]
		public AnimationCurve getUpStandUprightRagdollBlendCurve = new AnimationCurve();

		[Tooltip("After which point can jump interrupt the get up?")]
		public float getUpJumpInterruptTime = 0.1f;
		
		[Tooltip("How long not touching the ground during the get up before we force ragdoll state?")]
		public float timeGettingUpNotGroundedTillForceRagdoll = 0.1f;
		
		[Tooltip("How long not touching the ground during the get up in a fan before we force in air state?")]
		public float timeGettingUpNotGroundedInFanTillForceInAir = 0.1f;
		
		/// <summary>
		/// As with the Falling header, the Tooltip belongs to bounceCountToResetRagdoll and the
		/// Header is drawn above it. The count is an int, so only whole bounces can be set.
		/// </summary>
		[Tooltip("The number of bounces on drums in the ragdoll before the character will regain control.")]
		[Header("Obstacle Interaction Variables")]
		public int bounceCountToResetRagdoll = 2;

		/// <summary>
		/// Per the tooltips, force is at its maximum inside 1 unit and at zero at 2, which leaves a
		/// 1-unit band between them. The same Tooltip and Header ordering applies as above.
		/// </summary>
		[Tooltip("Use maximum force when this close")]
		[Header("Jostle")]
		public float jostleInnerRadius = 1.0f;

		[Tooltip("Use minimum (zero) force when this close")]
		public float jostleOuterRadius = 2.0f;

		[Tooltip("Scaling factor: the higher the more separation force will be applied")]
		public float jostleSeparationScale = 1.0f;

		[Tooltip("How many frames forward to predict the other characters position based on their velocity")]
		public float jostlePositionPrediction = 1.0f;

		[Header("Teleport")]
		public Vector3 TeleportRaycastOffset = new Vector3(0f, 1.5f, 0f);
		public Vector3 TeleportPositionOffset = new Vector3(0f, 0.5f, 0f);
		
		/// <summary>
		/// Per the tooltips, the slide ends once speed drops below 12.5, which lies between
		/// slideMinSpeed (5) and slideMaxSpeed (20), and forward input adds up to 5 in extra speed.
		/// </summary>
		[Header("Dive Slide")]

		[Tooltip("Min slide speed on a slope")]
		public float slideMinSpeed = 5f;

		[Tooltip("Max slide speed on a slope")]
		public float slideMaxSpeed = 20f;

		[Tooltip("Extra speed when the player inputs forward")]
		public float slideAccelerationExtraSpeed = 5f;

		[Tooltip("Min speed threshold to make the character leave the sliding state")]
		public float slideStopSpeedThreshold = 12.5f;

		[Tooltip("The force applied to the rigidbody when sliding on the player direction")]
		public float slideAccelerationForce = 20f;

		[Tooltip("Extra force applied to the rigidbody when inputting forward")]
		public float slideAccelerationInputExtraForce = 3.5f;

		[Tooltip("The force applied to the sides based on player input")]
		public float slideSidewaysForce = 20f;

		/// <summary>
		/// With the defaults, a quarter of the sideways force of 20, that is 5, is applied as
		/// torque.
		/// </summary>
		[Tooltip("The proportion of the sideways force applied as torque")]
		public float slideSidewaysTorqueForceProportion = 0.25f;

		/// <summary>
		/// Per the tooltips, the uphill reductions only consider angles up to 20 degrees forward
		/// and 45 degrees sideways, while the downhill addition uses a minimum of 40 degrees.
		/// </summary>
		[Tooltip("The max angle to consider for the slope factor speed reduction when going uphill")]
		public float slideMaxAngleSlopeFactorForward = 20f;

		[Tooltip("The max angle to consider for the slope factor speed reduction when trying to turn uphill")]
		public float slideMaxAngleSlopeFactorSideways = 45f;

		[Tooltip("The min angle to consider for the slope factor speed addition when going downhill")]
		public float slideMinAngleSlopeFactor = 40f;

		[Tooltip("The max angle that takes into account for extra speed boost multiplier")]
		public float slideMaxAngleSpeedBoostMultiplier = 25f;

		[Tooltip("Speed in which the character will face the sliding rotation")]
		public float slideTurnSpeed = 6f;

		[Tooltip("Speed in which the character will recover jump orientation when jumping after sliding")]
		public float slideRotateToJumpSpeed = 4f;

		[Tooltip("Forward offset when raycasting to the floor to check for ground when sliding")]
		public float slideRaycastForwardOffset = 1.3f;

		[Tooltip("Max angle of the character to rotate around yaw axis when turning (similar to airplane yaw)")]
		public float slideYawMaxAngle = 20f;

		/// <summary>
		/// Tooltip and Space both attach to the following field; Space only adds a gap above it in
		/// the Inspector.
		/// </summary>
		[Tooltip("Max angle to take into consideration for the slide turning scaling curve")]
		[Space]
		public float slideMaxTurnCurveAngle = 25f;
		
		[Tooltip("When flying while sliding, time until the character ragdolls")]
		[Space]
		public float timeTillSlideInAirRagdolls = 2.5f;
		
		[Tooltip("Curve turn speed when flying while sliding")]
		public float slideInAirCurveTurnSpeed = 2f;
		
		[Tooltip("Curve turn speed when flying while sliding")]
		public float slideInAirTurnSpeed = 1f;

		/// <summary>
		/// While sliding, these override the two impact gates: the squared one rises from 25 to 36,
		/// and the unsquared one from 8 to 22.5.
		/// </summary>
		[Space]
		[Tooltip("When sliding override the pre adapted impact threshold (squared)")]
		public float slideImpactPreAdaptedThresholdSqd = 36f; // 6 * 6

		[Tooltip("When sliding override the pre adapted impact threshold (NOT squared)")]
		public float slideImpactPostAdaptedThreshold = 22.5f; // 15 * 15 * 0.1f
			
		/// <summary>
		/// The initializer gives a new asset its own RollingBallData instance. As a Serializable
		/// class, it is stored inline inside this asset rather than as a separate file, so two
		/// assets never share one instance.
		/// </summary>
		[Header("Rolling Ball")]
		public RollingBallData rollingBallData = new RollingBallData();
		
		[Header("NoClip Debug Mode")]
		[Tooltip("Horizontal speed when the player is flying on the No Clip mode")]
		public float noClipHorizontalSpeed = 15f;

		[Tooltip("Vertical speed when the player is flying on the No Clip mode")]
		public float noClipVerticalSpeed = 15f;
		
		/// <summary>
		/// With the defaults, the float completes one sine cycle each second with an amplitude of
		/// 1.25.
		/// </summary>
		[Tooltip("How many times the character should float per second in a sine wave")]
		public float noClipFloatingFrequency = 1f;
		
		[Tooltip("How much distance the character should float per second in a sine wave")]
		public float noClipFloatingAmplitude = 1.25f;
		
		[Tooltip("The turn speed when rotating during No Clip mode")]
		public float noClipTurnSpeed = 15f;
		
		[Header("VFX Parameters")]
		public Vector3 TeleportVFXOffset = new Vector3(0f, 0.25f, 0f);
		public Vector3 BodyTrailVFXOffset = new Vector3(0f, 1.0f, 0f);
		public Vector3 ScoreZoneTrailVFXOffset = new Vector3(0f, 1.3f, 0f);
		public float BounceSurfaceLargeImpactThreshold = 10f;
		public Vector3 SpeedBoostVFXOffset = Vector3.zero;
		
		[Header("Touch")]
		public float secondsFailingToGrabBeforeDisableToggle = 0.5f;
		
		[Header("Sneaky Bean Power-Up Parameters")]
		public float SneakDetectionRange = 6f;

		/// <summary>
		/// As a value type, each copy made on assignment is independent. The Range attributes below
		/// bound Low and High to 0–360 in the Inspector only, and say nothing about which of the
		/// two is larger.
		/// </summary>
		[System.Serializable]
		public struct AngleBounds
		{
			[Range(0f, 360f)]
			public float Low;

			[Range(0f, 360f)]
			public float High;

			/// <summary>
			/// No wrap-around handling is done. If Low is greater than High, for example Low 300
			/// and High 60, no angle passes both tests, so the method always returns
			/// false.
			/// </summary>
			public bool IsAngleInBounds(float angle)
			{
				// Returns true when the angle lies inside the closed range [Low, High].
				// With Low 30 and High 60, an angle of 45 gives true, while 10 or 70
				// gives false. The endpoints themselves count as inside, so 30 and 60 both give
				// true.
				return angle >= Low && angle <= High;
			}

			/// <summary>
			/// Picks whichever end is nearer by absolute difference. With Low 30 and High 60, angle
			/// 50 is -10 from High and 20 from Low, so it returns 60, and angle 10 returns 30. At
			/// angle 45 both distances are 15, and the strict less-than sends the tie to Low. With
			/// no wrap-around, Low 20, High 350 and angle 2 return 20, although 350 is only 12
			/// degrees away around the circle.
			/// </summary>
			public float GetClosestBoundToAngle(float angle)
			{
				float distanceToHigh = angle - High;
				float distanceToLow = angle - Low;
				float closestBound = Mathf.Abs(distanceToHigh) < Mathf.Abs(distanceToLow) ? High : Low;
				return closestBound;
			}
		}
		
		/*
		 * We can store the data we want for rolling ball controller
		 * in this class.
		 */
		[System.Serializable]
		public class RollingBallData
		{
			/*
			 * Roll ball acceleration speed curve by the current rolling
			 * ball speed.
			 */
			[Tooltip("Rolling Ball movement scaling curve by Speed")]
			public AnimationCurve RollingBallScalingCurveBySpeed;
			
			[Tooltip("Rolling Ball roll to stop curve")]
			public AnimationCurve RollingBallRollToStopCurve;
			
			/*
			 * Slope factor curve. Evaluating the angle between the ground
			 * normal and the surface down normal will yield a factor to be
			 * applied to Rolling Ball's current acceleration force
			 */
			[Tooltip("Rolling Ball slope factor depending on the surface angle, affecting ACCELERATION")]
			public AnimationCurve RollingBallAccelerationSlopeFactorCurve;
			
			/*
			 * Slope factor curve. Evaluating the angle between the ground
			 * normal and the surface down normal will yield a factor to be
			 * applied to Rolling Ball's current MAX SPEED
			 */
			[Tooltip("Rolling Ball slope factor depending on the surface angle, affecting MAX SPEED")]
			public AnimationCurve RollingBallMaxSpeedSlopeFactorCurve;
			
			/*
			 * Roll ball acceleration speed curve by the current rolling
			 * ball speed, while in the air.
			 */
			[Tooltip("Rolling Ball movement scaling curve by Speed while in the air")]
			public AnimationCurve RollingBallAerialScalingCurve;
			
			[Tooltip("Rolling Ball roll to stop curve")]
			public AnimationCurve RollingBallAerialDragCurve;
			
			/*
			 * How much momentum to preserve when the rolling ball ends.
			 */
			[Tooltip("How much momentum is preserved after the Rolling Ball ends")]
			[Range(0f, 1f)]
			public float RollingBallMomentumDecayMultiplier;

			/*
			 * Controls the maximum speed that a rolling ball player can achieve.
			 */
			[Tooltip("Max rolling ball speed")]
			[Header("Rolling Ball ground movement")]
			public float RollingBallMaxSpeed = 22.5f;
			
			/*
			 * Evaluate the speed value to check if we are or not at the Max Speed. If so,
			 * handle the input direction.
			 */
			[Tooltip("Rolling Ball acceleration when below Max Speed")]
			public float RollingBallAccelerationForce = 3f;
			
			/*
			 * Deceleration of the Max Speed. This variable is decreased over time.
			 */
			[Tooltip("Rolling Ball deceleration rate of the Max Speed")]
			public float RollingBallMaxSpeedDecelerationRate = 12.5f;
			
			/*
			 * How much the max speed should be increased when dropping down a incline floor
			 */
			[Tooltip("Rolling Ball movement max speed boost factor")]
			public float RollingBallMaxSpeedBoostFactor = 0.6f;

			/*
			 * Just a small precision value to help with the stick deadzone
			 */
			[Tooltip("Max rolling ball speed")]
			public float RollingBallMovementStickDeadZone = 0.125f;
			
			/*
			 * Controls the maximum speed that a rolling ball player can achieve.
			 */
			[Tooltip("Max rolling ball speed while in the air")]
			[Header("Rolling Ball aerial movement")]
			public float RollingBallMaxAerialSpeed = 30f;
			
			/*
			 * Evaluate the speed value to check if we are or not at the Max Speed. If so,
			 * handle the input direction.
			 */
			[Tooltip("Max rolling ball speed")]
			public float RollingBallAerialForce = 22.5f;
			
			/// <summary>
			/// The Header still attaches to RollingBallMaxTurningAngle even though the block
			/// comment sits between them, because attributes apply to the next field.
			/// </summary>
			[Header("Rolling Ball rotation")]
			/*
			 * Controls the maximum angle that the player can achieve by moving the left stick.
			 */
			[Tooltip("Max rolling turning angle in degrees")]
			public float RollingBallMaxTurningAngle = 0.5f;
			
			/*
			 * Controls the maximum turning speed that a rolling ball player can achieve.
			 */
			[Tooltip("Max rolling turning speed when in the ground")]
			public float RollingBallTurnSpeed = 5f;
			
			/*
			 * Controls the maximum turning speed that a rolling ball player can achieve.
			 */
			[Tooltip("Max rolling turning speed when in the air")]
			public float RollingBallAerialTurnSpeed = 5f;

			/// <summary>
			/// Per the tooltip, the default 0.3 keeps about a third of the momentum after a
			/// collision.
			/// </summary>
			[Header("Rolling Ball preserve momentum")]
			/*
			 * Controls how much momentum gets preserved after a collision
			 */
			[Tooltip("How much momentum we preserve when colliding with something as a Rolling Ball")]
			public float RollingBallPreserveMomentumBlend = 0.3f;
			
			/*
			 * How long it takes for the player momentum to start ending after we reach the momentum
			 * threshold.
			 */
			[Tooltip("Time that takes your momentum to decay after Rolling Ball ends")]
			public float RollingBallMomentumDecayTime = 1f;

			/// <summary>
			/// The default threshold of 23.4 sits above RollingBallMaxSpeed (22.5) but below
			/// RollingBallMaxAerialSpeed (30) and the default RollingBallBounceMaxSpeed (25).
			/// </summary>
			[Header("Rolling Ball momentum threshold")]
			/*
			 * We evaluate the current max velocity to reach this threshold, once we do, we store
			 * the momentum until the player ends rolling.
			 */
			[Tooltip("Min velocity while rolling to reach the momentum threshold")]
			public float RollingBallMomentumThreshold = 23.4f;

			/*
			 * Multiplier affecting the final impulse applied to the player
			 * when ending rolling after reaching the momentum threshold.
			 */
			[Tooltip("Momentum threshold multiplier")]
			public float RollingBallMomentumThresholdMultiplier = 1.3f;
			
			/// <summary>
			/// Reaching the threshold scales the final impulse by 1.3, per the comment above, and
			/// this 1-second timer governs how long that state lasts.
			/// </summary>
			[Tooltip("Time that takes your momentum threshold to end after reaching the threshold")]
			public float RollingBallMomentumThresholdDecayTime = 1f;

			/// <summary>
			/// By default, the speed window for animation runs from 0 to 40, wider than the ground
			/// maximum of 22.5 and the aerial maximum of 30.
			/// </summary>
			[Tooltip("Min rolling ball speed to consider when animating the ball")]
			[Header("Rolling Ball animation and fx")]
			public float RollingBallAnimMinSpeedThreshold = 0;
			
			[Tooltip("Max rolling ball speed to consider when animating the ball")]
			public float RollingBallAnimMaxSpeedThreshold = 40;

			/*
			 * Minimum anim speed.
			 */
			[Tooltip("Min rolling ball Animation speed")]
			public float RollingBallAnimMinSpeed = 0f;
			
			/*
			 * Maximum anim speed
			 */
			[Tooltip("Max rolling ball Animation speed")]
			public float RollingBallAnimMaxSpeed = 0f;

			[Tooltip("Max surface vfx speed")]
			public float RollingBallSurfaceVfxMaxSpeed = 2;

			/*
			 * Factor to smooth the change between the desired anim speed and the current anim speed
			 */
			[Tooltip("Factor to lerp between desired and curren animation speed")]
			public float RollingBallAnimSpeedChangeFactor = 10;

			/*
			 * Bounce Ground Data defines the bounce properties of the rolling ball while
			 * bouncing on the ground.
			 */
			[Tooltip("Rolling Ball Bounce Data when bouncing on the ground")]
			[Header("Rolling Ball bounce")]
			public RollingBallBounceData RollingBallBounceGroundData = new RollingBallBounceData();
			
			/*
			 * Bounce Air Data defines the bounce properties of the rolling ball while
			 * bouncing on any other collision than the ground.
			 */
			[Tooltip("Rolling Ball Bounce Data when bouncing on non-ground geometry")]
			public RollingBallBounceData RollingBallBounceAirData = new RollingBallBounceData();
			
			/// <summary>
			/// The default jump is 7.5 straight up, and per the next tooltip the horizontal
			/// velocity while jumping is capped at 10.
			/// </summary>
			[Tooltip("Rolling Ball Jump Force")]
			[Header("Rolling Ball jump")]
			public Vector3 RollingBallJumpForce = new Vector3(0.0f, 7.5f, 0.0f);
			
			[Tooltip("Max Rolling Ball velocity in the horizontal plane when jumping")]
			public float RollingBallMaxJumpXZVelocity = 10f;
			
			/// <summary>
			/// This curve and the one below start with no keys, so a new asset needs keys before
			/// speed affects the jump.
			/// </summary>
			[Tooltip("Rolling Ball Animation Curve to control how much we should jump with our current speed")]
			public AnimationCurve RollingBallJumpForcebySpeedCurve = new AnimationCurve();
			
			public AnimationCurve RollingBallJumpMaxSpeedBySpeedCurve = new AnimationCurve();
			
			/// <summary>
			/// As with the rotation header, this Header attaches to
			/// RollingBallModulatedAudioSpeedCurve despite the block comment between them.
			/// </summary>
			[Header("Audio")]
			/*
			 * Evaluate the audio modulation depending on the Rolling Ball current speed
			 */
			public AnimationCurve RollingBallModulatedAudioSpeedCurve = new AnimationCurve();

			/*
			 * Force multiplier parameters when carrying another Rolling Ball player. We use this multiplier
			 * to scale the thrown force applied to the carryOwner by the remote client.
			 */
			[Tooltip("When carrying another Rolling Fall Guy, force multiplier for the thrower")]
			[Header("Rolling Ball Carry Object")]
			public Vector3 RemoteDropForceMultiplier = new Vector3(0.8f, 0.9f, 0.8f);

			/*
			 * Rolling Ball Bounce Data that defines the bounce configuration for the ball.
			 */
			[System.Serializable]
			public class RollingBallBounceData
			{
				/*
				 * This value defines the bounce trigger threshold when rolling the ball.
				 */
				[Tooltip("Min collision impact to bounce during rolling mode")]
				public float RollingBallBounceCollisionThreshold = 1000f;
				
				/*
				 * Max speed a rolling player can get after a bounce.
				 */
				[Tooltip("Max speed a rolling ball player can get by bouncing")]
				public float RollingBallBounceMaxSpeed = 25.0f;
				
				/*
				 * Returns a bounce multiplier regarding the current speed of the rolling ball.
				 */
				[Tooltip("Curve to handle the bounce force multiplier by current speed")]
				public AnimationCurve RollingBallBounceMultBySpeedCurve = new AnimationCurve();
				
				/*
				 * Handle the momentum according to the current speed.
				 */
				[Tooltip("Curve to handle the bounce momentum by current speed")]
				public AnimationCurve BounceMomentumMultBySpeedCurve = new AnimationCurve();
				
				/*
				 * Evaluates the gamepad vibration value against the speed
				 */
				[Tooltip("How much should the gamepad vibrate based on current velocity on bounce")]
				public AnimationCurve BounceVibrationCurve = new AnimationCurve();
			}
		}
	}
}
