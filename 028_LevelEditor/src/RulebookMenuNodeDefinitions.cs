/*
 * An asset that maps each rulebook node type to the ViewModel prefab that displays it; the
 * collection binding creates rows through GetValueForType. Entries are edited as a serialized
 * array, and each exposes its key and value through GetKey and GetValue.
 */
using System;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenuNodeDefinitions", menuName = "Albenia/Scriptable Objects/Rulebook Menu Node Definitions")]
public class RulebookMenuNodeDefinitions : ArrayToDictionaryDefinitionScriptable<
	RulebookNodeType,
	ViewModel,
	RulebookMenuNodeDefinitions.RulebookDefinitionArrayEntry>
{
	[Serializable]
	public class RulebookDefinitionArrayEntry : ArrayToDictionaryDefinitionScriptable<
		RulebookNodeType,
		ViewModel,
		RulebookMenuNodeDefinitions.RulebookDefinitionArrayEntry>.ArrayEntry
	{
		public RulebookNodeType GetKey() => _key;
		public ViewModel GetValue() => _value;

		[SerializeField]
		private RulebookNodeType	_key;
		
		[SerializeField]
		private ViewModel			_value;
	}
}
