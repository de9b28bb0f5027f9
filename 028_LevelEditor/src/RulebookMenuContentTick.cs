/*
 * A tick-box row with an optional exclusive group. Ticked has no SerializeField, so Unity does not
 * save it on the asset. The collection binding sets it, along with the music event and CMS id, on
 * the soundtrack rows it creates at runtime.
 */
using MIVAREX.Utility;
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenu_Tick", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Tick")]
public class RulebookMenuContentTick : RulebookMenuContentBase
{
	public RulebookMenuContentTick() : base( RulebookNodeType.TickBox ) { }
	
	public enum RulebookTickExclusiveGroup
	{
		None,
		Music,
	}

	public bool Ticked
	{
		get => _ticked;
		set { _ticked = value;}
	}

	public RulebookTickExclusiveGroup ExclusiveGroup
	{
		get => _exclusiveGroup;
		set { _exclusiveGroup = value; }
	}

	public string MusicEvent
	{
		get => _musicEvent;
		set { _musicEvent = value; }
	}

	public string CMSId
	{
		get => _CMSId;
		set { _CMSId = value; }
	}
	
	private bool _ticked = false;
	[SerializeField]
	private RulebookTickExclusiveGroup _exclusiveGroup = RulebookTickExclusiveGroup.None;

	[SerializeField, AudioEvent]
	private string _musicEvent = null;

	[SerializeField, AudioEvent]
	private string _CMSId = null;
}
