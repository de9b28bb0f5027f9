using System.Collections.Generic;
using BrisaRa.UI.Core;
using Events;
using FG.Common;
using LevelEditor;
using UnityEngine;

/// <summary>
/// Screen listing the undo history, one entry per recorded snapshot in history order; cutting the history
/// drops the entries from that position on. It is the undo menu: shown on LevelEditorUndoShow with a row for the
/// level before the first record and one per record, the row of the level's place in the history selected; as the
/// player moves through the list the level is stepped back (undo) or forward (redo) to the selected row, so no
/// step goes past the first or last record. LevelEditorUndoHide ends the list's input, and closes the screen when
/// its flag says so.
/// </summary>
public class LevelEditor_UndoScreenViewModel : ScreenViewModel
{
	private readonly List<LevelEditorSnapshotItem> _records = new List<LevelEditorSnapshotItem>();
	private readonly List<GameObject> _rows = new List<GameObject>();
	private LevelEditor_UndoListInputHandler _list;

	public IReadOnlyList<LevelEditorSnapshotItem> Records => _records;

	public void AddRecord(LevelEditorSnapshotItem record)
	{
		_records.Add(record);
		RaisePropertyChanged(nameof(Records));
	}

	public void RemoveRecords(int position)
	{
		if (position < _records.Count)
		{
			_records.RemoveRange(position, _records.Count - position);
		}
		RaisePropertyChanged(nameof(Records));
	}

	protected override void Awake()
	{
		base.Awake();
		_list = GetComponentInChildren<LevelEditor_UndoListInputHandler>(true);
		// Registered for the screen's life: it waits cached and inactive between openings.
		Broadcaster.Instance.Register<LevelEditorUndoShow>(OnUndoShow);
		Broadcaster.Instance.Register<LevelEditorUndoHide>(OnUndoHide);
	}

	protected override void OnDestroy()
	{
		Broadcaster.Instance.Deregister<LevelEditorUndoShow>(OnUndoShow);
		Broadcaster.Instance.Deregister<LevelEditorUndoHide>(OnUndoHide);
		base.OnDestroy();
	}

	protected override void OnOpened()
	{
		gameObject.SetActive(true);
	}

	protected override void OnClosed()
	{
		gameObject.SetActive(false);
	}

	private void OnUndoShow(LevelEditorUndoShow e)
	{
		UIManager.Instance.ShowCachedScreen<LevelEditor_UndoScreenViewModel>(ScreenStackType.Default);
		_list.enabled = true;

		foreach (GameObject row in _rows)
		{
			Destroy(row);
		}
		_rows.Clear();
		_rows.Add(new GameObject("Level start"));
		foreach (LevelEditorSnapshotItem record in _records)
		{
			_rows.Add(new GameObject(record.type + " " + record.objectName));
		}
		foreach (GameObject row in _rows)
		{
			row.transform.SetParent(_list.transform, false);
		}
		_list.SetOptions(_rows.ToArray(), LevelEditorManager.Instance.GUIIndex);
	}

	private void OnUndoHide(LevelEditorUndoHide e)
	{
		_list.enabled = false;
		if (e.CloseUndoMenu)
		{
			UIManager.Instance.HideScreen(this);
		}
	}

	/// <summary>
	/// After the list's input, the level follows the selected row (row i is the level with the first i records
	/// applied); nothing is asked while a step is still being restored.
	/// </summary>
	protected override void InFocusUpdate()
	{
		base.InFocusUpdate();

		LevelEditorManager manager = LevelEditorManager.Instance;
		if (!_list.enabled || manager.IsRestoring)
		{
			return;
		}

		if (_list.CurrentIndex < manager.GUIIndex)
		{
			manager.DoUndo(false, _list.CurrentIndex, true);
		}
		else if (_list.CurrentIndex > manager.GUIIndex)
		{
			manager.DoRedo(_list.CurrentIndex, true);
		}
	}
}
