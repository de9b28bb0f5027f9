/*
 * Base behaviour that gives editor objects empty virtual hooks for hover, selection, world-space
 * UI clicks, tilt, rotate, move, schema read and write, and periphery recording. Subclasses
 * override only the events they handle.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelEditorObjectInteraction : MonoBehaviour, IReadWriteNodeInterface, ITiltInterface, IWorldSpaceUI
{
	/// <summary>
	/// Satisfies IWorldSpaceUI explicitly with the component's own game object.
	/// </summary>
	GameObject IWorldSpaceUI.gameObject => gameObject;

	public virtual void OnObjectHover() { }
	public virtual void OnObjectHoverOff() { }
	public virtual void OnObjectSelected() { }
	public virtual void OnObjectDeselected() { }
	public virtual void OnUIInteracted(LevelEditorWorldSpaceUI uiSelected) { }

	public virtual void TiltObject(bool reset = false) { }
	public virtual void RotateObject(LevelEditorPlaceableObject obj) { }
	public virtual void MoveObject(LevelEditorPlaceableObject obj) { }

	public virtual void Write(UGCObjectDataSchema schema) { }

	public virtual void Read(UGCObjectDataSchema schema) { }

	public virtual void RecordPeriphery(int option) 
	{
	}
}
