/// <summary>
/// Immutable pair that hands a rulebook content definition and the current skybox id to the
/// rulebook screen.
/// </summary>
public struct RulebookScreenData
{
	public readonly RulebookMenuContentDefinition rulebookMenuContentDefinition;
	public readonly string currentSkyboxId;

	public RulebookScreenData(RulebookMenuContentDefinition rulebookMenuContentDefinition, string skyboxId)
	{
		this.rulebookMenuContentDefinition = rulebookMenuContentDefinition;
		currentSkyboxId = skyboxId;
	}
}
