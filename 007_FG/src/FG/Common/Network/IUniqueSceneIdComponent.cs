/*
 * A single settable uint UniqueId for components in a scene.
 */
namespace FG.Common.Network
{
	public interface IUniqueSceneIdComponent
	{
		uint UniqueId { get; set; }
	}
}
