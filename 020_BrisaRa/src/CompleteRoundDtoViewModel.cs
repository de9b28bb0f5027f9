/*
 * Wraps a completed-round record for view binding: SetData takes only CompletedRoundDto values,
 * stores the record, runs a subclass hook, then raises change notifications for all properties so
 * bound views reread them.
 */
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using FallGuys.Player.Protocol.Client.Episodes;
using UnityEngine;

public class CompleteRoundDtoViewModel : ViewModel
{
	private CompletedRoundDto _completeRoundData;

	/// <summary>
	/// Both getters fall back when no record is set yet, so binding before SetData shows
	/// "UNDEFINED" and false.
	/// </summary>
	public string BadgeId => _completeRoundData?.BadgeId ?? "UNDEFINED";
	public bool IsQualified => _completeRoundData?.Qualified ?? false;

	public override void SetData(object data)
	{
		base.SetData(data);
		if (data is CompletedRoundDto completedRoundDto)
		{
			SetCompleteRoundData(completedRoundDto);
		}
	}

	void SetCompleteRoundData(CompletedRoundDto data)
	{
		_completeRoundData = data;
		SetCompleteRoundDataImplementation(data);
		Refresh();
	}

	protected virtual void SetCompleteRoundDataImplementation(CompletedRoundDto data)
	{
	}

	void Refresh()
	{
		RaiseAllPropertiesChanged();
	}
}
