/*
 * Adds Reset, and a Combine that takes another ICharacterModifierData, to the modifier data
 * contract.
 */
namespace FG.Common.Character
{
	public interface ISummableModifierData : ICharacterModifierData
	{
		void Reset();
		void Combine(ICharacterModifierData modifier);
	}	
}
