/*
 * Runs a hinged see-saw under physics while it is active. When inactive it is kinematic and
 * snapped to the rotation stored on its placeable object. Start pins the hinge's connected anchor
 * to the object's world position, and placement moves the anchor again.
 */
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorSeeSaw : LevelEditorActiveObjectBase
{
	private Rigidbody _rigidbody = null;
	private HingeJoint _hinge = null;

	protected override void Awake()
	{
		base.Awake();
		_hinge = GetComponent<HingeJoint>();
		_rigidbody = GetComponent<Rigidbody>();
	}

	protected override void Start()
	{
		base.Start();

		if (_hinge.IsNotNull())
		{
			_hinge.connectedAnchor = transform.position;
		}
	}

	public override void StartActiveObject(bool newState)
	{
		base.StartActiveObject(newState);
		SetSeeSawState(true);
	}

	public override void EndActiveObject()
	{
		base.EndActiveObject();
		SetSeeSawState(false);
	}

	private void SetSeeSawState(bool state)
	{
		if (!state)
		{
			// The rotation is rebuilt from the placeable's stored Euler angles, so any tilt from
			// play is discarded.
			_rigidbody.rotation = Quaternion.Euler(_placeableObject.RotationData.CurrentRotation).normalized;
		}

		_rigidbody.isKinematic = !state;
	}

	public override void Read(UGCObjectDataSchema schema)
	{
		base.Read(schema);
		// This calls the base EndActiveObject, not this class's override, so SetSeeSawState is not
		// run here.
		base.EndActiveObject();
	}

	public override void ResetActiveObject()
	{
		// Inactive objects are skipped.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		SetSeeSawState(false);
	}

	public override void OnPlaced(Vector3 position)
	{
		base.OnPlaced(position);
		SetObjectConnectedAnchorPositionRotation(position);
	}

	public override void SetObjectConnectedAnchorPositionRotation(Vector3 position)
	{
		if (_placeableObject.IsNotNull())
		{
			base.SetObjectConnectedAnchorPositionRotation(position);
		}
		else
		{
			if (_hinge.IsNotNull())
			{
				// Without a placeable object, only the anchor's x and z follow the position, y is
				// kept, and the hinge axis is set to local z.
				_hinge.connectedAnchor = new Vector3(position.x, _hinge.connectedAnchor.y, position.z);
				_hinge.axis = new Vector3(0, 0, 1);
			}
		}
	}
}
