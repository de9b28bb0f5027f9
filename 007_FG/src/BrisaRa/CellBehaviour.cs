/*
 * Manages one board cell that holds a character, exposing bindable flags through
 * RaisePropertyChanged. AddFallGuy parents the character under the placement point, makes the
 * first child rigidbody kinematic and stores the character's base color. Qualified plays a pooled
 * effect, sets a rim light on the character and tints the bumper by how far the cell color is from
 * that character color. MarkAsEliminated recolors the bumper, releases the rigidbody with a random
 * spin, clears name and icon, and starts the bumper motion that FixedUpdate runs. Bumper colors go
 * through one MaterialPropertyBlock that Start creates, which SetColors_WithGuy needs to exist.
 */
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa
{
	using Rennelor.Tools.MVVM;
	using TMPro;
	using UnityEngine.UI;

	public class CellBehaviour : ViewModel
	{
		[SerializeField] GameObject _bumper = null;
		[SerializeField] Renderer _bumperMat = null;
		[SerializeField] AnimationCurve _bumperCurve = null;
		/// <summary>
		/// Used as both emissive and base color when the cell is eliminated.
		/// </summary>
		[SerializeField, ColorUsage(true, true)] Color _colorElimated = default;
		[ColorUsage(true, true), SerializeField] Color _colorQualified = default;
		[ColorUsage(true, true), SerializeField] Color _colorQualifiedSwitch = default;
		[SerializeField] Transform _placement = null;
		[SerializeField] TextMeshPro _name = null;
		[SerializeField] SpriteRenderer _platformIcon = null;
		[SerializeField] private float _switchFontSize = 4;
		[SerializeField] private float _bumperTime = 1f;
		[SerializeField] private Color _localPlayerTextColor = Color.yellow;
		[SerializeField] private Color _otherPlayerTextColor = Color.white;
		/// <summary>
		/// Each axis of the fall torque is drawn on its own between the min and max vectors, e.g. x
		/// between -25.5 and -12.5.
		/// </summary>
		[SerializeField] private Vector3 _minFallTorque = new Vector3(-25.5f, -5f, -5f);
		[SerializeField] private Vector3 _maxFallTorque = new Vector3(-12.5f, 5f, 5f);

		public ParticleSystemPool QualifiedVFXPool;

		private bool _eliminated = false;
		public bool Eliminated
		{
			get => _eliminated;
			// Raises the change on every assignment, even when the value is the same.
			set
			{
				_eliminated = value;
				RaisePropertyChanged(nameof(Eliminated), _eliminated);
			}
		}

		private bool _localPlayer = false;
		public bool LocalPlayer
		{
			get => _localPlayer;
			set
			{
				_localPlayer = value;
				RaisePropertyChanged(nameof(LocalPlayer), _localPlayer);
			}
		}

		private bool _squadMemberIconVisible = false;

		public bool SquadMemberIconVisible
		{
			get => _squadMemberIconVisible;
			set
			{
				_squadMemberIconVisible = value;
				RaisePropertyChanged(nameof(SquadMemberIconVisible), _squadMemberIconVisible);
			}
		}

		private bool _partyMemberIconVisible = false;

		public bool PartyMemberIconVisible
		{
			get => _partyMemberIconVisible;
			set
			{
				_partyMemberIconVisible = value;
				RaisePropertyChanged(nameof(PartyMemberIconVisible), _partyMemberIconVisible);
			}
		}

		/// <summary>
		/// Bumper "_Color" read in Start; Reset puts it back with a black emissive.
		/// </summary>
		private Color _originalColor;
		/// <summary>
		/// Seconds of bumper motion played so far; zeroed on elimination and stopped once it
		/// reaches _bumperTime.
		/// </summary>
		private float _moveTime;
		private Rigidbody _rigidbody;
		private MaterialPropertyBlock _bumperMPB;
		private FallGuysCharacterController _fallGuy;
		/// <summary>
		/// Stays Color.clear until FindFallguyBaseColor reads a material color, and clear is read
		/// as no color known.
		/// </summary>
		private Color _guyColor;

		void Start()
		{
			_bumperMPB = new MaterialPropertyBlock();
			_bumperMat.GetPropertyBlock(_bumperMPB);
			_originalColor = _bumperMPB.GetColor("_Color");
		}

		void FixedUpdate()
		{
			// Move the bumper cell toward the FallGuy if needed

			if (_eliminated && _moveTime < _bumperTime)
			{
				// The curve gives the bumper's absolute local z at the elapsed time, not a step
				// size.
				_moveTime += Time.fixedDeltaTime;

				Vector3 bumperPos = _bumper.transform.localPosition;
				bumperPos.z = _bumperCurve.Evaluate(_moveTime);
				// Step since the last frame, e.g. z going from 0.2 to 0.5 gives 0.3, and the
				// rigidbody's local z then drops by 0.3 to offset the bumper's move.
				float moveNet = bumperPos.z - _bumper.transform.localPosition.z;

				_bumper.transform.localPosition = bumperPos;

				bumperPos = _rigidbody.transform.localPosition;
				bumperPos.z -= moveNet;
				_rigidbody.transform.localPosition = bumperPos;
			}
		}

		public void Reset()
		{
			SetColors(Color.black, _originalColor);
		}

		private void SetColors(Color emissiveColor, Color color)
		{
			// The current block is read first so other properties already on the renderer survive;
			// only the two colors are overwritten.
			if (_bumperMat != null)
				_bumperMat.GetPropertyBlock(_bumperMPB);
			if (_bumperMPB != null)
			{
				_bumperMPB.SetColor("_EmissiveColor", emissiveColor);
				_bumperMPB.SetColor("_Color", color);
			}

			if (_bumperMat != null)
				_bumperMat.SetPropertyBlock(_bumperMPB);
		}

		/// <summary>
		/// Set Emissive and color shader on the bumper material such as it blends with the FallGuy it belongs to.
		/// </summary>
		/// <param name="color">Base cell color</param>
		private void SetColors_WithGuy(Color color)
		{
			if (_guyColor == Color.clear)
			{
				SetColors(color, color);
			}
			else
			{
				// Mathf.Lerp clamps its factor to 0..1, so a difference of 0 gives power 3.5 and
				// the plain cell color, and 1 or more gives power 2, an emissive halfway to black
				// and alpha 0.5.
				float colorDifference = FindEstimatedColorDifferenceBetweenTwoColors(color, _guyColor);
				Color newEmColor = ComputeCellEmissiveColor(color, colorDifference);
				float emPower = Mathf.Lerp(3.5f, 2.0f, colorDifference);

				_bumperMat.GetPropertyBlock(_bumperMPB);
				_bumperMPB.SetFloat("_EmissivePower", emPower);
				_bumperMPB.SetColor("_EmissiveColor", newEmColor);
				_bumperMPB.SetColor("_Color", color);
				_bumperMat.SetPropertyBlock(_bumperMPB);
			}
		}

		/// <summary>
		/// Alters the original cell color to compute a new emissive color such as the cell is easily distinguishable from its background.
		/// </summary>
		/// <param name="cellColor">Original cell color</param>
		/// <param name="colorDifferenceWithFallGuy">Estimated color difference with the guy</param>
		private Color ComputeCellEmissiveColor(Color cellColor, float colorDifferenceWithFallGuy)
		{
			float alteration = Mathf.Lerp(0f, 0.5f, colorDifferenceWithFallGuy);
			float alpha = Mathf.Lerp(1f, 0.5f, colorDifferenceWithFallGuy);
			Color newEmColor = Color.Lerp(cellColor, Color.black, alteration);
			newEmColor.a = alpha;
			return newEmColor;
		}

		/// <summary>
		/// Finds the most equivalent sqrMagnitude distance of two colors given their rgb values as a vector3.
		/// </summary>
		/// <param name="backColor">The color of the background of the cell, most favorably the Fall Guy's color</param>
		/// <param name="frontColor">The color of the top of the cell</param>
		private float FindEstimatedColorDifferenceBetweenTwoColors(Color backColor, Color frontColor)
		{
			// If the fallguy color was not found
			if (backColor == Color.clear) { return 0.5f; }

			// The second argument becomes colorA and the first colorB, and only colorB sets the
			// scale.
			var colorA = new Vector3(frontColor.r, frontColor.g, frontColor.b);
			var colorB = new Vector3(backColor.r, backColor.g, backColor.b);

			// find the maximum distance between colorB and the white or black vertex of the rgb cube
			var maxDistance = Mathf.Max(
				(Vector3.one - colorB).sqrMagnitude,  // white
				(Vector3.zero - colorB).sqrMagnitude // black 
			);

			// Pythagore calculation (sqr) between rgb color A and rgb color B
			var colorDistance = colorA - colorB;
			// Example: colorB (0.5,0.5,0.5) is 0.75 squared from white and black, and colorA
			// (1,1,1) is 0.75 away, giving 1; pairs far from colorB's nearer corner can exceed 1.
			return Mathf.Sqrt(colorDistance.sqrMagnitude / maxDistance);
		}

		public void Qualified()
		{
			// Played at the cell position, turned 180 degrees around Y.
			Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(QualifiedVFXPool, transform.position,
				Quaternion.Euler(0, 180f, 0), LodLevel.Off);
			ChangeFallGuyMaterialForBacklight();

			// Uses the color captured by AddFallGuy; with none the qualified color is both
			// emissive and base.
			SetColors_WithGuy(_colorQualified);
		}

		public void MarkAsEliminated()
		{
			SetColors(_colorElimated, _colorElimated);
			Eliminated = true;
			// Restarting the clock makes FixedUpdate replay the curve from its start.
			_moveTime = 0f;

			if (_name != null) _name.enabled = false;

			if (_rigidbody != null)
			{
				_rigidbody.constraints = RigidbodyConstraints.None;
				_rigidbody.isKinematic = false;
				_rigidbody.useGravity = true;
				// Velocity is zeroed so the impulse torque alone sets how the cell spins as it
				// falls.
				_rigidbody.velocity = Vector3.zero;
				_rigidbody.AddTorque(new Vector3(
						Random.Range(_minFallTorque.x, _maxFallTorque.x),
						Random.Range(_minFallTorque.y, _maxFallTorque.y),
						Random.Range(_minFallTorque.z, _maxFallTorque.z)
					),
					ForceMode.Impulse
				);
			}

			SetName(string.Empty);

			// A null id gives no sprite, which hides the icon.
			SetPlatformId(null, false);
		}

		public void MarkAsLocalPlayer(bool isLocalPlayer)
		{
			LocalPlayer = isLocalPlayer;
		}

		public void AddFallGuy(Transform t)
		{
			if (t != null)
			{
				t.SetParent(_placement);
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
			}

			// Searched after parenting, so the first rigidbody found in this object or its
			// children may belong to the added character.
			_rigidbody = GetComponentInChildren<Rigidbody>();
			if (_rigidbody)
			{
				_rigidbody.isKinematic = true;
			}

			// A null transform clears the character but leaves any color found earlier in
			// _guyColor.
			_fallGuy = t != null ? t.GetComponent<FallGuysCharacterController>() : null;
			FindFallguyBaseColor();
		}

		private void FindFallguyBaseColor()
		{
			if (_fallGuy == null)
			{
				return;
			}

			Renderer[] fgRenderers = _fallGuy.Renderers;
			List<Material> materials = new List<Material>();
			foreach (Renderer fgRenderer in fgRenderers)
			{
				// The list is refilled for each renderer; the "_AColor" of the first material of
				// the first renderer with any materials wins.
				fgRenderer.GetMaterials(materials);
				if (materials.Count > 0)
				{
					_guyColor = materials[0].GetColor("_AColor");
					break;
				}
			}
		}

		/// <summary>
		/// Create a outline effect around the fall guy's mesh when Qualifying.
		/// </summary>
		private void ChangeFallGuyMaterialForBacklight()
		{
			if (_fallGuy == null)
			{
				return;
			}

			// One block is reused for all renderers and applied to material index 0 only,
			// replacing any block already on that slot.
			MaterialPropertyBlock newPropBlock = new MaterialPropertyBlock();
			Renderer[] fgRenderers = _fallGuy.Renderers;

			foreach (Renderer fgRenderer in fgRenderers)
			{
				var color = _colorQualified;

				newPropBlock.SetFloat("_RimPower", 15f);
				newPropBlock.SetColor("_RimColor", color);
				fgRenderer.SetPropertyBlock(newPropBlock, 0);
			}
		}

		public void SetName(string name)
		{
			if (_name != null)
			{
				TextMeshProUtils.ChangeText(_name, name);
			}
		}

		public void SetPlatformId(string platformId, bool isCrossplayMatchmakingEnabled)
		{
			if (_platformIcon == null)
			{
				return;
			}

			Sprite newImage = null;

			if (!string.IsNullOrEmpty(platformId))
			{
				newImage =
					Singleton<SpriteManager>.Instance.GetPlatformIcon(platformId, isCrossplayMatchmakingEnabled, false);
			}

			_platformIcon.sprite = newImage;

			// Only hides the icon; a found sprite is shown only if the renderer is already enabled
			// or TogglePlatform turns it on.
			if (newImage == null)
				_platformIcon.enabled = false;
		}

		public void SetIsPartyMemberIconVisible(bool isPartyMember)
		{
			PartyMemberIconVisible = isPartyMember;
		}

		public void SetIsSquadMemberIconVisible(bool isSquadMember)
		{
			// If a party member is true, don't set the squad member to true
			if (!PartyMemberIconVisible)
			{
				SquadMemberIconVisible = isSquadMember;
			}
		}

		public void ToggleName(bool enable)
		{
			if (_name != null)
			{
				_name.enabled = enable;
			}
		}

		public void TogglePlatform(bool enable)
		{
			if (_platformIcon != null)
			{
				// Kept off while no sprite is set, whatever is asked.
				_platformIcon.enabled = enable && _platformIcon.sprite != null;
			}
		}

		public void SetNameColor(bool isLocalPlayer)
		{
			if (_name != null)
			{
				_name.color = isLocalPlayer ? _localPlayerTextColor : _otherPlayerTextColor;
			}
		}
	}
}
