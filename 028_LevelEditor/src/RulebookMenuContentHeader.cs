/*
 * A header row; its node type makes it non-selectable, so the carousel never lands on it.
 */
using MIVAREX.Utility;
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenu_Header", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Header")]
public class RulebookMenuContentHeader : RulebookMenuContentBase
{
	public RulebookMenuContentHeader() : base( RulebookNodeType.Header ) { }
}
