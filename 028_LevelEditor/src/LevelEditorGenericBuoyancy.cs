/*
 * Makes a placed object bob up and down, and optionally rock around its local z axis, using
 * endless DOTween yoyo loops. Start seeds a per-instance FGRandom and restores the cached placed
 * pose. Outside the level editor, Start also begins the motion; inside the editor,
 * StartActiveObject begins it. EndActiveObject kills the tweens and snaps the object back to the
 * cached pose. When a level is loaded, ResetMoveAndRotate(true) keeps the loaded force values and
 * caches the current pose.
 */
using DG.Tweening;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Fraggle;
using Levels.Obstacles;
using UnityEngine;
using MIVAREX.Utility;

#pragma warning disable CS1591
public class LevelEditorGenericBuoyancy : LevelEditorActiveObjectBase
{
	[SerializeField]
	private float _force = 1;

	[SerializeField]
	private float      _speedConstant1 = 3f;
	[SerializeField]
	private float      _speedConstant2 = 3f;
	private Tweener    _tweenY;

	[SerializeField]
	private bool       _rotate = false;
	[SerializeField]
	private float      _rotateForce = 1;
	[SerializeField]
	private float      _rotateSpeedConstant = 3f;
	private Tweener    _tweenRotate;

	private FGRandom _fgRandom;

	/// <summary>
	/// These baselines are restored at the start of every UpdateMoveAndRotate, so offsets added
	/// there do not build up across runs.
	/// </summary>
	private float _originalForceValue = 0;
	private float _originalRotateForceValue = 0;

	private bool _createdOnLoad = false;

	private bool _placedPositionRotationCached = false;


	protected override void Awake()
	{
		base.Awake();
		DisableActiveObject();
	}

	protected override void Start()
	{
		base.Start();

		// For objects not created on load, _force is reset to 1 whatever the serialized value is.
		if (!_createdOnLoad)
		{
			_force = 1;
			_originalForceValue = _force;
			_originalRotateForceValue = _rotateForce;
		}

		// The hash code seeds the generator, so each instance gets its own random sequence.
		_fgRandom = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)GetHashCode());
		ResetBuoyancy();

		if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			UpdateMoveAndRotate();
		}
	}

	public override void StartActiveObject(bool newState)
	{
		base.StartActiveObject(newState);
		ResetBuoyancy();
		UpdateMoveAndRotate();
	}

	public override void EndActiveObject()
	{
		ResetBuoyancy();
		base.EndActiveObject();
	}

	/// <summary>
	/// Bobs from the current local y to y plus _force. For example, with force 1 and local y 2, the
	/// object moves between 2 and 3 over `speed` seconds per leg. The random draw always happens,
	/// so the FGRandom sequence advances even when both constants are equal. When they are equal,
	/// that constant is used directly as the duration. Returns the drawn speed.
	/// </summary>
	private float UpdateMoveAndRotate()
	{
		_tweenY?.Kill();
		_tweenRotate?.Kill();
		_force = _originalForceValue;
		_rotateForce = _originalRotateForceValue;

		var speed = _fgRandom.Range(_speedConstant1, _speedConstant2);

		if (_speedConstant1 == _speedConstant2)
		{
			_force += gameObject.transform.localPosition.y;
			_tweenY = gameObject.transform.DOLocalMoveY(_force, _speedConstant1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}
		else
		{
			_force += gameObject.transform.localPosition.y;
			_tweenY = gameObject.transform.DOLocalMoveY(_force, speed).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}

		if (_rotate)
		{
			var placedEuler = gameObject.transform.localEulerAngles;
			_rotateForce += placedEuler.z;
			// Only z swings, between the placed z and the placed z plus _rotateForce, while x and
			// y stay as placed.
			_tweenRotate = gameObject.transform.DOLocalRotate(new Vector3(placedEuler.x, placedEuler.y, _rotateForce), _rotateSpeedConstant, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}

		return speed;
	}

	public void ResetMoveAndRotate(bool loadLevel = false)
	{
		// A false argument only clears the flag and leaves the baselines unchanged.
		_createdOnLoad = loadLevel;
		if (_createdOnLoad)
		{
			_originalForceValue = _force;
			_originalRotateForceValue = _rotateForce;

			CachePositionAndRotation(); // To overwrite the original
		}
	}

	public void CachePositionAndRotation()
	{
		_placedPositionRotationCached = true;
		_placedPosition = transform.localPosition;
		_placedRotation = transform.localRotation;
	}

	private void ResetBuoyancy()
	{
		_tweenY?.Kill();
		_tweenRotate?.Kill();

		// Without a cached pose, this only stops the tweens and leaves the object wherever the
		// tween stopped.
		if (_placedPositionRotationCached)
		{
			transform.localPosition = _placedPosition;
			transform.localRotation = _placedRotation;
		}
	}
}
