using FG.Common.LODs;

namespace FG.Common.Providers
{
	/// <summary>
	/// Can be overridden as a service to return the current LOD level for the object
	/// </summary>
	public interface ILODProvider
	{
		LodLevel Lod { get; }
	}
}
