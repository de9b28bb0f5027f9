/*
 * Read-only description of a character modifier: its id and display name, duration, refresh rules,
 * whether it replicates on remotes, Timed or Perpetual application, its data payload, and a flag
 * for showing it in the pause-menu debug view.
 */
namespace FG.Common.Character
{
	public interface ICharacterModifier
	{
		uint                     ID                { get; }
		string                   DisplayName       { get; }
		float                    Duration          { get; }
		bool                     CanRefresh        { get; }
		float                    RefreshCooldown   { get; }
		bool                     ReplicateOnRemotes { get; }
		CharacterModifierType    ApplicationType   { get; }
		ICharacterModifierData   ModifierData      { get; }
		bool                     DebugShowInPauseMenu { get; }
	}	
}
