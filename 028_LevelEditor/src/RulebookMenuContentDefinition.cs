/*
 * An asset that lists a screen's rulebook rows in order; the binding creates one row for each
 * available entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenuContentDefinition", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Screen Definition")]
public class RulebookMenuContentDefinition : ScriptableObject
{
	public RulebookMenuContentBase[] Content
	{
		get => _content;
	}
	
	[SerializeField]
	private RulebookMenuContentBase[] _content;
}
