/*
 * Tile states Primed, Despawning, Broken, Tell and Respawning, numbered 0 to 4.
 */
namespace Levels.Obstacles
{
	public enum RespawningTileState
	{
		Primed, Despawning, Broken, Tell, Respawning
	}
}
