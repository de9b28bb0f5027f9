namespace FG.Common.Character
{
	/// <summary>
	/// The data a character modifier carries; modifiers are found by the interfaces their data implements.
	/// </summary>
	public interface ICharacterModifierData
	{
	}

	/// <summary>
	/// Data whose presence alone is the effect: a modifier is only checked for, never summed.
	/// </summary>
	public interface IMarkerModifierData : ICharacterModifierData
	{
	}
}
