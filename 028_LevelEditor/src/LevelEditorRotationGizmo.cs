/*
 * Drives a three-ring rotation gizmo. AlignToObject moves the gizmo onto a target, hides the rings
 * of locked axes and orients each ring from the target's Euler angles. ApplyMaterials colours each
 * ring's meshes, and UpdateRotationGizmoArrows switches each ring's child objects on or off per
 * axis during rotation.
 */
using ScriptableObjects;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorRotationGizmo : MonoBehaviour
{
	public Transform pitchRing;

	public Transform headingRing;

	public Transform rollRing;

	public bool HasAllRings()
	{
		if (pitchRing.IsNotNull() && headingRing.IsNotNull())
		{
			return rollRing.IsNotNull();
		}
		return false;
	}

	public void ApplyMaterials(Material red, Material yellow, Material blue)
	{
		if (pitchRing.IsNotNull())
		{
			MeshRenderer[] componentsInChildren = pitchRing.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in componentsInChildren)
			{
				meshRenderer.material = red;
			}
		}
		if (headingRing.IsNotNull())
		{
			MeshRenderer[] componentsInChildren = headingRing.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer2 in componentsInChildren)
			{
				meshRenderer2.material = yellow;
			}
		}
		if (rollRing.IsNotNull())
		{
			MeshRenderer[] componentsInChildren = rollRing.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer3 in componentsInChildren)
			{
				meshRenderer3.material = blue;
			}
		}
	}

	public void UpdateRotationGizmoArrows(bool pitch, bool yaw, bool roll, bool isRotating)
	{
		// The non-short-circuit & always evaluates HasAllRings, but children change only when all
		// three rings exist and a rotation is in progress.
		if (HasAllRings() & isRotating)
		{
			for (int i = 0; i < pitchRing.childCount; i++)
			{
				pitchRing.GetChild(i).gameObject.SetActive(pitch);
			}
			for (int j = 0; j < headingRing.childCount; j++)
			{
				headingRing.GetChild(j).gameObject.SetActive(yaw);
			}
			for (int k = 0; k < rollRing.childCount; k++)
			{
				rollRing.GetChild(k).gameObject.SetActive(roll);
			}
		}
	}

	public void AlignToObject(Transform tx, PlaceableObjectRotationHandler.RotationData angleSource)
	{
		base.transform.position = tx.position;
		// The root rotation is cleared, and each ring then gets its own world rotation below.
		base.transform.rotation = Quaternion.identity;
		Vector3 eulers = angleSource.GetEulers();
		// Missing ring references are filled from the first three children in the order pitch,
		// heading, roll; with fewer than three children, GetChild throws.
		if (!HasAllRings())
		{
			pitchRing = base.transform.GetChild(0);
			headingRing = base.transform.GetChild(1);
			rollRing = base.transform.GetChild(2);
		}
		if (HasAllRings())
		{
			// Rings for locked axes are hidden: X is pitch, Y is heading, Z is roll.
			pitchRing.gameObject.SetActive(!angleSource.RotationHandler.XAxisLocked);
			headingRing.gameObject.SetActive(!angleSource.RotationHandler.YAxisLocked);
			rollRing.gameObject.SetActive(!angleSource.RotationHandler.ZAxisLocked);
			headingRing.position = tx.position;
			// Built as Euler(-90, 0, yaw), so a yaw of 30 gives (-90, 0, 30); Unity applies the Z
			// turn first, then X.
			headingRing.rotation = Quaternion.Euler(-90f, 0f, eulers.y);
			rollRing.position = tx.position;
			// The roll ring faces the object's forward with the object's up as its up, so it
			// follows the full orientation rather than the Euler values.
			rollRing.LookAt(tx.position + tx.forward, tx.up);
			pitchRing.position = tx.position;
			// Turned by yaw + 90 about world up, then tilted by pitch about its own forward axis;
			// for example yaw 0 and pitch 20 give a 90 degree turn followed by a 20 degree tilt.
			pitchRing.rotation = Quaternion.AngleAxis(eulers.y + 90f, Vector3.up) * Quaternion.AngleAxis(eulers.x, Vector3.forward);
		}
	}
}
