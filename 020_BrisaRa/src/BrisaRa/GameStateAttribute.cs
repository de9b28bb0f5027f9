using System;
using UnityEngine;

namespace BrisaRa
{
	/// <summary>
	/// A game state picked in the inspector, kept as the short type name of the state class so it
	/// can be matched against the state the machine moves to.
	/// </summary>
	[Serializable]
	public class GameStateAttribute
	{
		[SerializeField] private string _name;

		public string Name => _name;
	}
}
