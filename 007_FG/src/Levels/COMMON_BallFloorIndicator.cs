/*
 * Keeps a projector under a followed object and animates its material to show either the object's
 * height above the floor or a respawn countdown. Update runs only while the game is playing. It
 * takes the countdown path while the remaining time set by OnBallRespawn is positive, and the
 * height path otherwise; both paths move the indicator to the object's X and Z. Each path turns a
 * 0-1 value into ring scale, ring width and colour blend through per-ring data assets. These
 * values are written to a per-instance copy of the projector material made in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;

namespace Levels
{
	// Gives the floor a sense of "danger" when the ball is close by.
	public class COMMON_BallFloorIndicator : FGBehaviour
	{
		// Materials Params
		private const string OuterScaleParameter = "_Scale";
		private const string OuterWidthParameter = "_Width";
		private const string InnerScaleParameter = "_Scale2";
		private const string InnerWidthParameter = "_Width2";
		private const string BlendColorParameter = "_BlendColor";

		public GameObject FollowedObject;

		[SerializeField, ReadOnly]
		private Projector _projector = null;
		[SerializeField]
		private List<Collider> _raycastColliders = null;
		
		// On Spawn
		[SerializeField]
		private Transform _parentOnSpawn = null;

		// Animation
		[SerializeField]
		private float _upperHeightLimit = 0f;
		[SerializeField]
		private float _lowerHeightLimit = 0f;

		[Header("Outer Ring")]
		[SerializeField]
		private BallFloorIndicatorProjectorDataSO _inPlayOuterData = null;

		[SerializeField]
		private BallFloorIndicatorProjectorDataSO _countdownOuterData = null;

		[Header("Inner Ring")]
		[SerializeField]
		private BallFloorIndicatorProjectorDataSO _inPlayInnerData = null;

		[SerializeField]
		private BallFloorIndicatorProjectorDataSO _countdownInnerData = null;

		// Counteddown variables
		private float _ballRespawnTime = 0f;
		private float _ballRespawnRemainingTime = 0f;
		public float remainingCountdownTime => _ballRespawnRemainingTime;

		private void Awake()
		{
			if (FollowedObject == null)
			{
				GDbg.DebugLogWarning("[BallFloorIndicator] FollowedObject is null, disabling script.");
				// Awake carries on after disabling, so the parent and material setup still happen.
				enabled = false;
			}

			if (_parentOnSpawn != null)
			{
				transform.parent = _parentOnSpawn;
			}

			// Make sure only the following script instance has data and material changes.
			Material instance = new Material(_projector.material);
			instance.name = instance.name + " (Instance)";
			_projector.material = instance;
		}

		private void Update()
		{
			if (GameState.IsGamePlaying == true)
			{
				if (_ballRespawnRemainingTime <= 0f)
				{
					UpdateInPlayVisuals();
				}
				else
				{
					UpdateCountdownVisuals();
				}
			}
		}

		public void UpdateInPlayVisuals()
		{
			Transform followedTransform = FollowedObject.transform;

			transform.ModifyPosition(x: followedTransform.position.x,
									 z: followedTransform.position.z);

			// Gets the y in world space
			float rayCastLength = 0f;
			// Colliders are tried in list order and the first hit wins; if none is hit, the length
			// stays 0 and clamps to the lower limit.
			for (int i = 0, n = _raycastColliders.Count; i < n; i++)
			{
				Collider inclusionCollider = _raycastColliders[i];
				if (inclusionCollider.Raycast(new Ray(followedTransform.position, Vector3.down),
											  out RaycastHit hit,
											  Mathf.Infinity))
				{
					rayCastLength = hit.distance;
					break;
				}
			}
			rayCastLength = Mathf.Clamp(rayCastLength, _lowerHeightLimit, _upperHeightLimit);
			// Example: with limits 1 and 5, a 3-unit hit gives t = 0.5; t is 0 at or below the
			// lower limit and 1 at or above the upper.
			float t = Mathf.InverseLerp(_lowerHeightLimit, _upperHeightLimit, rayCastLength);

			UpdateProjector(t, _inPlayOuterData, innerRing: false);
			UpdateProjector(t, _inPlayInnerData, innerRing: true);
		}

		public void UpdateCountdownVisuals()
		{
			Transform followedTransform = FollowedObject.transform;

			transform.ModifyPosition(x: followedTransform.position.x,
									 z: followedTransform.position.z);

			// Gets the progress over time.
			float t = Mathf.Clamp01(1f - (_ballRespawnRemainingTime / _ballRespawnTime));
			SetCountdownVisuals(t);
			// Decremented after drawing, so Update switches back to the in-play path on the frame
			// after this reaches zero or below.
			_ballRespawnRemainingTime -= Time.deltaTime;
		}

		public void SetCountdownVisuals(float t)
		{
			UpdateProjector(t, _countdownOuterData, innerRing: false);
			UpdateProjector(t, _countdownInnerData, innerRing: true);
		}

		private void UpdateProjector(float t, BallFloorIndicatorProjectorDataSO data, bool innerRing)
		{
			// Projector properties
			string scaleProperty;
			string widthProperty;
			// Both rings share one material; the inner ring writes the second set of scale and
			// width properties.
			if (innerRing == true)
			{
				scaleProperty = InnerScaleParameter;
				widthProperty = InnerWidthParameter;
			}
			else
			{
				scaleProperty = OuterScaleParameter;
				widthProperty = OuterWidthParameter;
			}

			// Scale
			if (data.UseScale == true)
			{
				float tRemapped = data.ScaleCurve.Evaluate(t);
				float currentScale = Mathf.Lerp(data.MinScale, data.MaxScale, tRemapped);

				_projector.material.SetFloat(scaleProperty, currentScale);
			}

			// Width
			if (data.UseWidth == true)
			{
				float tRemapped = data.WidthCurve.Evaluate(t);
				float currentWidth = Mathf.Lerp(data.MinWidth, data.MaxWidth, tRemapped);

				_projector.material.SetFloat(widthProperty, currentWidth);
			}

			// Remapped tween between normal (0) and countdown (1)
			float currentColorBlend = data.ColorCurve.Evaluate(t);
			_projector.material.SetFloat(BlendColorParameter, currentColorBlend);
		}

		/// <summary>
		/// Starts the countdown; a time of zero or less leaves Update on the in-play path.
		/// </summary>
		public void OnBallRespawn(float ballRespawnTime)
		{
			_ballRespawnTime = ballRespawnTime;
			_ballRespawnRemainingTime = ballRespawnTime;
		}
	}
}
