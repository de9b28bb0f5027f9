using System.Collections.Generic;
using BrisaRa.UI.Core;
using LevelEditor;

/// <summary>
/// Screen listing the undo history, one entry per recorded snapshot in history order; cutting the history
/// drops the entries from that position on.
/// </summary>
public class LevelEditor_UndoScreenViewModel : ScreenViewModel
{
	private readonly List<LevelEditorSnapshotItem> _records = new List<LevelEditorSnapshotItem>();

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
}
