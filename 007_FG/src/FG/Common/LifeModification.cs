/*
 * Describes one change to lives: its kind, its amount and whether invincibility is ignored.
 */
using UnityEngine;

namespace FG.Common
{
	public enum LifeModificationType
	{
		None,
		Add,
		Remove,
		Assign,
		ResetToMax
	}
	
	[System.Serializable]
	public struct LifeModification
	{
		public LifeModificationType Type;
		public int Amount;
		public bool IgnoresInvincibility;
	}
}
